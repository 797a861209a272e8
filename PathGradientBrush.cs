/*
 * Wraps a GDI+ path gradient brush, which blends from a centre colour out to colours on a
 * boundary. Constructors build the native brush from a VectorPath's handle or from an integer or
 * float point array with a wrap mode. Each stores the status in lastStatus and passes the handle
 * to SetNativeBrush. The public accessors send the stored nativeBrush to the matching
 * GdipGetPathGradient… or GdipSetPathGradient… function and pass its status through UpdateStatus.
 * Several of them read lastStatus right after UpdateStatus, so they rely on it holding that call's
 * status.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#region GraphicsPathGradientBrush
internal sealed class PathGradientBrush : Brush2
{
	/// <summary>
	/// Creates no native brush, so the accessors have no handle to work on.
	/// </summary>
	public PathGradientBrush()
	{
	}

	public PathGradientBrush(VectorPath path)
	{
		BrushRef nativeBrush;
		lastStatus = GdiPlus.GdipCreatePathGradientFromPath(path.Handle, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}

	public PathGradientBrush(IntPoint[] points, WrapMode wrapMode)
	{
		BrushRef nativeBrush;
		// points.Length is the vertex count given to GDI+.
		lastStatus = GdiPlus.GdipCreatePathGradientI(points, points.Length, wrapMode, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}

	public PathGradientBrush(FloatPoint[] points, WrapMode wrapMode)
	{
		BrushRef nativeBrush;
		lastStatus = GdiPlus.GdipCreatePathGradient(points, points.Length, wrapMode, out nativeBrush);
		SetNativeBrush((BrushHandle)nativeBrush);
	}

	/// <summary>
	/// blendFactors.Length is the count given to GDI+, so blendPositions must be at least as long;
	/// GetBlendCount gives the size.
	/// </summary>
	public GdiplusStatus GetBlend(float[] blendFactors, float[] blendPositions)
	{
		return UpdateStatus(GdiPlus.GdipGetPathGradientBlend((BrushRef)this.nativeBrush, blendFactors, blendPositions, blendFactors.Length));
	}

	public int GetBlendCount()
	{
		int count = 0;
		UpdateStatus(GdiPlus.GdipGetPathGradientBlendCount((BrushRef)this.nativeBrush, out count));
		return count;
	}

	/// <summary>
	/// color is built from argb even when the call fails, so check the returned status before using
	/// it.
	/// </summary>
	public GdiplusStatus GetCenterColor(out Color color)
	{
		int argb;
		UpdateStatus(GdiPlus.GdipGetPathGradientCenterColor((BrushRef)this.nativeBrush, out argb));
		color = Color.FromArgb(argb);
		return this.lastStatus;
	}

	public GdiplusStatus GetCenterPointI(out IntPoint point)
	{
		return UpdateStatus(GdiPlus.GdipGetPathGradientCenterPointI((BrushRef)this.nativeBrush, out point));
	}

	public GdiplusStatus GetCenterPoint(out FloatPoint point)
	{
		return UpdateStatus(GdiPlus.GdipGetPathGradientCenterPoint((BrushRef)this.nativeBrush, out point));
	}

	public bool GetGammaCorrection()
	{
		bool result;
		UpdateStatus(GdiPlus.GdipGetPathGradientGammaCorrection((BrushRef)this.nativeBrush,
													out result));
		return result;
	}

	/// <summary>
	/// Creates a fresh VectorPath, and GDI+ writes the returned path handle straight into its
	/// Handle field.
	/// </summary>
	public GdiplusStatus GetPath(out VectorPath graphicsPath)
	{
		graphicsPath = new VectorPath();
		return UpdateStatus(GdiPlus.GdipGetPathGradientPath((BrushRef)this.nativeBrush, out graphicsPath.Handle));
	}

	public int GetPresetBlendCount()
	{
		int count = 0;
		UpdateStatus(GdiPlus.GdipGetPathGradientPresetBlendCount((BrushRef)this.nativeBrush, out count));
		return count;
	}

	/// <summary>
	/// Every slot of blendColors is rebuilt from the ARGB buffer whatever the status; the buffer
	/// starts as zeros, so a failed call leaves zero-ARGB colours. blendPositions must be at least
	/// as long as blendColors.
	/// </summary>
	public GdiplusStatus GetPresetBlend(Color[] blendColors, float[] blendPositions)
	{
		Int32[] argb = new Int32[blendColors.Length];
		GdiplusStatus status = UpdateStatus(GdiPlus.GdipGetPathGradientPresetBlend((BrushRef)this.nativeBrush,
							argb, blendPositions, argb.Length));

		for (int i = 0; i < blendColors.Length; i++)
			blendColors[i] = Color.FromArgb(argb[i]);

		return status;
	}

	public int GetPointCount()
	{
		int count;
		UpdateStatus(GdiPlus.GdipGetPathGradientPointCount((BrushRef)this.nativeBrush, out count));
		return count;
	}

	public GdiplusStatus GetRectI(out IntRect rect)
	{
		rect = new IntRect();
		return UpdateStatus(GdiPlus.GdipGetPathGradientRectI((BrushRef)this.nativeBrush, out rect));
	}

	public GdiplusStatus GetRect(out Bounds rect)
	{
		rect = new Bounds();
		return UpdateStatus(GdiPlus.GdipGetPathGradientRect((BrushRef)this.nativeBrush, out rect));
	}

	public int GetSurroundColorCount()
	{
		int count;
		UpdateStatus(GdiPlus.GdipGetPathGradientSurroundColorCount((BrushRef)this.nativeBrush, out count));
		return count;
	}

	/// <summary>
	/// Reads in two steps. First it queries the required count; if the caller's count is smaller,
	/// or the brush reports none, it returns InsufficientBuffer without touching colors. Example:
	/// with four surround colours, count 3 gives InsufficientBuffer, while count 5 copies four
	/// colours and sets count to 4.
	/// </summary>
	public GdiplusStatus GetSurroundColors(Color[] colors, ref int count)
	{
		Int32 requiredCount;
		UpdateStatus(GdiPlus.GdipGetPathGradientSurroundColorCount((BrushRef)this.nativeBrush, out requiredCount));

		if (this.lastStatus == GdiplusStatus.Ok)
		{
			if (count < requiredCount || requiredCount <= 0)
				return UpdateStatus(GdiplusStatus.InsufficientBuffer);

			Int32[] argb = new Int32[requiredCount];

			UpdateStatus(GdiPlus.GdipGetPathGradientSurroundColorsWithCount((BrushRef)this.nativeBrush, argb, out requiredCount));
			if (this.lastStatus == GdiplusStatus.Ok)
			{
				for (int i = 0; i < requiredCount; i++)
					colors[i] = Color.FromArgb(argb[i]);

				count = requiredCount;
			}
		}
		return this.lastStatus;
	}

	public WrapMode GetWrapMode()
	{
		WrapMode mode;
		UpdateStatus(GdiPlus.GdipGetPathGradientWrapMode((BrushRef)this.nativeBrush, out mode));
		return mode;
	}

	/// <summary>
	/// As with GetBlend, blendFactors.Length sets the count and blendPositions must match it.
	/// </summary>
	public GdiplusStatus SetBlend(float[] blendFactors, float[] blendPositions)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientBlend((BrushRef)this.nativeBrush, blendFactors, blendPositions, blendFactors.Length));
	}

	/// <summary>
	/// Takes the same focus and scale as the linear brush's bell shape, applied from the boundary
	/// toward the centre.
	/// </summary>
	public GdiplusStatus SetSigmaBlend(float focus, float scale)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientSigmaBlend((BrushRef)this.nativeBrush, focus, scale));
	}

	public GdiplusStatus SetLinearBlend(float focus, float scale)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientLinearBlend((BrushRef)this.nativeBrush, focus, scale));
	}

	public GdiplusStatus SetCenterColor(Color color)
	{
		UpdateStatus(GdiPlus.GdipSetPathGradientCenterColor((BrushRef)this.nativeBrush,
											color.ToArgb()));
		return this.lastStatus;
	}

	public GdiplusStatus SetCenterPointI(IntPoint point)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientCenterPointI((BrushRef)this.nativeBrush,
														ref point));
	}

	public GdiplusStatus SetCenterPoint(FloatPoint point)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientCenterPoint((BrushRef)this.nativeBrush,
														ref point));
	}

	public GdiplusStatus SetGammaCorrection(bool gamma)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientGammaCorrection((BrushRef)this.nativeBrush, gamma));
	}

	/// <summary>
	/// A null path is rejected with InvalidParameter before any native call.
	/// </summary>
	public GdiplusStatus SetPath(VectorPath path)
	{
		if (path == null)
			return UpdateStatus(GdiplusStatus.InvalidParameter);
		return UpdateStatus(GdiPlus.GdipSetPathGradientPath((BrushRef)this.nativeBrush,
														path.Handle));
	}

	/// <summary>
	/// Packs each colour to ARGB in order; blendPositions must hold at least as many entries.
	/// </summary>
	public GdiplusStatus SetPresetBlend(Color[] blendColors, float[] blendPositions)
	{
		Int32[] argb = new Int32[blendColors.Length];
		for (int i = 0; i < argb.Length; i++)
			argb[i] = blendColors[i].ToArgb();

		return UpdateStatus(GdiPlus.GdipSetPathGradientPresetBlend((BrushRef)this.nativeBrush, argb, blendPositions, argb.Length));
	}

	/// <summary>
	/// count may not exceed the brush's point count, and a brush with no points is rejected; both
	/// cases return InvalidParameter. Only the first count colours are sent: with 6 points and
	/// count 2, just colors[0] and colors[1] reach GDI+. When the status is Ok, count is updated to
	/// the number GDI+ reports back through the ref argument.
	/// </summary>
	public GdiplusStatus SetSurroundColors(Color[] colors, ref int count)
	{
		int availableCount = GetPointCount();

		if (count > availableCount || availableCount <= 0)
			return UpdateStatus(GdiplusStatus.InvalidParameter);

		availableCount = count;

		Int32[] argb = new Int32[availableCount];
		for (int i = 0; i < availableCount; i++)
			argb[i] = colors[i].ToArgb();

		UpdateStatus(GdiPlus.GdipSetPathGradientSurroundColorsWithCount((BrushRef)this.nativeBrush, argb, ref availableCount));

		if (this.lastStatus == GdiplusStatus.Ok)
			count = availableCount;

		return this.lastStatus;
	}

	public GdiplusStatus SetWrapMode(WrapMode wrapMode)
	{
		return UpdateStatus(GdiPlus.GdipSetPathGradientWrapMode((BrushRef)this.nativeBrush, wrapMode));
	}
}
#endregion
