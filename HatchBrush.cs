/*
 * Creates a GDI+ hatch brush from a style and two colors and can read them back. The handle is
 * stored in the Brush2 base, which handles disposal and status tracking.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal sealed class HatchBrush : Brush2 {
	public HatchBrush(HatchStyle styleRef,Color foreColor,Color backColor) {
		NativeRegionHandle brush;

		brush=new NativeRegionHandle();

		// Colors are passed as packed ARGB integers, and the creation status is stored directly.
		lastStatus=GdiPlus.GdipCreateHatchBrush(
			styleRef,
			foreColor.ToArgb(),
			backColor.ToArgb(),
			out brush);

		SetNativeBrush((BrushHandle)brush);
	}

	private GdiplusStatus GetBackgroundColor(out Color backColor) {
		int nativeColor;
		GdiplusStatus result;

		result=UpdateStatus(GdiPlus.GdipGetHatchBackgroundColor((NativeRegionHandle)nativeBrush,out nativeColor));

		// The color is built even when the call fails, from whatever the native call left in
		// nativeColor.
		backColor = Color.FromArgb(nativeColor);
		
		return result;
	}

	private GdiplusStatus GetForegroundColor(out Color foreColor) {
		int nativeColor;
		GdiplusStatus result;

		result=UpdateStatus(GdiPlus.GdipGetHatchForegroundColor((NativeRegionHandle)nativeBrush,out nativeColor));

		foreColor = Color.FromArgb(nativeColor);

		return result;
	}

	private HatchStyle GetHatchStyle() {
		HatchStyle style;

		// On failure the style is whatever the out parameter holds, and the failure is kept for
		// TakeStatus.
		UpdateStatus(GdiPlus.GdipGetHatchStyle((NativeRegionHandle)nativeBrush,out style));

		return style;
	}
}
