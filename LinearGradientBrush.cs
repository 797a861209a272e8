/*
 * Wraps a GDI+ linear gradient brush on top of the Brush2 base. Each constructor calls one GDI+
 * creation function, always with WrapMode.Tile. The function builds the brush from two points, or
 * from a rectangle with either a LinearGradientMode or an angle, in integer (I-suffixed) or float
 * form. The constructor stores that function's status in lastStatus and hands the new handle to
 * SetNativeBrush. Every later accessor passes the stored nativeBrush to the matching GdipGetLine…
 * or GdipSetLine… function and routes the status through UpdateStatus, so they need a brush built
 * by one of the non-default constructors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#region Gradient Brush
internal sealed class LinearGradientBrush : Brush2 {
	public LinearGradientBrush() {
	}
	private LinearGradientBrush(IntPoint point1, IntPoint point2, Color color1, Color color2) {
		NativePenHandle brush;
		// The creation call returns the handle as NativePenHandle, which is cast to BrushHandle
		// for the base class.
		lastStatus = GdiPlus.GdipCreateLineBrushI(ref point1, ref point2, color1.ToArgb(), color2.ToArgb(), WrapMode.Tile, out brush);
		SetNativeBrush((BrushHandle)brush);
	}
	public LinearGradientBrush(FloatPoint point1, FloatPoint point2, Color color1, Color color2) {
		NativePenHandle brush;
		lastStatus = GdiPlus.GdipCreateLineBrush(ref point1, ref point2, color1.ToArgb(), color2.ToArgb(), WrapMode.Tile, out brush);
		SetNativeBrush((BrushHandle)brush);
	}
	private LinearGradientBrush(IntRect rect, Color color1, Color color2, LinearGradientMode mode) {
		NativePenHandle nativeBrush;
		lastStatus = GdiPlus.GdipCreateLineBrushFromRectI(ref rect, color1.ToArgb(), color2.ToArgb(), mode, WrapMode.Tile, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}
	/// <summary>
	/// The Bounds form uses the float GDI+ rectangle call, while the IntRect form uses the integer
	/// one.
	/// </summary>
	public LinearGradientBrush(Bounds rect, Color color1, Color color2, LinearGradientMode mode) {
		NativePenHandle nativeBrush;
		lastStatus = GdiPlus.GdipCreateLineBrushFromRect(ref rect, color1.ToArgb(), color2.ToArgb(), mode, WrapMode.Tile, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}
	/// <summary>
	/// The angle is in degrees, and isAngleScaleable is passed to GDI+ as its flag for whether the
	/// angle scales with the brush transform.
	/// </summary>
	private LinearGradientBrush(IntRect rect, Color color1, Color color2, float angle, bool isAngleScaleable) {
		NativePenHandle nativeBrush = new NativePenHandle();
		lastStatus = GdiPlus.GdipCreateLineBrushFromRectWithAngleI(ref rect, color1.ToArgb(), color2.ToArgb(), angle, isAngleScaleable, WrapMode.Tile, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}
	private LinearGradientBrush(Bounds rect, Color color1, Color color2, float angle, bool isAngleScaleable) {
		NativePenHandle nativeBrush;
		lastStatus = GdiPlus.GdipCreateLineBrushFromRectWithAngle(ref rect, color1.ToArgb(), color2.ToArgb(), angle, isAngleScaleable, WrapMode.Tile, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}
	/// <summary>
	/// blendFactors.Length is the count given to GDI+, so blendPositions must be at least that
	/// long; GetBlendCount gives the size to allocate.
	/// </summary>
	private GdiplusStatus GetBlend(float[] blendFactors, float[] blendPositions) {
		return UpdateStatus(GdiPlus.GdipGetLineBlend((NativePenHandle)this.nativeBrush, blendFactors, blendPositions, blendFactors.Length));
	}
	/// <summary>
	/// The status goes to UpdateStatus and is not returned, so callers that need it must check it
	/// separately.
	/// </summary>
	private int GetBlendCount() {
		int count = 0;
		UpdateStatus(GdiPlus.GdipGetLineBlendCount((NativePenHandle)this.nativeBrush, out count));
		return count;
	}
	private bool GetGammaCorrection() {
		bool result;
		UpdateStatus(GdiPlus.GdipGetLineGammaCorrection((NativePenHandle)this.nativeBrush, out result));
		return result;
	}
	private int GetInterpolationColorCount() {
		int count = 0;
		UpdateStatus(GdiPlus.GdipGetLinePresetBlendCount((NativePenHandle)this.nativeBrush, out count));
		return count;
	}
	/// <summary>
	/// Reads into an Int32 ARGB buffer of presetColors.Length entries, and blendPositions must be
	/// at least as long. presetColors is overwritten only when the status is Ok; on failure it
	/// keeps its old contents. GetInterpolationColorCount gives the size to allocate.
	/// </summary>
	private GdiplusStatus GetInterpolationColors(Color[] presetColors, float[] blendPositions) {
		Int32 length = presetColors.Length;
		Int32[] argb = new Int32[length];

		GdiplusStatus status = UpdateStatus(GdiPlus.GdipGetLinePresetBlend((NativePenHandle)this.nativeBrush,
						argb, blendPositions, argb.Length));

		if (status == GdiplusStatus.Ok) {
			for (int i = 0; i < length; i++)
				presetColors[i] = Color.FromArgb(argb[i]);
		}
		return status;
	}
	/// <summary>
	/// colors must have room for two entries, the start and end colours, and they are written only
	/// when the status is Ok.
	/// </summary>
	private GdiplusStatus GetLinearColors(Color[] colors) {
		Int32[] argb = new Int32[2];

		GdiplusStatus status = UpdateStatus(GdiPlus.GdipGetLineColors((NativePenHandle)this.nativeBrush, argb));
		if (status == GdiplusStatus.Ok) {
			colors[0] = Color.FromArgb(argb[0]);
			colors[1] = Color.FromArgb(argb[1]);
		}
		return status;
	}
	private GdiplusStatus GetRectangle(out IntRect rect) {
		return UpdateStatus(GdiPlus.GdipGetLineRectI((NativePenHandle)this.nativeBrush, out rect));
	}
	private GdiplusStatus GetRectangle(out Bounds rect) {
		return UpdateStatus(GdiPlus.GdipGetLineRect((NativePenHandle)this.nativeBrush, out rect));
	}
	private WrapMode GetWrapMode() {
		WrapMode mode;
		UpdateStatus(GdiPlus.GdipGetLineWrapMode((NativePenHandle)this.nativeBrush, out mode));
		return mode;
	}
	/// <summary>
	/// As with GetBlend, the count sent is blendFactors.Length and blendPositions has to match it.
	/// </summary>
	private GdiplusStatus SetBlend(float[] blendFactors, float[] blendPositions) {
		return UpdateStatus(GdiPlus.GdipSetLineBlend((NativePenHandle)this.nativeBrush, blendFactors, blendPositions, blendFactors.Length));
	}
	/// <summary>
	/// GDI+ sigma blend: focus (0 to 1) places the peak along the gradient, and scale (0 to 1) sets
	/// how far toward the end colour the peak reaches.
	/// </summary>
	private GdiplusStatus SetBlendBellShape(float focus, float scale) {
		return UpdateStatus(GdiPlus.GdipSetLineSigmaBlend((NativePenHandle)this.nativeBrush, focus, scale));
	}
	/// <summary>
	/// Takes the same focus and scale as the bell shape but uses a linear, triangular falloff.
	/// </summary>
	private GdiplusStatus SetBlendTriangularShape(float focus, float scale) {
		return UpdateStatus(GdiPlus.GdipSetLineLinearBlend((NativePenHandle)this.nativeBrush, focus, scale));
	}
	private GdiplusStatus SetGammaCorrection(bool useGammaCorrection) {
		return UpdateStatus(GdiPlus.GdipSetLineGammaCorrection((NativePenHandle)this.nativeBrush, useGammaCorrection));
	}
	/// <summary>
	/// Each colour is packed to ARGB in order; blendPositions is passed alongside and must hold at
	/// least presetColors.Length entries.
	/// </summary>
	private GdiplusStatus SetInterpolationColors(Color[] presetColors, float[] blendPositions) {
		Int32 length = presetColors.Length;
		Int32[] argb = new Int32[length];

		for (int i = 0; i < length; i++)
			argb[i] = presetColors[i].ToArgb();

		return UpdateStatus(GdiPlus.GdipSetLinePresetBlend((NativePenHandle)this.nativeBrush,
						argb, blendPositions, argb.Length));
	}
	private GdiplusStatus SetLinearColors(Color color1, Color color2) {
		return UpdateStatus(GdiPlus.GdipSetLineColors((NativePenHandle)this.nativeBrush, color1.ToArgb(), color2.ToArgb()));
	}
	private GdiplusStatus SetWrapMode(WrapMode wrapMode) {
		return UpdateStatus(GdiPlus.GdipSetLineWrapMode((NativePenHandle)this.nativeBrush, wrapMode));
	}
}
#endregion
