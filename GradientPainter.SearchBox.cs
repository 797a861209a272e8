/*
 * Fills a rectangle with a two-colour gradient through the native GradientFill call, from
 * startColor at the top-left corner to endColor at the bottom-right, and returns whether that call
 * succeeded.
 */
using System;
using System.Drawing;

internal sealed partial class GradientPainter
{
	public GradientPainter()
	{
	}

	public static bool FillGradient(Graphics g, Rectangle rectangle, Color startColor, Color endColor, GradientMode mode)
	{
		NativeGradient.GradientVertex[] verts = new NativeGradient.GradientVertex[] { 
            new NativeGradient.GradientVertex(rectangle.X, rectangle.Y, startColor), 
            new NativeGradient.GradientVertex(rectangle.Right, rectangle.Bottom, endColor) }; NativeGradient.GradientRect[] meshes;
		// One rectangle mesh naming vertex 0 and vertex 1 as its opposite corners.
		NativeGradient.GradientRect[] rectArray = new NativeGradient.GradientRect[] { new NativeGradient.GradientRect(0, 1) }; meshes = rectArray;
		IntPtr hdc = g.GetHdc();
		bool flag1 = NativeGradient.FillGradientTriangles(hdc, verts, (uint)verts.Length, meshes, (uint)meshes.Length, (uint)mode);
		g.ReleaseHdc(hdc);
		return flag1;
	}
}
