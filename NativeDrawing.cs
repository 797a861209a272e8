using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares the unmanaged AlphaBlend entry point that coredll.dll exports, which blends a source
/// device context onto a destination device context.
/// </summary>
internal sealed class NativeDrawing
{
    /// <summary>
    /// The alpha blend method is unmanaged and can be found in the coredll.dll file.
    /// </summary>
    [DllImport("coredll.dll", EntryPoint="AlphaBlend")]
    public static extern int AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int widthDest, int heightDest, IntPtr hdcSrc, int xSrc, int ySrc, int widthSrc, int heightSrc, NativeArgb blendFunction);
}
