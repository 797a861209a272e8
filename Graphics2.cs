/*
 * Wraps a native GDI+ graphics handle created from a device context, a window or an image, and
 * forwards drawing, filling, state and device-context calls to the GdiPlus interop layer. Every
 * forwarding method passes nativeGraphics plus the pen, brush, path or image handle, then routes
 * the native status through SetStatus, which keeps the latest failure in _lastResult until
 * GetLastStatus reads and clears it. The rounded-shape helpers build a temporary VectorPath with
 * one of the private path builders, draw or fill it, then dispose it. GetCorrectRatio converts a
 * gradient's percentage stops into pixel band sizes. Dispose deletes the native handle and zeroes
 * it, so later Dispose calls do nothing.
 */
using System;
using System.Security;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;

internal sealed class Graphics2 : IDisposable
{
	/// <summary>
	/// Holds the most recent non-Ok status. SetStatus never writes Ok here, so an earlier failure
	/// survives later successful calls until GetLastStatus resets it. The constructors, by
	/// contrast, assign the creation status directly, including Ok.
	/// </summary>
	protected GdiplusStatus _lastResult;
	/// <summary>
	/// Native graphics handle passed as the first argument of every GdiPlus call. It stays default
	/// when creation was skipped, and returns to default after Dispose.
	/// </summary>
	internal ReadOnlyHandle nativeGraphics;
	/// <summary>
	/// Used only by GetCorrectRatio, to look up the text of the ArgumentException it throws.
	/// </summary>
	private ResourceManager _res;

	/// <summary>
	/// Adopts a handle created elsewhere instead of creating one. The status starts as Ok, and
	/// Dispose will delete this handle like any other.
	/// </summary>
	protected Graphics2(ReadOnlyHandle nativeGraphics)
	{
		_lastResult = GdiplusStatus.Ok;
		SetNativeGraphics(nativeGraphics);
		// Each constructor builds its own ResourceManager. The base name comes from a
		// ResourceStrings lookup, and the resources are resolved against the executing assembly.
		_res = new ResourceManager(ResourceStrings.GetString(1450933219), Assembly.GetExecutingAssembly());
	}

	/// <summary>
	/// Creates the native graphics from a device context. The creation status is stored in
	/// _lastResult as is, so a failed creation leaves a default handle and the error code for
	/// GetLastStatus.
	/// </summary>
	public Graphics2(PointerHandle hdc)
	{
		ReadOnlyHandle nativeGraphics = default(ReadOnlyHandle);
		_lastResult = GdiPlus.GdipCreateFromHDC(hdc, out nativeGraphics);
		SetNativeGraphics(nativeGraphics);
		_res = new ResourceManager(ResourceStrings.GetString(1450933219), Assembly.GetExecutingAssembly());
	}

	/// <summary>
	/// A null image skips the native call. The handle stays default, and _lastResult keeps whatever
	/// value it had before, because this path never assigns it.
	/// </summary>
	public Graphics2(NativeImage image)
	{
		ReadOnlyHandle nativeGraphics = default(ReadOnlyHandle);
		if (image != null)
		{
			_lastResult = GdiPlus.GdipGetImageGraphicsContext(image.nativeImage, out nativeGraphics);
		}
		SetNativeGraphics(nativeGraphics);
		_res = new ResourceManager(ResourceStrings.GetString(1450933219), Assembly.GetExecutingAssembly());
	}

	/// <summary>
	/// Two-handle creation: hdevice is cast to IntPtr and passed as the device argument next to the
	/// device context.
	/// </summary>
	public Graphics2(PointerHandle hdc, DeviceContextHandle hdevice)
	{
		ReadOnlyHandle nativeGraphics = default(ReadOnlyHandle);
		_lastResult = GdiPlus.GdipCreateFromHDC2(hdc, (IntPtr)hdevice, out nativeGraphics);
		SetNativeGraphics(nativeGraphics);
		_res = new ResourceManager(ResourceStrings.GetString(1450933219), Assembly.GetExecutingAssembly());
	}

	/// <summary>
	/// icm selects between the colour-managed and the plain window-creation call. Both write the
	/// new handle into the same local before it is stored.
	/// </summary>
	public Graphics2(NativeHandle hwnd, bool icm)
	{
		ReadOnlyHandle nativeGraphics = default(ReadOnlyHandle);
		if (icm)
			_lastResult = GdiPlus.GdipCreateFromHWNDICM(hwnd, out nativeGraphics);
		else
			_lastResult = GdiPlus.GdipCreateFromHWND(hwnd, out nativeGraphics);
		SetNativeGraphics(nativeGraphics);
		_res = new ResourceManager(ResourceStrings.GetString(1450933219), Assembly.GetExecutingAssembly());
	}

	/// <summary>
	/// Converts the colour with ToArgb into a packed 32-bit ARGB value, which is the form the
	/// native clear call takes.
	/// </summary>
	public GdiplusStatus Clear(Color color)
	{
		return SetStatus(GdiPlus.Clear(nativeGraphics, color.ToArgb()));
	}

	/// <summary>
	/// Runs the shared cleanup, then tells the garbage collector to skip finalization for this
	/// instance.
	/// </summary>
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposing flag is not consulted, so both Dispose paths do the same work. The zero check
	/// makes repeated calls harmless.
	/// </summary>
	protected void Dispose(bool disposing)
	{
		if ((IntPtr)nativeGraphics != IntPtr.Zero)
		{
			GdiPlus.GdipDeleteGraphics(nativeGraphics);
			// Resetting the handle to default makes a second Dispose skip the native delete. Any
			// drawing call made after this point passes the default handle to the native layer.
			nativeGraphics = default(ReadOnlyHandle);
		}
	}

	/// <summary>
	/// The IntRect and Bounds overloads only unpack the rectangle. Integer coordinates reach the
	/// native "I" variant, and float coordinates reach the float variant.
	/// </summary>
	public GdiplusStatus DrawArc(Pen2 pen, IntRect rect, float startAngle, float sweepAngle)
	{
		return DrawArc(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus DrawArc(Pen2 pen, Bounds rect, float startAngle, float sweepAngle)
	{
		return DrawArc(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus DrawArc(Pen2 pen, int x, int y, int width, int height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipDrawArcI(nativeGraphics, pen.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus DrawArc(Pen2 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipDrawArc(nativeGraphics, pen.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus DrawBezier(Pen2 pen, IntPoint pt1, IntPoint pt2, IntPoint pt3, IntPoint pt4)
	{
		return DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
	}

	public GdiplusStatus DrawBezier(Pen2 pen, FloatPoint pt1, FloatPoint pt2, FloatPoint pt3, FloatPoint pt4)
	{
		return DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
	}

	public GdiplusStatus DrawBezier(Pen2 pen, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
	{
		return SetStatus(GdiPlus.GdipDrawBezierI(nativeGraphics, pen.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
	}

	public GdiplusStatus DrawBezier(Pen2 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		return SetStatus(GdiPlus.GdipDrawBezier(nativeGraphics, pen.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
	}

	/// <summary>
	/// points.Length is passed as the point count. A null array therefore throws
	/// NullReferenceException before any native call, and the error is not recorded in _lastResult.
	/// </summary>
	public GdiplusStatus DrawBeziers(Pen2 pen, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawBeziersI(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawBeziers(Pen2 pen, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawBeziers(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawClosedCurve(Pen2 pen, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawClosedCurveI(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawClosedCurve(Pen2 pen, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawClosedCurve(nativeGraphics, pen.Handle, points, points.Length));
	}

	/// <summary>
	/// The tension overloads call the "2" native variants. The overloads without tension leave the
	/// tension to the native default.
	/// </summary>
	public GdiplusStatus DrawClosedCurve(Pen2 pen, IntPoint[] points, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawClosedCurve2I(nativeGraphics, pen.Handle, points, points.Length, tension));
	}


	public GdiplusStatus DrawClosedCurve(Pen2 pen, FloatPoint[] points, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawClosedCurve2(nativeGraphics, pen.Handle, points, points.Length, tension));
	}


	public GdiplusStatus DrawCurve(Pen2 pen, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawCurveI(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawCurve(Pen2 pen, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawCurve(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawCurve(Pen2 pen, IntPoint[] points, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawCurve2I(nativeGraphics, pen.Handle, points, points.Length, tension));
	}

	public GdiplusStatus DrawCurve(Pen2 pen, FloatPoint[] points, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawCurve2(nativeGraphics, pen.Handle, points, points.Length, tension));
	}

	/// <summary>
	/// offset and numberOfSegments pick a run of segments inside the spline. The whole array, with
	/// its full length, is still passed so that the neighbouring points can shape the curve.
	/// </summary>
	public GdiplusStatus DrawCurve(Pen2 pen, IntPoint[] points, int offset, int numberOfSegments, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawCurve3I(nativeGraphics, pen.Handle, points, points.Length, offset, numberOfSegments, tension));
	}

	public GdiplusStatus DrawCurve(Pen2 pen, FloatPoint[] points, int offset, int numberOfSegments, float tension)
	{
		return SetStatus(GdiPlus.GdipDrawCurve3(nativeGraphics, pen.Handle, points, points.Length, offset, numberOfSegments, tension));
	}

	public GdiplusStatus DrawEllipse(Pen2 pen, IntRect rect)
	{
		return DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus DrawEllipse(Pen2 pen, Bounds rect)
	{
		return DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus DrawEllipse(Pen2 pen, int x, int y, int width, int height)
	{
		return SetStatus(GdiPlus.GdipDrawEllipseI(nativeGraphics, pen.Handle, x, y, width, height));
	}

	public GdiplusStatus DrawEllipse(Pen2 pen, float x, float y, float width, float height)
	{
		return SetStatus(GdiPlus.GdipDrawEllipse(nativeGraphics, pen.Handle, x, y, width, height));
	}

	/// <summary>
	/// Uses the shorter side of rect. For example, Bounds (10, 10, 40, 30) gives DrawCircle(pen,
	/// 10, 10, 30), a 30 by 30 circle anchored at the rectangle's top-left corner, not centred in
	/// it.
	/// </summary>
	public void DrawCircle(Pen2 pen, Bounds rect)
	{
		float min = rect.Width < rect.Height ? rect.Width : rect.Height;
		DrawCircle(pen, rect.X, rect.Y, min);
	}

	/// <summary>
	/// r is used as both the width and the height of the bounding square, so it acts as a diameter.
	/// Because the bounds are square, CreateEllipsePath takes its equal-sides branch and adds a
	/// plain ellipse.
	/// </summary>
	public void DrawCircle(Pen2 pen, float x, float y, float r)
	{
		VectorPath path = CreateEllipsePath(new Bounds(x, y, r, r));
		DrawPath(pen, path);
		path.Dispose();
	}


	/// <summary>
	/// Only 3 or 4 destination points are accepted. Any other count records InvalidParameter
	/// through SetStatus and returns it without calling the native layer. In GDI+, 3 points map to
	/// the upper-left, upper-right and lower-left corners of the image.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, IntPoint[] destPoints)
	{
		int count = destPoints.Length;
		if ((count != 3) && (count != 4))
		{
			return SetStatus(GdiplusStatus.InvalidParameter);
		}
		// A null image sends a null image handle to the native call instead of throwing here.
		return SetStatus(GdiPlus.GdipDrawImagePointsI(nativeGraphics, image != null ? image.nativeImage : null, destPoints, count));
	}

	public GdiplusStatus DrawImage(NativeImage image, FloatPoint[] destPoints)
	{
		int count = destPoints.Length;
		if ((count != 3) && (count != 4))
		{
			return SetStatus(GdiplusStatus.InvalidParameter);
		}
		return SetStatus(
			GdiPlus.GdipDrawImagePoints(nativeGraphics, image != null ? image.nativeImage : default(ImageHandle), destPoints, count));
	}

	public GdiplusStatus DrawImage(NativeImage image, FloatPoint point)
	{
		return DrawImage(image, point.X, point.Y);
	}

	public GdiplusStatus DrawImage(NativeImage image, IntPoint point)
	{
		return DrawImage(image, point.X, point.Y);
	}

	public GdiplusStatus DrawImage(NativeImage image, IntRect rect)
	{
		return DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
	}

	/// <summary>
	/// Draws the whole image scaled into rect. The source region is taken from the image's own
	/// bounds (origin 0, 0, full width and height, in the image's unit). A null image throws at
	/// GetBounds.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, Bounds rect)
	{
		Bounds srcRect;
		GraphicsUnit2 srcUnit;
		image.GetBounds(out srcRect, out srcUnit);
		return DrawImage(image, rect, 0.0f, 0.0f, srcRect.Width, srcRect.Height, srcUnit, null);
	}

	/// <summary>
	/// The destination is the image's own bounds after Translate(x, y), and the source is the full
	/// image. Calls end in the float Bounds overload, not the integer native call.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, int x, int y)
	{
		Bounds srcRect;
		GraphicsUnit2 srcUnit;
		image.GetBounds(out srcRect, out srcUnit);
		srcRect.Translate(x, y);
		return DrawImage(image, srcRect, 0.0f, 0.0f, srcRect.Width, srcRect.Height, srcUnit, null);
	}

	/// <summary>
	/// Unlike the integer version, this one calls the native point-draw directly, without reading
	/// the image bounds.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, float x, float y)
	{
		return SetStatus(GdiPlus.GdipDrawImage(nativeGraphics, image != null ? image.nativeImage : null, x, y));
	}

	/// <summary>
	/// The integer rectangle is converted to Bounds, so this call goes through the Bounds overload
	/// and draws the full source image.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, int x, int y, int width, int height)
	{
		return DrawImage(image, new Bounds((float)x, (float)y, (float)width, (float)height));
	}

	/// <summary>
	/// Same as the Bounds overload, but builds the destination from separate coordinates. The
	/// source is again the whole image in its native unit.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, float x, float y, float width, float height)
	{
		Bounds srcRect;
		GraphicsUnit2 srcUnit;
		image.GetBounds(out srcRect, out srcUnit);
		return DrawImage(image,
			new Bounds(x, y, width, height),
			0.0f,
			0.0f,
			srcRect.Width,
			srcRect.Height,
			srcUnit,
			null
			);
	}

	/// <summary>
	/// Draws the source sub-rectangle, measured in srcUnit, unscaled at destination point (x, y).
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, int x, int y, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit2 srcUnit)
	{
		return SetStatus(GdiPlus.GdipDrawImagePointRectI(
			nativeGraphics,
			image != null ? image.nativeImage : null,
			x,
			y,
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit));
	}

	/// <summary>
	/// A null imageAttrs becomes a default attributes handle. The two trailing zero pointers pass
	/// no abort callback and no callback data to GDI+.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, IntPoint[] destPoints, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit2 srcUnit, ImageAttributeSet imageAttrs)
	{
		return SetStatus(GdiPlus.GdipDrawImagePointsRectI(
			nativeGraphics,
			image != null ? image.nativeImage : null,
			destPoints, destPoints.Length,
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit,
			imageAttrs != null ? imageAttrs.Handle : default(ImageAttributesHandle),
			IntPtr.Zero, IntPtr.Zero));
	}

	public GdiplusStatus DrawImage(NativeImage image, IntRect destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit2 srcUnit, ImageAttributeSet imageAttrs)
	{
		return SetStatus(GdiPlus.GdipDrawImageRectRectI(
			nativeGraphics,
			image != null ? image.nativeImage : null,
			destRect.X,
			destRect.Y,
			destRect.Width,
			destRect.Height,
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit,
			imageAttrs != null ? imageAttrs.Handle : default(ImageAttributesHandle),
			IntPtr.Zero, IntPtr.Zero));
	}

	public GdiplusStatus DrawImage(NativeImage image, FloatPoint[] destPoints, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit2 srcUnit, ImageAttributeSet imageAttrs)
	{
		return SetStatus(GdiPlus.GdipDrawImagePointsRect(
			nativeGraphics,
			image != null ? image.nativeImage : null,
			destPoints, destPoints.Length,
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit,
			imageAttrs != null ? imageAttrs.Handle : default(ImageAttributesHandle),
			IntPtr.Zero, IntPtr.Zero));
	}

	public GdiplusStatus DrawImage(NativeImage image, Bounds destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit2 srcUnit, ImageAttributeSet imageAttrs)
	{
		return SetStatus(GdiPlus.GdipDrawImageRectRect(
			nativeGraphics,
			image != null ? image.nativeImage : null,

			destRect.X,
			destRect.Y,
			destRect.Width,
			destRect.Height,
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit,
			imageAttrs != null ? imageAttrs.Handle : default(ImageAttributesHandle),
			IntPtr.Zero, IntPtr.Zero));
	}

	/// <summary>
	/// The destination size is set to srcWidth by srcHeight, so the chosen source region is drawn
	/// at (x, y) with the same numeric size. The call is forwarded to the float Bounds
	/// destination-rectangle overload.
	/// </summary>
	public GdiplusStatus DrawImage(NativeImage image, float x, float y, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit2 srcUnit)
	{
		Bounds srcBounds;
		GraphicsUnit2 unit;
		image.GetBounds(out srcBounds, out unit);
		return DrawImage(image,
			new Bounds(x, y, srcWidth, srcHeight),
			srcX,
			srcY,
			srcWidth,
			srcHeight,
			srcUnit,
			null
			);

	}

	public GdiplusStatus DrawLine(Pen2 pen, IntPoint pt1, IntPoint pt2)
	{
		return DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	public GdiplusStatus DrawLine(Pen2 pen, FloatPoint pt1, FloatPoint pt2)
	{
		return DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
	}

	public GdiplusStatus DrawLine(Pen2 pen, int x1, int y1, int x2, int y2)
	{
		return SetStatus(GdiPlus.GdipDrawLineI(nativeGraphics, pen.Handle, x1, y1, x2, y2));
	}

	public GdiplusStatus DrawLine(Pen2 pen, float x1, float y1, float x2, float y2)
	{
		return SetStatus(GdiPlus.GdipDrawLine(nativeGraphics, pen.Handle, x1, y1, x2, y2));
	}

	public GdiplusStatus DrawLines(Pen2 pen, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawLinesI(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawLines(Pen2 pen, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawLines(nativeGraphics, pen.Handle, points, points.Length));
	}

	/// <summary>
	/// Unlike the other pen overloads, this one tolerates a null pen or path and passes null
	/// handles to the native call, so any resulting error is returned as a status.
	/// </summary>
	public GdiplusStatus DrawPath(Pen2 pen, VectorPath path)
	{
		return SetStatus(
			GdiPlus.GdipDrawPath(nativeGraphics, pen != null ? pen.Handle : null, path != null ? path.Handle : null));
	}

	public GdiplusStatus DrawPie(Pen2 pen, IntRect rect, float startAngle, float sweepAngle)
	{
		return DrawPie(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus DrawPie(Pen2 pen, Bounds rect, float startAngle, float sweepAngle)
	{
		return DrawPie(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus DrawPie(Pen2 pen, int x, int y, int width, int height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipDrawPieI(nativeGraphics, pen.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus DrawPie(Pen2 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipDrawPie(nativeGraphics, pen.Handle, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus DrawPolygon(Pen2 pen, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawPolygonI(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawPolygon(Pen2 pen, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipDrawPolygon(nativeGraphics, pen.Handle, points, points.Length));
	}

	public GdiplusStatus DrawRectangle(Pen2 pen, IntRect rect)
	{
		return DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus DrawRectangle(Pen2 pen, Bounds rect)
	{
		return DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus DrawRectangle(Pen2 pen, int x, int y, int width, int height)
	{
		return SetStatus(GdiPlus.GdipDrawRectangleI(nativeGraphics, pen.Handle, x, y, width, height));
	}

	public GdiplusStatus DrawRectangle(Pen2 pen, float x, float y, float width, float height)
	{
		return SetStatus(GdiPlus.GdipDrawRectangle(nativeGraphics, pen.Handle, x, y, width, height));
	}

	public GdiplusStatus DrawRectangles(Pen2 pen, IntRect[] rects)
	{
		return SetStatus(GdiPlus.GdipDrawRectanglesI(nativeGraphics, pen.Handle, rects, rects.Length));
	}

	public GdiplusStatus DrawRectangles(Pen2 pen, Bounds[] rects)
	{
		return SetStatus(GdiPlus.GdipDrawRectangles(nativeGraphics, pen.Handle, rects, rects.Length));
	}

	/// <summary>
	/// Draws the outline from CreateRoundedRectanglePath, which rounds only the top two corners.
	/// The path is disposed right after drawing.
	/// </summary>
	public void DrawTopRoundedRectangle(Pen2 pen, float x, float y, float width, float height, float radius)
	{
		VectorPath path = CreateRoundedRectanglePath(x, y, width, height, radius);
		DrawPath(pen, path);
		path.Dispose();
	}

	/// <summary>
	/// Draws the outline from CreateRoundedRectanglePath2, which rounds only the bottom two
	/// corners.
	/// </summary>
	public void DrawBottomRoundedRectangle(Pen2 pen, float x, float y, float width, float height, float radius)
	{
		VectorPath path = CreateRoundedRectanglePath2(x, y, width, height, radius);
		DrawPath(pen, path);
		path.Dispose();
	}

	public void DrawRoundedRectangle(Pen2 pen, RectangleF rect, float radius)
	{
		DrawRoundedRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height, radius);
	}

	/// <summary>
	/// Forwards with RectangleSides.AllSides, so all four corners get the radius.
	/// </summary>
	public void DrawRoundedRectangle(Pen2 pen, float x, float y, float width, float height, float radius)
	{
		RectangleSides sides = RectangleSides.AllSides;
		DrawRoundedRectangle(pen, x, y, width, height, sides, radius);
	}

	/// <summary>
	/// Fill methods pass brush.nativeBrush directly, so a null brush throws before the native call.
	/// </summary>
	public GdiplusStatus FillClosedCurve(Brush2 brush, IntPoint[] points)
	{
		return SetStatus(GdiPlus.GdipFillClosedCurveI(nativeGraphics, brush.nativeBrush, points, points.Length));
	}

	public GdiplusStatus FillClosedCurve(Brush2 brush, FloatPoint[] points)
	{
		return SetStatus(GdiPlus.GdipFillClosedCurve(nativeGraphics, brush.nativeBrush, points, points.Length));
	}

	/// <summary>
	/// The native call takes tension before fillmode, the reverse of this method's parameter order.
	/// </summary>
	public GdiplusStatus FillClosedCurve(Brush2 brush, IntPoint[] points, PathFillMode fillmode, float tension)
	{
		return SetStatus(GdiPlus.GdipFillClosedCurve2I(nativeGraphics, brush.nativeBrush, points, points.Length, tension, fillmode));
	}

	public GdiplusStatus FillClosedCurve(Brush2 brush, FloatPoint[] points, PathFillMode fillmode, float tension)
	{
		return SetStatus(GdiPlus.GdipFillClosedCurve2(nativeGraphics, brush.nativeBrush, points, points.Length, tension, fillmode));
	}

	public void FillEllipse(Brush2 brush, IntRect rect)
	{
		FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void FillEllipse(Brush2 brush, Bounds rect)
	{
		FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	/// <summary>
	/// Fills an ellipse by building a temporary path instead of calling a native ellipse fill. The
	/// status from FillPath is discarded because this method returns void.
	/// </summary>
	public void FillEllipse(Brush2 brush, int x, int y, int width, int height)
	{
		VectorPath path = new VectorPath();
		path.AddEllipseInts(x, y, width, height);
		FillPath(brush, path);
		path.Dispose();
	}

	public void FillEllipse(Brush2 brush, float x, float y, float width, float height)
	{
		VectorPath path = new VectorPath();
		path.AddEllipse(x, y, width, height);
		FillPath(brush, path);
		path.Dispose();
	}

	public GdiplusStatus FillPath(Brush2 brush, VectorPath path)
	{
		return SetStatus(GdiPlus.GdipFillPath(nativeGraphics, brush.nativeBrush, path.Handle));
	}

	public GdiplusStatus FillPie(Brush2 brush, IntRect rect, float startAngle, float sweepAngle)
	{
		return FillPie(brush, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus FillPie(Brush2 brush, Bounds rect, float startAngle, float sweepAngle)
	{
		return FillPie(brush, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
	}

	public GdiplusStatus FillPie(Brush2 brush, int x, int y, int width, int height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipFillPieI(nativeGraphics, brush.nativeBrush, x, y, width, height, startAngle, sweepAngle));
	}

	public GdiplusStatus FillPie(Brush2 brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		return SetStatus(GdiPlus.GdipFillPie(nativeGraphics, brush.nativeBrush, x, y, width, height, startAngle, sweepAngle));
	}

	/// <summary>
	/// Without an explicit fill mode, both polygon overloads use PathFillMode.Alternate.
	/// </summary>
	public GdiplusStatus FillPolygon(Brush2 brush, IntPoint[] points)
	{
		return FillPolygon(brush, points, PathFillMode.Alternate);
	}

	public GdiplusStatus FillPolygon(Brush2 brush, FloatPoint[] points)
	{
		return FillPolygon(brush, points, points.Length, PathFillMode.Alternate);
	}

	public GdiplusStatus FillPolygon(Brush2 brush, IntPoint[] points, PathFillMode fillMode)
	{
		return SetStatus(GdiPlus.GdipFillPolygonI(nativeGraphics, brush.nativeBrush, points, points.Length, fillMode));
	}

	public GdiplusStatus FillPolygon(Brush2 brush, FloatPoint[] points, int count, PathFillMode fillMode)
	{
		return SetStatus(GdiPlus.GdipFillPolygon(nativeGraphics, brush.nativeBrush, points, points.Length, fillMode));
	}

	public GdiplusStatus FillRectangle(Brush2 brush, IntRect rect)
	{
		return FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus FillRectangle(Brush2 brush, Bounds rect)
	{
		return FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public GdiplusStatus FillRectangle(Brush2 brush, int x, int y, int width, int height)
	{
		return SetStatus(GdiPlus.GdipFillRectangleI(nativeGraphics, brush.nativeBrush, x, y, width, height));
	}

	public GdiplusStatus FillRectangle(Brush2 brush, float x, float y, float width, float height)
	{
		return SetStatus(GdiPlus.GdipFillRectangle(nativeGraphics, brush.nativeBrush, x, y, width, height));
	}

	public GdiplusStatus FillRectangles(Brush2 brush, IntRect[] rects)
	{
		return SetStatus(GdiPlus.GdipFillRectanglesI(nativeGraphics, brush.nativeBrush, rects, rects.Length));
	}

	public GdiplusStatus FillRectangles(Brush2 brush, Bounds[] rects)
	{
		return SetStatus(GdiPlus.GdipFillRectangles(nativeGraphics, brush.nativeBrush, rects, rects.Length));
	}

	public GdiplusStatus FillRegion(Brush2 brush, ClipRegion region)
	{
		return SetStatus(GdiPlus.GdipFillRegion(nativeGraphics, brush.nativeBrush, region.Handle));
	}

	/// <summary>
	/// Each integer is converted with Convert.ToSingle, then the call is passed to the float
	/// overload, which rounds all four corners through CreateCapsulePath.
	/// </summary>
	public void FillRoundedRectangle(Brush2 brush, int x, int y, int width, int height, int radius)
	{
		float x_ = Convert.ToSingle(x);
		float y_ = Convert.ToSingle(y);
		float width_ = Convert.ToSingle(width);
		float height_ = Convert.ToSingle(height);
		float radius_ = Convert.ToSingle(radius);
		FillRoundedRectangle(brush, x_, y_, width_, height_, radius_);
	}

	public void FillRoundedRectangle(Brush2 brush, float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		// CreateCapsulePath gives a plain rectangle for radius 0 or less. For a radius of at least
		// half the shorter side, it gives a capsule or ellipse instead.
		VectorPath path = CreateCapsulePath(rect, radius);
		FillPath(brush, path);
		path.Dispose();
	}

	public void FillGradientRoundedRectangle(ItemCollection gradient, RectangleF rect, float radius)
	{
		FillGradientRoundedRectangle(gradient, rect.X, rect.Y, rect.Width, rect.Height, radius);
	}

	public void FillGradientRoundedRectangle(ItemCollection gradient, float x, float y, float width, float height, float radius)
	{
		RectangleSides sides = RectangleSides.AllSides;
		FillGradientRoundedRectangle(gradient, x, y, width, height, sides, radius);
	}

	/// <summary>
	/// The integer arguments are converted to float. The float overload fills a shape from
	/// CreateRoundedRectanglePath, with only the top corners rounded.
	/// </summary>
	public void FillRoundedRectangle2(Brush2 brush, int x, int y, int width, int height, int radius)
	{
		float x_ = Convert.ToSingle(x);
		float y_ = Convert.ToSingle(y);
		float width_ = Convert.ToSingle(width);
		float height_ = Convert.ToSingle(height);
		float radius_ = Convert.ToSingle(radius);
		FillRoundedRectangle2(brush, x_, y_, width_, height_, radius_);
	}

	public void FillRoundedRectangle2(Brush2 brush, float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		VectorPath path = CreateRoundedRectanglePath(rect, radius);
		FillPath(brush, path);
		path.Dispose();
	}

	/// <summary>
	/// The integer arguments are converted to float. The float overload fills a shape from
	/// CreateRoundedRectanglePath2, with only the bottom corners rounded.
	/// </summary>
	public void FillRoundedRectangle3(Brush2 brush, int x, int y, int width, int height, int radius)
	{
		float x_ = Convert.ToSingle(x);
		float y_ = Convert.ToSingle(y);
		float width_ = Convert.ToSingle(width);
		float height_ = Convert.ToSingle(height);
		float radius_ = Convert.ToSingle(radius);
		FillRoundedRectangle3(brush, x_, y_, width_, height_, radius_);
	}

	public void FillRoundedRectangle3(Brush2 brush, float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		VectorPath path = CreateRoundedRectanglePath2(rect, radius);
		FillPath(brush, path);
		path.Dispose();
	}

	/// <summary>
	/// The brush runs from (rect.X, rect.Y) to (rect.X, rect.Bottom), so colour changes between the
	/// top and bottom edges. The using block disposes the brush after the fill. The shape rounds
	/// only the left corners, through CreateRoundedRectanglePath3.
	/// </summary>
	public void FillRoundedRectangleWithHorizontalColorGradient(RectangleF rect, Color startColor, Color endColor, float radius)
	{
		FloatPoint p = new FloatPoint(rect.X, rect.Y);
		FloatPoint p2 = new FloatPoint(rect.X, rect.Bottom);
		using (LinearGradientBrush gradient = new LinearGradientBrush(p, p2, startColor, endColor))
		{
			FillRoundedRectangleWithColorGradient(gradient, rect.X, rect.Y, rect.Width, rect.Height, radius);
		}
	}

	public void FillRoundedRectangleWithColorGradient(Brush2 gradient, float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		VectorPath path = CreateRoundedRectanglePath3(rect, radius);
		FillPath(gradient, path);
		path.Dispose();
	}

	/// <summary>
	/// Uses the same top-to-bottom brush as the method above, but the shape rounds only the right
	/// corners, through CreateRoundedRectanglePath4.
	/// </summary>
	public void FillRoundedRectangleWithVerticalColorGradient(RectangleF rect, Color startColor, Color endColor, float radius)
	{
		FloatPoint p = new FloatPoint(rect.X, rect.Y);
		FloatPoint p2 = new FloatPoint(rect.X, rect.Bottom);
		using (LinearGradientBrush gradient = new LinearGradientBrush(p, p2, startColor, endColor))
		{
			FillRoundedRectangleWithColorGradient2(gradient, rect.X, rect.Y, rect.Width, rect.Height, radius);
		}
	}

	public void FillRoundedRectangleWithColorGradient2(Brush2 gradient, float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		VectorPath path = CreateRoundedRectanglePath4(rect, radius);
		FillPath(gradient, path);
		path.Dispose();
	}

	/// <summary>
	/// Calls the same cleanup as Dispose, with disposing set to false.
	/// </summary>
	private void DisposeUnmanaged()
	{
		Dispose(false);
	}

	/// <summary>
	/// The status returned by the flush is not passed to SetStatus, so it never reaches
	/// _lastResult.
	/// </summary>
	public void FlushGraphicsContext(FlushIntention intention)
	{
		GdiPlus.GdipFlush(nativeGraphics, intention);
	}


	/// <summary>
	/// The static factories each call the matching constructor. A failed creation still returns an
	/// instance, holding a default handle and a non-Ok _lastResult.
	/// </summary>
	public static Graphics2 FromHdc(PointerHandle hdc)
	{
		return new Graphics2(hdc);
	}

	public static Graphics2 FromHdc(PointerHandle hdc, DeviceContextHandle hdevice)
	{
		return new Graphics2(hdc, hdevice);
	}

	public static Graphics2 FromHwnd(NativeHandle hwnd, bool icm)
	{
		return new Graphics2(hwnd, icm);
	}

	public static Graphics2 FromImage(NativeImage image)
	{
		return new Graphics2(image);
	}

	/// <summary>
	/// Builds a capsule when the sides differ, and an ellipse when they are equal. For 100 by 40 at
	/// (0, 0), the diameter is 40: the left half-circle arc is in (0, 0, 40, 40) and the right one
	/// in (60, 0, 40, 40). The straight edges come from the path joining the two arcs.
	/// </summary>
	private VectorPath CreateEllipsePath(Bounds ellipseBounds)
	{
		VectorPath path = new VectorPath();

		try
		{
			if (ellipseBounds.Width > ellipseBounds.Height)
			{
				float diameter = ellipseBounds.Height;
				FloatSize sizeF = new FloatSize(diameter, diameter);
				Bounds arc = new Bounds(ellipseBounds.X, ellipseBounds.Y, sizeF.Width, sizeF.Height);

				// Starting at 90 and sweeping 180 traces the left half-circle from bottom to top.
				// The right arc starts at 270, so it continues from top to bottom on the right.
				path.AddArcFromRect(arc, 90, 180);

				arc.X = ellipseBounds.Right() - diameter;
				path.AddArcFromRect(arc, 270, 180);

				return path;
			}
			else if (ellipseBounds.Width < ellipseBounds.Height)
			{
				float diameter = ellipseBounds.Width;
				FloatSize sizeF = new FloatSize(diameter, diameter);
				Bounds arc = new Bounds(ellipseBounds.X, ellipseBounds.Y, sizeF.Width, sizeF.Height);

				// For a tall rectangle, the top half-circle runs from 180 through 270, and the
				// bottom half-circle runs from 0 through 90, at Bottom minus the diameter.
				path.AddArcFromRect(arc, 180, 180);

				arc.Y = ellipseBounds.Bottom() - diameter;
				path.AddArcFromRect(arc, 0, 180);

				return path;
			}
			else
				path.AddEllipseFromRect(ellipseBounds);
		}
		catch (Exception)
		{
			path.AddEllipseFromRect(ellipseBounds);
		}
		finally
		{
			// Runs on every exit, including the early returns inside the branches, so each
			// returned path has its figure closed.
			path.CloseFigure();
		}

		return path;
	}

	/// <summary>
	/// In GDI+, a device context obtained here must be given back through ReleaseHdc before other
	/// calls are made on this graphics.
	/// </summary>
	public PointerHandle GetHdc()
	{
		PointerHandle hdc;
		SetStatus(GdiPlus.GdipGetDC(nativeGraphics, out hdc));
		return hdc;
	}

	/// <summary>
	/// Read-and-reset: returns the stored status and sets it back to Ok, so a second call in a row
	/// reports Ok.
	/// </summary>
	private GdiplusStatus GetLastStatus()
	{
		GdiplusStatus lastStatus = _lastResult;
		_lastResult = GdiplusStatus.Ok;
		return lastStatus;
	}

	internal ReadOnlyHandle GetNativeGraphics()
	{
		return nativeGraphics;
	}

	/// <summary>
	/// Returns the pen's handle. A null pen throws NullReferenceException.
	/// </summary>
	internal NullableHandle GetNativePen(Pen2 pen)
	{
		return pen.Handle;
	}

	/// <summary>
	/// The rendering origin is the point GDI+ aligns dither and hatch-brush patterns to.
	/// </summary>
	public GdiplusStatus GetRenderingOrigin(out int x, out int y)
	{
		return SetStatus(GdiPlus.GdipGetRenderingOrigin(nativeGraphics, out x, out y));
	}

	/// <summary>
	/// Rounds all four corners. With rect (0, 0, 100, 50) and radius 10, the diameter is 20, and
	/// the arcs lie in (0, 0), (80, 0), (80, 30) and (0, 30), each 20 by 20, traced clockwise from
	/// the top-left.
	/// </summary>
	private VectorPath CreateCapsulePath(Bounds rect, float radius)
	{
		VectorPath path;

		// A radius of zero or less gives a sharp-cornered rectangle.
		if (radius <= 0.0F)
		{
			path = new VectorPath();
			path.AddRectangleAsPolygon(rect);
			path.CloseFigure();
			return path;
		}

		// Once the radius reaches half the shorter side, the corners would meet, so the ellipse
		// builder is used. With 100 by 50, that happens at radius 25 and gives a horizontal
		// capsule.
		if (radius >= (Math.Min(rect.Width, rect.Height)) / 2.0)
		{
			return CreateEllipsePath(rect);
		}

		float diameter = radius * 2.0F;
		Bounds arc = new Bounds(rect.X, rect.Y, diameter, diameter);
		path = new VectorPath();
		path.AddArcFromRect(arc, 180, 90);

		arc.X = rect.Right() - diameter;
		path.AddArcFromRect(arc, 270, 90);

		arc.Y = rect.Bottom() - diameter;
		path.AddArcFromRect(arc, 0, 90);

		arc.X = rect.Left();
		path.AddArcFromRect(arc, 90, 90);

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Rounds only the top two corners, with straight sides down to the bottom edge.
	/// </summary>
	private VectorPath CreateRoundedRectanglePath(Bounds rect, float radius)
	{
		// With rect (0, 0, 100, 60) and radius 10, the path runs: line (0, 60) to (0, 10), arc in
		// (0, 0, 20, 20) from 180, arc in (80, 0, 20, 20) from 270, line (100, 10) to (100, 60).
		// CloseFigure then adds the bottom edge.
		VectorPath path;

		if (radius <= 0.0F)
		{
			path = new VectorPath();
			path.AddRectangleAsPolygon(rect);
			path.CloseFigure();
			return path;
		}

		float diameter = radius * 2.0F;
		// When the two corners cannot fit across the width, the top becomes the upper half of the
		// ellipse inscribed in the whole rect.
		if (diameter >= rect.Width)
		{
			path = new VectorPath();

			// The side lines are added only when the bottom lies below Y + radius. This avoids
			// zero-length or upward segments in very short rectangles.
			if (rect.Bottom() > rect.Y + radius)
				path.AddLine(rect.X, rect.Bottom(), rect.X, rect.Y + radius);
			path.AddArcFromRect(rect, 180, 180);
			if (rect.Bottom() > rect.Y + radius)
				path.AddLine(rect.Right(), rect.Y + radius, rect.Right(), rect.Bottom());

			path.CloseFigure();
			return path;
		}

		Bounds arc = new Bounds(rect.X, rect.Y, diameter, diameter);
		path = new VectorPath();

		if (rect.Bottom() > rect.Y + radius)
			path.AddLine(rect.X, rect.Bottom(), rect.X, rect.Y + radius);
		path.AddArcFromRect(arc, 180, 90);

		arc.X = rect.Right() - diameter;
		path.AddArcFromRect(arc, 270, 90);

		if (rect.Bottom() > rect.Y + radius)
			path.AddLine(rect.Right(), rect.Y + radius, rect.Right(), rect.Bottom());

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Rounds only the bottom two corners. The straight sides end at rect.Bottom() - radius.
	/// </summary>
	private VectorPath CreateRoundedRectanglePath2(Bounds rect, float radius)
	{
		// In the normal case, the right side runs down to Bottom - radius, then the bottom-right
		// arc (from 0) and the bottom-left arc (from 90) follow, then the left side runs up.
		// CloseFigure supplies the straight top edge.
		VectorPath path;

		if (radius <= 0.0F)
		{
			path = new VectorPath();
			path.AddRectangleAsPolygon(rect);
			path.CloseFigure();
			return path;
		}

		float diameter = radius * 2.0F;
		// When the bottom corners cannot fit across the width, the bottom becomes the lower half
		// of the ellipse inscribed in the whole rect: the arc starts at 0 and sweeps 180.
		if (diameter >= rect.Width)
		{
			path = new VectorPath();

			if (rect.Height - radius > 0)
				path.AddLine(rect.X, rect.Y, rect.X, rect.Bottom() - radius);
			path.AddArcFromRect(rect, 0, 180);
			if (rect.Height - radius > 0)
				path.AddLine(rect.Right(), rect.Bottom() - radius, rect.Right(), rect.Y);

			path.CloseFigure();
			return path;
		}

		Bounds arc = new Bounds(rect.Right() - diameter, rect.Bottom() - diameter, diameter, diameter);
		path = new VectorPath();

		if (rect.Bottom() > rect.Y + radius)
			path.AddLine(rect.Right(), rect.Y, rect.Right(), rect.Bottom() - radius);
		path.AddArcFromRect(arc, 0, 90);

		arc.X = rect.Left();
		path.AddArcFromRect(arc, 90, 90);

		if (rect.Bottom() > rect.Y + radius)
			path.AddLine(rect.X, rect.Bottom() - radius, rect.X, rect.Y);

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Rounds only the left two corners, tracing counter-clockwise. From the top-right, it goes
	/// along the top, down the top-left arc (270, -90), through the bottom-left arc (180, -90),
	/// then along the bottom. CloseFigure adds the straight right edge.
	/// </summary>
	private VectorPath CreateRoundedRectanglePath3(Bounds rect, float radius)
	{
		VectorPath path = new VectorPath();
		VectorPath emptyPath;

		if (radius <= 0.0F)
		{
			emptyPath = new VectorPath();
			emptyPath.AddRectangleAsPolygon(rect);
			emptyPath.CloseFigure();
			return emptyPath;
		}

		float diameter = radius * 2.0F;
		// When the height cannot hold both corner diameters, the left end becomes the left half of
		// the ellipse inscribed in the whole rect. The edge lines are added only when the width
		// exceeds the radius.
		if (diameter >= rect.Height)
		{
			if ((rect.Width - radius) > 0.0F)
				path.AddLine(rect.Right(), rect.Y, rect.X + radius, rect.Y);
			path.AddArcFromRect(rect, 270, -180);
			if ((rect.Width - radius) > 0.0F)
				path.AddLine(rect.Right() - radius, rect.Bottom(), rect.Right(), rect.Bottom());
			path.CloseFigure();
			return path;
		}

		Bounds arc = new Bounds(rect.X, rect.Y, diameter, diameter);

		if (rect.Width > radius)
			path.AddLine(rect.Right(), rect.Y, rect.X + radius, rect.Y);
		path.AddArcFromRect(arc, 270, -90);

		arc.Y = rect.Bottom() - diameter;
		path.AddArcFromRect(arc, 180, -90);
		if (rect.Width > radius)
			path.AddLine(rect.X + radius, rect.Bottom(), rect.Right(), rect.Bottom());

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Rounds only the right two corners, tracing clockwise. It runs along the top to the top-right
	/// arc (270, 90), down to the bottom-right arc (0, 90), then back along the bottom. CloseFigure
	/// adds the straight left edge.
	/// </summary>
	private VectorPath CreateRoundedRectanglePath4(Bounds rect, float radius)
	{
		VectorPath path = new VectorPath();
		VectorPath emptyPath;

		if (radius <= 0.0F)
		{
			emptyPath = new VectorPath();
			emptyPath.AddRectangleAsPolygon(rect);
			emptyPath.CloseFigure();
			return emptyPath;
		}

		float diameter = radius * 2.0F;
		// When the height cannot hold both corner diameters, the right end becomes the right half
		// of the ellipse inscribed in the whole rect, starting at 270 and sweeping 180.
		if (diameter >= rect.Height)
		{
			if ((rect.Width - radius) > 0.0F)
				path.AddLine(rect.X, rect.Y, rect.Right() - radius, rect.Y);
			path.AddArcFromRect(rect, 270, 180);
			if ((rect.Width - radius) > 0.0F)
				path.AddLine(rect.Right() - radius, rect.Bottom(), rect.X, rect.Bottom());
			path.CloseFigure();
			return path;
		}

		Bounds arc = new Bounds(rect.Right() - diameter, rect.Y, diameter, diameter);
		if (rect.Width > radius)
			path.AddLine(rect.X, rect.Y, rect.Right() - radius, rect.Y);
		path.AddArcFromRect(arc, 270, 90);

		arc.Y = rect.Bottom() - diameter;
		path.AddArcFromRect(arc, 0, 90);
		if (rect.Width > radius)
			path.AddLine(rect.Right() - radius, rect.Bottom(), rect.X, rect.Bottom());

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Public wrappers: each packs the coordinates into Bounds and delegates to the private builder
	/// of the same name. The caller owns the returned path and must dispose it.
	/// </summary>
	public VectorPath CreateCapsulePath(float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		return CreateCapsulePath(rect, radius);
	}

	public VectorPath CreateRoundedRectanglePath(float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		return CreateRoundedRectanglePath(rect, radius);
	}

	public VectorPath CreateRoundedRectanglePath2(float x, float y, float width, float height, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		return CreateRoundedRectanglePath2(rect, radius);
	}

	/// <summary>
	/// The Invalid starting value is replaced by the out argument of the native call. Any non-Ok
	/// status is recorded through SetStatus.
	/// </summary>
	public ShadowKind GetSmoothingMode()
	{
		ShadowKind smoothingMode = ShadowKind.Invalid;
		SetStatus(GdiPlus.GdipGetSmoothingMode(nativeGraphics, out smoothingMode));
		return smoothingMode;
	}

	private bool IsVisible(IntPoint point)
	{
		bool visible = false;
		SetStatus(GdiPlus.GdipIsVisiblePathPointI(default(LineCapHandle), point.X, point.Y, nativeGraphics, out visible));
		return visible;
	}

	private bool IsVisible(FloatPoint point)
	{
		bool visible = false;
		SetStatus(GdiPlus.GdipIsVisiblePathPoint(default(LineCapHandle), point.X, point.Y, nativeGraphics, out visible));
		return visible;
	}

	/// <summary>
	/// The coordinate overloads build a point and defer to the point overloads.
	/// </summary>
	private bool IsVisible(int x, int y)
	{
		return IsVisible(new IntPoint(x, y));
	}

	private bool IsVisible(float x, float y)
	{
		return IsVisible(new FloatPoint(x, y));
	}

	public void ReleaseHdc(PointerHandle hdc)
	{
		SetStatus(GdiPlus.GdipReleaseDC(nativeGraphics, hdc));
	}

	/// <summary>
	/// gstate must be a token returned by Save on this same graphics.
	/// </summary>
	private GdiplusStatus Restore(GraphicsState gstate)
	{
		return SetStatus(GdiPlus.GdipRestoreGraphics(nativeGraphics, gstate));
	}

	/// <summary>
	/// The returned token is what Restore uses to bring back the saved transform, clip and quality
	/// settings.
	/// </summary>
	private GraphicsState Save()
	{
		GraphicsState state;
		SetStatus(GdiPlus.GdipSaveGraphics(nativeGraphics, out state));
		return state;
	}

	/// <summary>
	/// Only stores the handle. It does not delete any handle already held, so a replaced handle is
	/// not released by Dispose.
	/// </summary>
	protected void SetNativeGraphics(ReadOnlyHandle graphics)
	{
		nativeGraphics = graphics;
	}

	public GdiplusStatus SetRenderingOrigin(int x, int y)
	{
		return SetStatus(GdiPlus.GdipSetRenderingOrigin(nativeGraphics, x, y));
	}

	public GdiplusStatus SetSmoothingMode(ShadowKind smoothingMode)
	{
		return SetStatus(GdiPlus.GdipSetSmoothingMode(nativeGraphics, smoothingMode));
	}

	/// <summary>
	/// Ok passes straight through without touching _lastResult. Any other status is stored and
	/// returned, so callers get the status either way, and GetLastStatus can report it later.
	/// </summary>
	protected GdiplusStatus SetStatus(GdiplusStatus status)
	{
		// The conversion result is discarded. Only the conversion operator itself runs on the
		// status.
		_ = (StatusChecker)status;
		switch (status)
		{
			default:
				_lastResult = status;
				return status;

			case GdiplusStatus.Ok:
				return status;

		}
	}

	/// <summary>
	/// The three private gradient helpers forward with RectangleSides.AllSides to their overloads
	/// that take sides.
	/// </summary>
	private void FillVerticalGradient(ItemCollection gradient, RectangleF rect, int[] ratio, float radius)
	{
		RectangleSides sides = RectangleSides.AllSides;
		FillVerticalGradient(gradient, rect, ratio, sides, radius);
	}

	private void FillHorizontalGradient(ItemCollection gradient, RectangleF rect, int[] ratio, float radius)
	{
		RectangleSides sides = RectangleSides.AllSides;
		FillHorizontalGradient(gradient, rect, ratio, sides, radius);
	}

	private void FillSingleGradient(ItemCollection gradient, RectangleF rect, int[] ratio, float radius)
	{
		RectangleSides sides = RectangleSides.AllSides;
		FillSingleGradient(gradient, rect, ratio, sides, radius);
	}

	/// <summary>
	/// Turns percentage stops into pixel band sizes along Height (VerticalTopDown) or Width
	/// (LeftToRight), with a leading band before a first stop above 0 and a trailing band after a
	/// last stop below 100. For height 200 and stops 20, 50 and 100, the result is [40, 60, 100].
	/// Any other direction leaves every entry 0.
	/// </summary>
	private int[] GetCorrectRatio(ItemCollection gradientDirection, RectangleF rect)
	{
		int setCount = 0; // count of different color sets
		int ratioSum = 0;

		// Fewer than two stops cannot define even one band, so a null or short collection is
		// rejected with a message from _res.
		if (gradientDirection == null || gradientDirection.Count < 2)
			throw new ArgumentException(_res.GetString(ResourceStrings.GetString(1450932999)));

		// Number of ratios - this is the number of color sets
		int colorSetCount = gradientDirection.Count - 1;

		// A first stop above 0 adds a leading band that starts at the rectangle's edge.
		if (gradientDirection.GetItemAt(0).ratio > 0)
			colorSetCount++;
		// A last stop below 100 adds a trailing band that runs to the far edge.
		if (gradientDirection.GetItemAt(gradientDirection.Count - 1).ratio < 100)
			colorSetCount++;

		// Array that contains sizes of all sets 
		int[] resultRatio = new int[colorSetCount];


		// Checking first color set
		if (gradientDirection.GetItemAt(setCount).ratio > 0)
		{
			if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.VerticalTopDown)
			{
				// Converts the percentage to pixels in double precision, then rounds. Math.Round
				// uses banker's rounding, so a value of 49.5 becomes 50.
				resultRatio[setCount] = (int)Math.Round((double)rect.Height * gradientDirection.GetItemAt(setCount).ratio / 100);
				ratioSum += resultRatio[setCount];
			}
			else if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
			{
				resultRatio[setCount] = (int)Math.Round((double)rect.Width * gradientDirection.GetItemAt(setCount).ratio / 100);
				ratioSum += resultRatio[setCount];
			}
			setCount++;
		}

		// Checking all within ratios
		for (int i = 0; i < (gradientDirection.Count - 1); i++)
		{
			if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.VerticalTopDown)
			{
				// Each inner band covers the distance between consecutive stops. The stops are
				// expected in ascending order, because a descending pair gives a negative size.
				resultRatio[setCount] = (int)Math.Round((double)rect.Height * (gradientDirection.GetItemAt(i + 1).ratio - gradientDirection.GetItemAt(i).ratio) / 100);
			}
			else if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
			{
				resultRatio[setCount] = (int)Math.Round((double)rect.Width * (gradientDirection.GetItemAt(i + 1).ratio - gradientDirection.GetItemAt(i).ratio) / 100);
			}

			ratioSum += resultRatio[setCount];
			setCount++;
		}

		// Checking last color set
		if (gradientDirection.GetItemAt(gradientDirection.Count - 1).ratio < 100)
		{
			// After the loop, this index is still unwritten, so the trailing band simply takes the
			// whole remainder of the extent.
			int lastElementNumber = resultRatio.Length - 1;
			if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.VerticalTopDown)
			{
				resultRatio[lastElementNumber] = (int)(rect.Height - ratioSum);
			}
			else if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
			{
				resultRatio[lastElementNumber] = (int)(rect.Width - ratioSum);
			}
		}
		else
		{
			// With the last stop at 100, the rounding remainder is added to the last inner band.
			// For example, height 99 with stops 0, 50 and 100 rounds both bands to 50, and the
			// last becomes 50 + (99 - 100) = 49.
			int lastElementNumber = resultRatio.Length - 1;
			if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.VerticalTopDown)
			{
				resultRatio[lastElementNumber] += (int)(rect.Height - ratioSum);
			}
			else if (gradientDirection.Direction == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
			{
				resultRatio[lastElementNumber] += (int)(rect.Width - ratioSum);
			}
		}

		// When the direction matches one of the two cases, the band sizes add up to the truncated
		// extent, because the final band absorbs every rounding difference.
		return resultRatio;
	}
}
