using System.Runtime.InteropServices;

/// <summary>
/// Represents bounds of a drawing.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NativeRect
{
    /// <summary>
    /// Native edge coordinates; width is Right minus Left.
    /// </summary>
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
