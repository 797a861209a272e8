/*
 * Fills a rectangle with a two-color gradient by calling the native GradientFill on the device
 * context of the Graphics object, and returns its success flag.
 */
using System;
using System.Drawing;

internal sealed partial class GradientPainter
{

    #region Public Methods
    public static bool DrawGradient(Graphics graphics, Rectangle bounds, Color startColor, Color endColor, GradientPainter.GradientFillMode mode)
    {
        NativeMethods.TriVertex[] objMyTRIVERTEX = new NativeMethods.TriVertex[]
		{
			new NativeMethods.TriVertex(bounds.X, bounds.Y, startColor),
			new NativeMethods.TriVertex(bounds.Right, bounds.Bottom, endColor)
		};
        NativeMethods.GradientTriangle[] objMyGRADIENT_RECT = new NativeMethods.GradientTriangle[]
		{
			new NativeMethods.GradientTriangle(0u, 1u)
		};
        IntPtr hdc;
        bool result;
        // GetHdc locks the Graphics until ReleaseHdc. The two vertices are the rectangle's
        // opposite corners, and the single entry pairs indices 0 and 1.
        hdc = graphics.GetHdc();
        result = NativeMethods.GradientFill(hdc, objMyTRIVERTEX, (uint)objMyTRIVERTEX.Length, objMyGRADIENT_RECT, (uint)objMyGRADIENT_RECT.Length, (uint)((int)mode));
        graphics.ReleaseHdc(hdc);
        return result;
    } 
    #endregion
}
