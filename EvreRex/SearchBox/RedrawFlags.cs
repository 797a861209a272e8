using System;

namespace EvreRex.SearchBox
{
    /// <summary>
    /// What SearchBox drops before it repaints: nothing, the background, or the cached X image.
    /// </summary>
    [Flags]
    internal enum RedrawFlags
    {
        None = 0,
        Background = 1,
        ControlForm = 2
    }
}
