/*
 * Draws lines, polylines, ellipses, circles, polygons and rounded or gradient-filled rectangles
 * onto a System.Drawing Graphics through one of two paths. Each public method checks the static
 * managedMode flag and GdiplusLoader.GdiplusUnavailable. If either is set, it draws with
 * System.Drawing objects or the RoundedRectanglePainter helpers. Otherwise it takes the Graphics's
 * HDC, wraps it in a native graphics object, draws with native pens and brushes, and releases the
 * HDC. All instances share one GDI+ startup token and a live-instance count, so every constructed
 * renderer must be paired with a Release call.
 */
using System;
using System.Drawing.Drawing2D;
using ColorSettings = EvreRex.ToolBar.InkColor;
using Graphics2 = NativeGraphics;
using Pen2 = NativePen;
using SolidBrush = SolidFillBrush;
using RoundedCorners = RoundedInkPainter.RoundedCorners;

#region Panel renderer on native GDI+ or managed drawing
internal sealed class PanelRenderer {
	/// <summary>
	/// Receives the output of GdiplusLoader.StartupGdiplus; static because startup happens once for
	/// all instances.
	/// </summary>
	private static GdiplusStartupOutput startupOutput;
	/// <summary>
	/// Per-instance mode applied by most native paths and by none of the managed ones; until
	/// SetSmoothingMode is called it holds the enum's zero value, SmoothingMode.Default.
	/// </summary>
	private SmoothingMode smoothingMode;

	/// <summary>
	/// In managed mode the constructor neither counts the instance nor starts GDI+, so Release must
	/// see the same managedMode value to keep liveRenderers balanced. Otherwise it increments the
	/// count and starts GDI+ only when no token is held: the first native renderer starts it and
	/// later ones share it.
	/// </summary>
	public PanelRenderer() {
		if (managedMode) {
			return;
		}
		liveRenderers++;
		if (gdiplusToken == IntPtr.Zero) {
			GdiplusLoader.StartupGdiplus(out gdiplusToken, new InteropHeader(), out startupOutput);
		}
	}

	/// <summary>
	/// Static switch that sends every instance onto the managed drawing path; it also turns the
	/// constructor and Release into no-ops.
	/// </summary>
	internal static bool managedMode = false;
	/// <summary>
	/// Token returned by GDI+ startup and shared by all instances; IntPtr.Zero means this class has
	/// not started GDI+.
	/// </summary>
	private static IntPtr gdiplusToken = IntPtr.Zero;
	/// <summary>
	/// Number of renderers constructed outside managed mode and not yet released.
	/// </summary>
	private static int liveRenderers = 0;

	/// <summary>
	/// To call always this function to free the allocated resources.
	/// </summary>
	public void Release() {
		// The token is shared, so GDI+ is shut down only when the last renderer is released.
		// Zeroing the token lets the next constructor start it again.
		if (managedMode) {
			return;
		}
		// Example: with three live renderers, the first two Release calls bring the count to 2 and
		// then 1 and return; the third brings it to 0 and shuts GDI+ down.
		if (--liveRenderers > 0) {
			return;
		}
		if (gdiplusToken != IntPtr.Zero) {
			GdiplusLoader.ShutdownGdiplus(gdiplusToken);
			gdiplusToken = IntPtr.Zero;
		}
	}

	public void SetSmoothingMode(SmoothingMode mode) {
		// When GDI+ is unavailable, the stored mode is left unchanged, because only the native
		// paths pass it to SetSmoothingMode.
		if (GdiplusLoader.GdiplusUnavailable) {
			return;
		}
		smoothingMode = mode;
	}

	/// <summary>
	/// Builds the colour stops for the native gradient fills. Color1 is always at position 0 and
	/// Color4 always at 100; Color2 goes at 49 and Color3 at 50 only when they are not Color.Empty.
	/// Example: with Color2 set and Color3 empty the stops are 0, 49 and 100, giving two blends
	/// that meet at 49. With both set, Color2 and Color3 sit one step apart, so the colour changes
	/// almost abruptly in the middle.
	/// </summary>
	private ItemCollection CreateGradient(ColorSettings colors, EvreRex.MessageBox.GradientFillDirection direction) {
		ItemCollection gradient = new ItemCollection();
		gradient.Mode = direction;
		gradient.Add(new IndexedColor(0, colors.Color1));
		System.Drawing.Color colorTwo = colors.Color2;
		if (!colorTwo.Equals(System.Drawing.Color.Empty)) {
			gradient.Add(new IndexedColor(49, colors.Color2));
		}
		if (!colors.Color3.Equals(System.Drawing.Color.Empty)) {
			gradient.Add(new IndexedColor(50, colors.Color3));
		}
		gradient.Add(new IndexedColor(100, colors.Color4));
		return gradient;
	}

	/// <summary>
	/// Every public draw method dispatches this way: the managed path when managedMode is set or
	/// GDI+ could not be loaded, and the native path otherwise.
	/// </summary>
	public void DrawPolyline(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			DrawPolylineManaged(graphics, points, color, width);
			return;
		}
		DrawPolylineNative(graphics, points, color, width);
	}

	/// <summary>
	/// Copies the integer points into FloatPoint values because the native DrawLines takes float
	/// points. This path does not apply smoothingMode, so the native graphics keeps its own
	/// setting.
	/// </summary>
	private void DrawPolylineNative(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width) {
		FloatPoint[] pt = new FloatPoint[points.Length];
		for (int i = 0; i < points.Length; i++) {
			pt[i].X = points[i].X;
			pt[i].Y = points[i].Y;
		}
		// The managed Graphics must not be drawn on while its HDC is held. The using blocks
		// dispose the native writer and pen before ReleaseHdc hands the device context back.
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc)) {
			using (Pen2 pen = new Pen2(color, width)) {
				writer.DrawLines(pen, pt);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Draws the original integer points with a System.Drawing pen of the same width.
	/// </summary>
	private void DrawPolylineManaged(System.Drawing.Graphics graphics, System.Drawing.Point[] points, System.Drawing.Color color, float width) {
		using (System.Drawing.Pen pen = new System.Drawing.Pen(color, width)) {
			graphics.DrawLines(pen, points);
		}
	}

	/// <summary>
	/// Both paths round only the top corners.
	/// </summary>
	public void FillGradientRect(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientRectManaged(graphics, rect, corner, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientRectNative(graphics, rect, corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Both paths round only the bottom corners.
	/// </summary>
	public void FillGradientRectDirected(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientRectDirectedManaged(graphics, rect, corner, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientRectDirectedNative(graphics, rect, corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Both paths round only the left corners.
	/// </summary>
	public void FillGradientRectBlended(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientRectBlendedManaged(graphics, rect, corner, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientRectBlendedNative(graphics, rect, corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Steps shared by the native gradient fills: apply smoothingMode, then build the stops
	/// LeftToRight for the Horizontal dither mode and TopToBottom for any other mode. Then fill the
	/// shape and outline it with a pen unless the border colour is Transparent.
	/// </summary>
	private void FillGradientRectBlendedNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			ItemCollection gradient;
			if (mode == GradientPainter.DitherMode.Horizontal) {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.LeftToRight);
			} else {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.TopToBottom);
			}
			// Caps the radius at half the width using integer division: for a 15-pixel-wide
			// rectangle a corner of 10 becomes 7, while a corner of 6 stays 6.
			float c = corner;
			if (corner > rect.Width / 2) {
				c = rect.Width / 2;
			}
			writer.FillGradientRoundedRectangle(gradient, rect.X, rect.Y, rect.Width, rect.Height, RoundedCorners.Left, c);

			// Color.Equals is used, so only Color.Transparent itself suppresses the outline. The
			// outline uses the float copy of the rectangle and the same capped radius as the fill.
			if (!System.Drawing.Color.Transparent.Equals(borderColor)) {
				using (Pen2 pen = new Pen2(borderColor, borderWidth)) {
					writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, RoundedCorners.Left, c);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Passes corner truncated to int (4.7 becomes 4) and keeps the caller's borderWidth.
	/// </summary>
	private void FillGradientRectBlendedManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		RoundedCorners corners = RoundedCorners.Left;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Both paths round only the right corners.
	/// </summary>
	public void FillGradientRoundRect(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientRoundRectManaged(graphics, rect, corner, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientRoundRectNative(graphics, rect, corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Follows the same steps as the left-rounded native fill, using RoundedCorners.Right for both
	/// the fill and the outline.
	/// </summary>
	private void FillGradientRoundRectNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			ItemCollection gradient;
			if (mode == GradientPainter.DitherMode.Horizontal) {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.LeftToRight);
			} else {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.TopToBottom);
			}
			// Capped at half the width, as in the left-rounded fill, not at half the height.
			float c = corner;
			if (corner > rect.Width / 2) {
				c = rect.Width / 2;
			}
			writer.FillGradientRoundedRectangle(gradient, rect.X, rect.Y, rect.Width, rect.Height, RoundedCorners.Right, c);

			if (!System.Drawing.Color.Transparent.Equals(borderColor)) {
				using (Pen2 pen = new Pen2(borderColor, borderWidth)) {
					writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, RoundedCorners.Right, c);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientRoundRectManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		RoundedCorners corners = RoundedCorners.Right;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Rounds all corners with a single radius.
	/// </summary>
	public void FillGradientEllipse(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientEllipseManaged(graphics, rect, corner, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientEllipseNative(graphics, rect, corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Unlike the left and right fallbacks, this one and FillGradientRectManaged pass a border
	/// width of 1 whatever borderWidth is.
	/// </summary>
	private void FillGradientRectDirectedManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		RoundedCorners corners = RoundedCorners.Bottom;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, 1f, mode);
	}

	private void FillGradientRectManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		RoundedCorners corners = RoundedCorners.Top;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, 1f, mode);
	}

	/// <summary>
	/// No cap is applied here: corner goes unchanged to both the bottom-rounded fill and its
	/// outline.
	/// </summary>
	private void FillGradientRectDirectedNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			ItemCollection gradient;
			if (mode == GradientPainter.DitherMode.Horizontal) {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.LeftToRight);
			} else {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.TopToBottom);
			}
			writer.FillGradientRoundedRectangle(gradient, rect.X, rect.Y, rect.Width, rect.Height, RoundedCorners.Bottom, corner);

			if (!System.Drawing.Color.Transparent.Equals(borderColor)) {
				using (Pen2 pen = new Pen2(borderColor, borderWidth)) {
					writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, RoundedCorners.Bottom, corner);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillGradientRectNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			ItemCollection gradient;
			if (mode == GradientPainter.DitherMode.Horizontal) {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.LeftToRight);
			} else {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.TopToBottom);
			}
			// The cap here is half the height: for a 20-pixel-tall rectangle a corner of 12
			// becomes 10.
			float c = corner;
			if (corner > rect.Height / 2) {
				c = rect.Height / 2;
			}
			writer.FillGradientRoundedRectangle(gradient, rect.X, rect.Y, rect.Width, rect.Height, RoundedCorners.Top, c);

			if (!System.Drawing.Color.Transparent.Equals(borderColor)) {
				using (Pen2 pen = new Pen2(borderColor, borderWidth)) {
					writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, RoundedCorners.Top, c);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Calls DrawTexturedBorder, which takes no RoundedCorners argument, unlike the side-specific
	/// fallbacks.
	/// </summary>
	private void FillGradientEllipseManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		RoundedRectanglePainter.DrawTexturedBorder(graphics, rect, (int)corner, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Rounds all four corners through FillRoundedRectangle and the five-argument
	/// DrawRoundedRectangle, leaving corner uncapped. FillGradientShapeNative calls it with a
	/// square and half its side as the corner.
	/// </summary>
	private void FillGradientEllipseNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			ItemCollection gradient;
			if (mode == GradientPainter.DitherMode.Horizontal) {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.LeftToRight);
			} else {
				gradient = CreateGradient(colors, EvreRex.MessageBox.GradientFillDirection.TopToBottom);
			}
			writer.FillRoundedRectangle(gradient, rectF, corner);

			if (!System.Drawing.Color.Transparent.Equals(borderColor)) {
				using (Pen2 pen = new Pen2(borderColor, borderWidth)) {
					writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, corner);
				}
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Despite the name, both paths only outline the rounded rectangle with a pen of the given
	/// width; nothing is filled.
	/// </summary>
	public void FillRectangle(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, System.Drawing.Color color, float width) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillRectangleManaged(graphics, rect, corner, color, width);
			return;
		}
		FillRectangleNative(graphics, rect, corner, color, width);
	}

	private void FillRectangleManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, System.Drawing.Color color, float width) {
		RoundedRectanglePainter.DrawRoundedBorder(graphics, rect, (int)corner, color, width);
	}

	/// <summary>
	/// Outlines the rectangle with every corner rounded by corner, after applying smoothingMode.
	/// </summary>
	private void FillRectangleNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, System.Drawing.Color color, float width) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			using (Pen2 pen = new Pen2(color, width)) {
				writer.DrawRoundedRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height, corner);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// The two paths differ. The native path shades from Color1 to Color4 only and draws no border.
	/// The managed path uses the full colour set, borderColor, left-rounded corners and vertical
	/// dithering.
	/// </summary>
	public void FillGradientStrip(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientStripManaged(graphics, rect, corner, colors, borderColor);
			return;
		}
		FillGradientStripNative(graphics, rect, corner, colors, borderColor);
	}

	private void FillGradientStripManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		RoundedCorners corners = RoundedCorners.Left;
		GradientPainter.DitherMode mode = GradientPainter.DitherMode.Vertical;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, 1f, mode);
	}

	private void FillGradientStripNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			// FillShadedRoundedRectangle receives only Color1 and Color4, so Color2 and Color3
			// have no effect on this path.
			writer.FillShadedRoundedRectangle(rectF, colors.Color1, colors.Color4, corner);
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Counterpart of FillGradientStrip: the managed path rounds the right corners, and the native
	/// path calls FillGradientRoundedRectangle with Color1 and Color4 and draws no border.
	/// </summary>
	public void FillGradientStripAlt(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillGradientStripAltManaged(graphics, rect, corner, colors, borderColor);
			return;
		}
		FillGradientStripAltNative(graphics, rect, corner, colors, borderColor);
	}

	private void FillGradientStripAltManaged(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		RoundedCorners corners = RoundedCorners.Right;
		GradientPainter.DitherMode mode = GradientPainter.DitherMode.Vertical;
		RoundedRectanglePainter.DrawTexturedRoundedBorder(graphics, rect, (int)corner, corners, colors, borderColor, 1f, mode);
	}

	private void FillGradientStripAltNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, float corner, ColorSettings colors, System.Drawing.Color borderColor) {
		System.Drawing.RectangleF rectF = rect;
		IntPtr hdc = graphics.GetHdc();
		using (Graphics2 writer = new Graphics2((PointerHandle)hdc)) {
			writer.SetSmoothingMode(smoothingMode);
			writer.FillGradientRoundedRectangle(rectF, colors.Color1, colors.Color4, corner);
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Both paths truncate the float coordinates to int before drawing, so 3.9 becomes 3 and -0.5
	/// becomes 0.
	/// </summary>
	public void DrawLine(System.Drawing.Graphics graphics, System.Drawing.Color color, float x1, float y1, float x2, float y2, float width) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			using (System.Drawing.Pen pen = new System.Drawing.Pen(color, width)) {
				graphics.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
			}
		} else {
			DrawLineNative(graphics, color, x1, y1, x2, y2, width);
		}
	}

	/// <summary>
	/// Disposes the writer explicitly before ReleaseHdc, which is the same order the using blocks
	/// give elsewhere.
	/// </summary>
	private void DrawLineNative(System.Drawing.Graphics graphics, System.Drawing.Color color, float x1, float y1, float x2, float y2, float width) {
		IntPtr hdc = graphics.GetHdc();
		Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc);
		writer.SetSmoothingMode(smoothingMode);
		using (Pen2 pen = new Pen2(color, width)) {
			writer.DrawLine(pen, new IntPoint((int)x1, (int)y1), new IntPoint((int)x2, (int)y2));
		}
		writer.Dispose();
		graphics.ReleaseHdc(hdc);
	}

	public void DrawEllipse(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rectangle, float width) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			using (System.Drawing.Pen pen = new System.Drawing.Pen(color, width)) {
				graphics.DrawEllipse(pen, rectangle);
			}
		} else {
			DrawEllipseNative(graphics, color, rectangle, width);
		}
	}

	/// <summary>
	/// The native path forces antialiasing, as the ellipse outline does, whatever smoothingMode
	/// holds.
	/// </summary>
	public void FillEllipse(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rectangle) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color)) {
				graphics.FillEllipse(brush, rectangle);
			}
		} else {
			FillEllipseNative(graphics, color, rectangle);
		}
	}

	private void DrawEllipseNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rectangle, float width) {
		IntPtr hdc = graphics.GetHdc();
		Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc);
		// Ellipses and circles are always antialiased natively, whatever SetSmoothingMode was given.
		writer.SetSmoothingMode(SmoothingMode.AntiAlias);
		using (Pen2 pen = new Pen2(color, width)) {
			writer.DrawEllipse(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		}
		writer.Dispose();
		graphics.ReleaseHdc(hdc);
	}

	private void FillEllipseNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rectangle) {
		IntPtr hdc = graphics.GetHdc();
		Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc);
		writer.SetSmoothingMode(SmoothingMode.AntiAlias);
		using (SolidBrush brush = new SolidBrush(color)) {
			writer.FillEllipse(brush, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		}
		writer.Dispose();
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// The native path draws a gradient circle, while the fallback passes the whole rectangle to
	/// DrawTexturedCorners.
	/// </summary>
	public void FillGradientShape(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			RoundedRectanglePainter.DrawTexturedCorners(graphics, rect, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientShapeNative(graphics, rect, colors, borderColor, borderWidth, mode);
	}

	/// <summary>
	/// Despite the name, both paths draw only a circle outline with a pen of the given width, sized
	/// to the shorter side.
	/// </summary>
	public void FillCircle(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rect, float width) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			FillCircleManaged(graphics, color, rect, width);
			return;
		}
		FillCircleNative(graphics, color, rect, width);
	}

	private void FillCircleNative(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rect, float width) {
		IntPtr hdc = graphics.GetHdc();
		Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc);
		writer.SetSmoothingMode(SmoothingMode.AntiAlias);
		using (Pen2 pen = new Pen2(color, width)) {
			// Uses the shorter side as the size: a 40×25 rectangle gives DrawCircle 25, and on a
			// tie the height is used.
			if (rect.Height <= rect.Width) {
				writer.DrawCircle(pen, rect.X, rect.Y, rect.Height);
			} else {
				writer.DrawCircle(pen, rect.X, rect.Y, rect.Width);
			}
		}
		writer.Dispose();
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Builds a square at the same top-left corner with the shorter side (40×25 becomes 25×25), so
	/// DrawEllipse produces a circle rather than an oval.
	/// </summary>
	private void FillCircleManaged(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Rectangle rect, float width) {
		System.Drawing.Rectangle square = new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
		if (rect.Height <= rect.Width) {
			square.Width = square.Height;
		} else {
			square.Height = square.Width;
		}
		using (System.Drawing.Pen pen = new System.Drawing.Pen(color, width)) {
			graphics.DrawEllipse(pen, square);
		}
	}

	/// <summary>
	/// Turns the rectangle into a square of the shorter side, anchored at its top-left corner, with
	/// a corner of half that side, so the all-corners rounded fill becomes a circle. Example: 30×20
	/// gives a 20×20 square with corner 10; an odd side such as 21 gives corner 10 by integer
	/// division.
	/// </summary>
	private void FillGradientShapeNative(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, ColorSettings colors, System.Drawing.Color borderColor, float borderWidth, GradientPainter.DitherMode mode) {
		if (rect.Height <= rect.Width) {
			FillGradientEllipseNative(graphics, new System.Drawing.Rectangle(rect.X, rect.Y, rect.Height, rect.Height), rect.Height / 2, colors, borderColor, borderWidth, mode);
			return;
		}
		FillGradientEllipseNative(graphics, new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Width), rect.Width / 2, colors, borderColor, borderWidth, mode);
	}

	public void FillPolygon(System.Drawing.Graphics graphics, System.Drawing.Color color, System.Drawing.Point[] points) {
		if (managedMode || GdiplusLoader.GdiplusUnavailable) {
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color)) {
				graphics.FillPolygon(brush, points);
			}
		} else {
			// The HDC is released only after the using block has disposed the native writer.
			IntPtr hdc = graphics.GetHdc();
			using (Graphics2 writer = Graphics2.FromHdc((PointerHandle)hdc)) {
				// The native fill takes float points, and smoothingMode is applied the same way as
				// for the other shapes.
				FloatPoint[] converted = new FloatPoint[points.Length];
				for (int i = 0; i < points.Length; i++) {
					converted[i] = new FloatPoint(points[i].X, points[i].Y);
				}
				writer.SetSmoothingMode(smoothingMode);
				using (SolidBrush brush = new SolidBrush(color)) {
					writer.FillPolygon(brush, converted);
				}
			}
			graphics.ReleaseHdc(hdc);
		}
	}
}
#endregion
