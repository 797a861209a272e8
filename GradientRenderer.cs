/*
 * Paints a rectangle with a two-color gradient by passing two corner vertices and one mesh entry
 * to GradientInteropLegacy on the Graphics object's device context.
 */
using System;
using System.Drawing;

/// <summary>
/// Summary description for LinearGradientBrush.
/// </summary>
internal sealed partial class GradientRenderer
{
	/// <summary>
	/// Only static method
	/// </summary>
	public GradientRenderer() {}

	/// <summary>
	/// Only static method
	/// </summary>
	public static bool FillGradientRect(Graphics graphics, Rectangle rect, Color startColor, Color endColor, aa mode)
	{
		GradientInteropLegacy.PlainGradientVertex[] mIntegratedVerts = new GradientInteropLegacy.PlainGradientVertex[2];
		mIntegratedVerts[0] = new GradientInteropLegacy.PlainGradientVertex(rect.X, rect.Y, startColor);
		// The second vertex sits at Right and Bottom, so a rect at (10, 10) of size 100 by 50
		// spans to (110, 60).
		mIntegratedVerts[1] = new GradientInteropLegacy.PlainGradientVertex(rect.Right, rect.Bottom, endColor);

		GradientInteropLegacy.PlainGradientTriangle[] mGradRectangles = new GradientInteropLegacy.PlainGradientTriangle[1] {new GradientInteropLegacy.PlainGradientTriangle(0, 1)};

		IntPtr hDC = graphics.GetHdc();

		bool fSuccess = GradientInteropLegacy.FillGradient(hDC, mIntegratedVerts, (uint) mIntegratedVerts.Length, mGradRectangles, (uint) mGradRectangles.Length, (uint) mode);

		// The device context is released before returning so the Graphics object can be drawn on
		// again.
		graphics.ReleaseHdc(hDC);

		return fSuccess;
	}
}
