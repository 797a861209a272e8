/*
 * Declares native interop structs that wrap handles or describe items with a fixed sequential
 * Unicode layout, plus the public edge, fill and gradient direction enums used by the toolbar.
 */
using System;
using System.Runtime.InteropServices;

internal struct BitmapHandle
{
    private IntPtr handle;
}

internal struct PaletteHandle
{
    private IntPtr handle;
}

internal struct ResourceHandle
{
    private IntPtr handle;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct NativeItemData
{
    /// <summary>
    /// Marshals the name as a pointer to a UTF-16 string, not as an inline character array.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    public string Name;

    public int Version;

    public long Flags;

    public IntPoint Bounds;

    public IntPoint Area;

    public IntPoint Margins;

    public int Width;

    public int Height;

    public Guid ClassId;

    public int Index;

    public int Count;
}

namespace EvreRex.ToolBar
{
    public enum Border
    {
        Top = 0,
        Left = 1,
        Bottom = 2,
        Right = 3
    }

    public enum FillDirection
    {
        LeftToRight = 0,
        TopToBottom
    }

    /// <summary>
    /// The numbering is the reverse of FillDirection: TopToBottom is 0 here but 1 there, so casting
    /// one enum to the other swaps the direction.
    /// </summary>
    public enum GradientFillDirection
    {
        TopToBottom = 0,
        LeftToRight = 1
    }
}
