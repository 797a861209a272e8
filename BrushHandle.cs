/*
 * Holds a native brush pointer, converting implicitly to IntPtr.
 */
using System;

#region Brush
internal struct BrushHandle
{
    internal IntPtr Value;

    public static implicit operator IntPtr(BrushHandle value)
    {
        return value.Value;
    }
}
#endregion
