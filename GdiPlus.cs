using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// The GDI+ flat API entry points that the wrappers call, each declared with the handle types its
/// callers pass. "gdiplus" is the Windows library; under Mono it is libgdiplus.
/// </summary>
internal static class GdiPlus
{
	[DllImport("gdiplus", EntryPoint = "GdipGraphicsClear")]
	internal static extern GdiplusStatus Clear(GraphicsHandle graphics, int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathArc(LineCapHandle path, float x, float y, float width, float height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathArcI(LineCapHandle path, int x, int y, int width, int height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathBezier(LineCapHandle path, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathBezierI(LineCapHandle path, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathBeziers(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathBeziersI(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathClosedCurve(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathClosedCurve2(LineCapHandle path, FloatPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathClosedCurve2I(LineCapHandle path, IntPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathClosedCurveI(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurve(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurve2(LineCapHandle path, FloatPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurve2I(LineCapHandle path, IntPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurve3(LineCapHandle path, FloatPoint[] points, int count, int offset, int numberOfSegments, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurve3I(LineCapHandle path, IntPoint[] points, int count, int offset, int numberOfSegments, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathCurveI(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathEllipse(LineCapHandle path, float x, float y, float width, float height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathEllipseI(LineCapHandle path, int x, int y, int width, int height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathLine(LineCapHandle path, float x1, float y1, float x2, float y2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathLine2(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathLine2I(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathLineI(LineCapHandle path, int x1, int y1, int x2, int y2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathPath(LineCapHandle path, LineCapHandle pathHandle, bool connect);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathPie(LineCapHandle path, float x, float y, float width, float height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathPieI(LineCapHandle path, int x, int y, int width, int height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathPolygon(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathPolygonI(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathRectangles(LineCapHandle path, Bounds[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipAddPathRectanglesI(LineCapHandle path, IntRect[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipClearPathMarkers(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCloneBrush(BrushHandle brush, out BrushHandle cloneBrush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCloneImage(ImageHandle image, out ImageHandle image2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCloneImageAttributes(ImageAttributesHandle attributes, out ImageAttributesHandle cloneHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipClonePath(LineCapHandle path, out LineCapHandle handle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipClonePen(NullableHandle penHandle, out NullableHandle nat);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCloneRegion(RegionHandle region, out RegionHandle cloneHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipClosePathFigure(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipClosePathFigures(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCombineRegionPath(RegionHandle region, LineCapHandle path, CombineMode complement);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCombineRegionRect(RegionHandle region, ref Bounds rect, CombineMode complement);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCombineRegionRectI(RegionHandle region, ref IntRect rect, CombineMode complement);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCombineRegionRegion(RegionHandle region, RegionHandle region2, CombineMode complement);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateCustomLineCap(LineCapHandle path, LineCapHandle path2, LineCap dashCap, float baseInset, out CapHandle cap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateFromHDC(PointerHandle hdc, out GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateFromHDC2(PointerHandle hdc, IntPtr hdevice, out GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateFromHWND(NativePointer hwnd, out GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateFromHWNDICM(NativePointer hwnd, out GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateHatchBrush(HatchStyle styleRef, int argb, int argb2, out NativeRegionHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateImageAttributes(out ImageAttributesHandle attributes);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrush(ref FloatPoint point1, ref FloatPoint point2, int argb, int argb2, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrushFromRect(ref Bounds rect, int argb, int argb2, LinearGradientMode mode, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrushFromRectI(ref IntRect rect, int argb, int argb2, LinearGradientMode mode, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrushFromRectWithAngle(ref Bounds rect, int argb, int argb2, float angle, bool isAngleScaleable, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrushFromRectWithAngleI(ref IntRect rect, int argb, int argb2, float angle, bool isAngleScaleable, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateLineBrushI(ref IntPoint point1, ref IntPoint point2, int argb, int argb2, WrapMode tile, out NativePenHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateMatrix(out MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateMatrix2(float m11, float m12, float m21, float m22, float dx, float dy, out MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateMatrix3(Bounds rect, FloatPoint[] dest, out MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePath(FillMode fillMode, out LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePathGradient(FloatPoint[] points, int count, WrapMode wrapMode, out BrushRef brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePathGradientFromPath(LineCapHandle path, out BrushRef brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePathGradientI(IntPoint[] points, int count, WrapMode wrapMode, out BrushRef brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePen1(int argb, float width, GraphicsUnit alignment, out NullableHandle penHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreatePen2(BrushHandle brush, float width, GraphicsUnit alignment, out NullableHandle penHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegion(out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegionHrgn(HandleWrapper hrgn, out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegionPath(LineCapHandle path, out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegionRect(ref Bounds rect, out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegionRectI(ref IntRect rect, out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateRegionRgnData(byte[] regionData, int count, out RegionHandle regionHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateSolidFill(int argb, out NativeBrushHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateTexture2(ImageHandle image, WrapMode wrapMode, float x, float y, float width, float height, out NativeHandle2 texture);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateTexture2I(ImageHandle image, WrapMode wrapMode, int x, int y, int width, int height, out NativeHandle2 texture);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateTextureIA(ImageHandle image, ImageAttributesHandle attributes, float x, float y, float width, float height, out NativeHandle2 texture);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipCreateTextureIAI(ImageHandle image, ImageAttributesHandle attributes, int x, int y, int width, int height, out NativeHandle2 texture);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeleteBrush(BrushHandle cloneBrush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeleteCustomLineCap(CapHandle cap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeleteGraphics(GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeleteMatrix(MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeletePath(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeletePen(NullableHandle penHandle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDeleteRegion(RegionHandle region);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDisposeImage(ImageHandle image);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDisposeImageAttributes(ImageAttributesHandle attributes);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawArc(GraphicsHandle graphics, NullableHandle penHandle, float x, float y, float width, float height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawArcI(GraphicsHandle graphics, NullableHandle penHandle, int x, int y, int width, int height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawBezier(GraphicsHandle graphics, NullableHandle penHandle, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawBezierI(GraphicsHandle graphics, NullableHandle penHandle, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawBeziers(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawBeziersI(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawClosedCurve(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawClosedCurve2(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawClosedCurve2I(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawClosedCurveI(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurve(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurve2(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurve2I(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurve3(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count, int offset, int numberOfSegments, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurve3I(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count, int offset, int numberOfSegments, float tension);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawCurveI(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawEllipse(GraphicsHandle graphics, NullableHandle penHandle, float x, float y, float width, float height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawEllipseI(GraphicsHandle graphics, NullableHandle penHandle, int x, int y, int width, int height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImage(GraphicsHandle graphics, ImageHandle image, float x, float y);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImagePointRectI(GraphicsHandle graphics, ImageHandle image, int x, int y, int srcx, int srcy, int srcwidth, int srcheight, GraphicsUnit srcUnit);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImagePoints(GraphicsHandle graphics, ImageHandle image, FloatPoint[] destPoints, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImagePointsI(GraphicsHandle graphics, ImageHandle image, Point[] destPoints, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImagePointsRect(GraphicsHandle graphics, ImageHandle image, FloatPoint[] destPoints, int count, float srcx, float srcy, float srcwidth, float srcheight, GraphicsUnit srcUnit, ImageAttributesHandle attributes, IntPtr zero, IntPtr zero2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImagePointsRectI(GraphicsHandle graphics, ImageHandle image, Point[] destPoints, int count, int srcx, int srcy, int srcwidth, int srcheight, GraphicsUnit srcUnit, ImageAttributesHandle attributes, IntPtr zero, IntPtr zero2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImageRectRect(GraphicsHandle graphics, ImageHandle image, float x, float y, float width, float height, float srcx, float srcy, float srcwidth, float srcheight, GraphicsUnit srcUnit, ImageAttributesHandle attributes, IntPtr zero, IntPtr zero2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawImageRectRectI(GraphicsHandle graphics, ImageHandle image, int x, int y, int width, int height, int srcx, int srcy, int srcwidth, int srcheight, GraphicsUnit srcUnit, ImageAttributesHandle attributes, IntPtr zero, IntPtr zero2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawLine(GraphicsHandle graphics, NullableHandle penHandle, float x1, float y1, float x2, float y2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawLineI(GraphicsHandle graphics, NullableHandle penHandle, int x1, int y1, int x2, int y2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawLines(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawLinesI(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawPath(GraphicsHandle graphics, NullableHandle pen, LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawPie(GraphicsHandle graphics, NullableHandle penHandle, float x, float y, float width, float height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawPieI(GraphicsHandle graphics, NullableHandle penHandle, int x, int y, int width, int height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawPolygon(GraphicsHandle graphics, NullableHandle penHandle, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawPolygonI(GraphicsHandle graphics, NullableHandle penHandle, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawRectangle(GraphicsHandle graphics, NullableHandle penHandle, float x, float y, float width, float height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawRectangleI(GraphicsHandle graphics, NullableHandle penHandle, int x, int y, int width, int height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawRectangles(GraphicsHandle graphics, NullableHandle penHandle, Bounds[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipDrawRectanglesI(GraphicsHandle graphics, NullableHandle penHandle, IntRect[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillClosedCurve(GraphicsHandle graphics, BrushHandle brush, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillClosedCurve2(GraphicsHandle graphics, BrushHandle brush, FloatPoint[] points, int count, float tension, FillMode fillmode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillClosedCurve2I(GraphicsHandle graphics, BrushHandle brush, Point[] points, int count, float tension, FillMode fillmode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillClosedCurveI(GraphicsHandle graphics, BrushHandle brush, Point[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillPath(GraphicsHandle graphics, BrushHandle brush, LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillPie(GraphicsHandle graphics, BrushHandle brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillPieI(GraphicsHandle graphics, BrushHandle brush, int x, int y, int width, int height, float startAngle, float sweepAngle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillPolygon(GraphicsHandle graphics, BrushHandle brush, FloatPoint[] points, int count, FillMode fillMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillPolygonI(GraphicsHandle graphics, BrushHandle brush, Point[] points, int count, FillMode fillMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillRectangle(GraphicsHandle graphics, BrushHandle brush, float x, float y, float width, float height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillRectangleI(GraphicsHandle graphics, BrushHandle brush, int x, int y, int width, int height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillRectangles(GraphicsHandle graphics, BrushHandle brush, Bounds[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillRectanglesI(GraphicsHandle graphics, BrushHandle brush, IntRect[] rects, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFillRegion(GraphicsHandle graphics, BrushHandle brush, RegionHandle region);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFlattenPath(LineCapHandle path, MatrixHandle matrixHandle, float flatness);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipFlush(GraphicsHandle graphics, FlushIntention intention);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetBrushType(BrushHandle brush, out int type);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetDC(GraphicsHandle graphics, out PointerHandle hdc);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetHatchBackgroundColor(NativeRegionHandle brush, out int nativeColor);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetHatchForegroundColor(NativeRegionHandle brush, out int nativeColor);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetHatchStyle(NativeRegionHandle brush, out HatchStyle style);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetImageBounds(ImageHandle image, out Bounds rect, out GraphicsUnit units);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetImageDimension(ImageHandle image, out float width, out float height);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetImageGraphicsContext(ImageHandle image, out GraphicsHandle graphics);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetImagePixelFormat(ImageHandle image, out PixelFormat format);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetImageRawFormat(ImageHandle image, out Guid format);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineBlend(NativePenHandle brush, float[] blendFactors, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineBlendCount(NativePenHandle brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineColors(NativePenHandle brush, int[] argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineGammaCorrection(NativePenHandle brush, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLinePresetBlend(NativePenHandle brush, int[] argb, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLinePresetBlendCount(NativePenHandle brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineRect(NativePenHandle brush, out Bounds rect);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineRectI(NativePenHandle brush, out IntRect rect);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetLineWrapMode(NativePenHandle brush, out WrapMode mode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetMatrixElements(MatrixHandle matrix, float[] m);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathFillMode(LineCapHandle path, out FillMode result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientBlend(BrushRef brush, float[] blendFactors, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientBlendCount(BrushRef brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientCenterColor(BrushRef brush, out int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientCenterPoint(BrushRef brush, out FloatPoint point);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientCenterPointI(BrushRef brush, out IntPoint point);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientGammaCorrection(BrushRef brush, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientPath(BrushRef brush, out LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientPointCount(BrushRef brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientPresetBlend(BrushRef brush, int[] argb, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientPresetBlendCount(BrushRef brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientRect(BrushRef brush, out Bounds rect);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientRectI(BrushRef brush, out IntRect rect);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientSurroundColorCount(BrushRef brush, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientSurroundColorsWithCount(BrushRef brush, int[] argb, out int requiredCount);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathGradientWrapMode(BrushRef brush, out WrapMode mode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathLastPoint(LineCapHandle path, out FloatPoint lastPoint);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathPoints(LineCapHandle path, FloatPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathPointsI(LineCapHandle path, IntPoint[] points, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPathTypes(LineCapHandle path, byte[] types, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenColor(NullableHandle penHandle, out int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenCustomEndCap(NullableHandle penHandle, out CapHandle cap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenCustomStartCap(NullableHandle penHandle, out CapHandle cap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenDashArray(NullableHandle penHandle, float[] dashArray, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenDashCap197819(NullableHandle penHandle, out DashCap dashCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenDashCount(NullableHandle penHandle, out int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenDashOffset(NullableHandle penHandle, out float offset);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenDashStyle(NullableHandle penHandle, out DashStyle dashstyle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenEndCap(NullableHandle penHandle, out LineCap endCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenLineJoin(NullableHandle penHandle, out LineJoin lineJoin);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenMiterLimit(NullableHandle penHandle, out float miterLimit);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenMode(NullableHandle penHandle, out PenAlignment type);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenStartCap(NullableHandle penHandle, out LineCap startCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPenWidth(NullableHandle penHandle, out float width);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetPointCount(LineCapHandle path, out int result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionBounds(RegionHandle region, GraphicsHandle graphics, out Bounds bounds);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionBoundsI(RegionHandle region, GraphicsHandle graphics, out IntRect bounds);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionData(RegionHandle region, byte[] buffer, uint length, out uint sizeFilled);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionDataSize(RegionHandle region, out uint result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionHRgn(RegionHandle region, GraphicsHandle graphics, out HandleWrapper result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionScans(RegionHandle region, Bounds[] rects, ref int count, MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionScansCount(RegionHandle region, out uint result, MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRegionScansI(RegionHandle region, IntRect[] rects, ref int count, MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetRenderingOrigin(GraphicsHandle graphics, out int x, out int y);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetSmoothingMode(GraphicsHandle graphics, out SmoothingMode mode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetSolidFillColor(NativeBrushHandle brush, out int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetTextureImage(NativeHandle2 handle, out ImageHandle image);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipGetTextureWrapMode(NativeHandle2 handle, out WrapMode mode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsEmptyRegion(RegionHandle region, GraphicsHandle graphics, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsEqualRegion(RegionHandle region, RegionHandle region2, GraphicsHandle graphics, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsInfiniteRegion(RegionHandle region, GraphicsHandle graphics, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsOutlineVisiblePathPoint(LineCapHandle path, float x, float y, NullableHandle penHandle, GraphicsHandle graphics, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisiblePathPoint(LineCapHandle path, float x, float y, GraphicsHandle graphics, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisiblePathPointI(LineCapHandle path, int x, int y, GraphicsHandle graphics, out bool boolean);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisibleRegionPoint(RegionHandle regionHandle, float x, float y, GraphicsHandle graphicsHandle, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisibleRegionPointI(RegionHandle regionHandle, int x, int y, GraphicsHandle graphicsHandle, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisibleRegionRect(RegionHandle regionHandle, float x, float y, float width, float height, GraphicsHandle graphicsHandle, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipIsVisibleRegionRectI(RegionHandle regionHandle, int x, int y, int width, int height, GraphicsHandle graphicsHandle, out bool result);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipLoadImageFromStream(EvreRex.SearchBox.IStream stream, out ImageHandle image);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipReleaseDC(GraphicsHandle graphics, PointerHandle hdc);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipResetImageAttributes(ImageAttributesHandle attributes, ColorAdjustType type);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipResetPath(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipRestoreGraphics(GraphicsHandle graphics, uint gstate);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipReversePath(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSaveGraphics(GraphicsHandle graphics, out uint state);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetCustomLineCapStrokeCaps(CapHandle cap, LineCapStyle startCap, LineCapStyle endCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetEmpty(RegionHandle region);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetImageAttributesColorKeys(ImageAttributesHandle attributes, ColorAdjustType type, bool enableFlag, int colorLow, int colorHigh);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetImageAttributesGamma(ImageAttributesHandle attributes, ColorAdjustType type, bool enableFlag, float gamma);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetImageAttributesNoOp(ImageAttributesHandle attributes, ColorAdjustType type, bool enableFlag);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetImageAttributesToIdentity(ImageAttributesHandle attributes, ColorAdjustType type);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetInfinite(RegionHandle region);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineBlend(NativePenHandle brush, float[] blendFactors, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineColors(NativePenHandle brush, int argb, int argb2);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineGammaCorrection(NativePenHandle brush, bool useGammaCorrection);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineLinearBlend(NativePenHandle brush, float focus, float scale);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLinePresetBlend(NativePenHandle brush, int[] argb, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineSigmaBlend(NativePenHandle brush, float focus, float scale);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetLineWrapMode(NativePenHandle brush, WrapMode wrapMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetMatrixElements(MatrixHandle matrix, float m11, float m12, float m21, float m22, float dx, float dy);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathFillMode(LineCapHandle path, FillMode fillMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientBlend(BrushRef brush, float[] blendFactors, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientCenterColor(BrushRef brush, int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientCenterPoint(BrushRef brush, ref FloatPoint point);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientCenterPointI(BrushRef brush, ref IntPoint point);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientGammaCorrection(BrushRef brush, bool gamma);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientLinearBlend(BrushRef brush, float focus, float scale);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientPath(BrushRef brush, LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientPresetBlend(BrushRef brush, int[] argb, float[] blendPositions, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientSigmaBlend(BrushRef brush, float focus, float scale);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientSurroundColorsWithCount(BrushRef brush, int[] argb, ref int availableCount);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathGradientWrapMode(BrushRef brush, WrapMode wrapMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPathMarker(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenBrushFill(NullableHandle penHandle, BrushHandle brush);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenColor(NullableHandle penHandle, int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenCustomEndCap(NullableHandle penHandle, CapHandle nat);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenCustomStartCap(NullableHandle penHandle, CapHandle nat);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenDashArray(NullableHandle penHandle, float[] dashArray, int count);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenDashOffset(NullableHandle penHandle, float dashOffset);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenDashStyle(NullableHandle penHandle, DashStyle dashstyle);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenEndCap(NullableHandle penHandle, LineCap endCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenLineCap197819(NullableHandle penHandle, LineCap startCap, LineCap endCap, DashCap dashCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenLineJoin(NullableHandle penHandle, LineJoin lineJoin);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenMiterLimit(NullableHandle penHandle, float miterLimit);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenMode(NullableHandle penHandle, PenAlignment type);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenStartCap(NullableHandle penHandle, LineCap startCap);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetPenWidth(NullableHandle penHandle, float width);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetRenderingOrigin(GraphicsHandle graphics, int x, int y);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetSmoothingMode(GraphicsHandle graphics, SmoothingMode smoothingMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetSolidFillColor(NativeBrushHandle brush, int argb);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipSetTextureWrapMode(NativeHandle2 handle, WrapMode wrapMode);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipStartPathFigure(LineCapHandle path);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipTransformPath(LineCapHandle path, MatrixHandle matrix);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipTranslateRegion(RegionHandle region, float dx, float dy);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipTranslateRegionI(RegionHandle region, int dx, int dy);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipWarpPath(LineCapHandle path, MatrixHandle matrixHandle, FloatPoint[] destPoints, int count, float x, float y, float width, float height, WarpMode warpMode, float flatness);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipWidenPath(LineCapHandle path, NullableHandle penHandle, MatrixHandle matrixHandle, float flatness);

	[DllImport("gdiplus")]
	internal static extern GdiplusStatus GdipWindingModeOutline(LineCapHandle path, MatrixHandle matrixHandle, float flatness);
}
