using System;

namespace EvreRex.MessageBox
{
    /// <summary>
    /// Which cached drawing of a MessageBox to drop: the rendered surface, the copy of the
    /// background under it, or both.
    /// </summary>
    [Flags]
    internal enum CacheFlags
    {
        Surface = 1,
        Background = 2,
        All = Surface | Background
    }
}
