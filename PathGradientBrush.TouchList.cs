/*
 * Builds a GDI+ path gradient brush from a GraphicsPath or a point array and exposes its blend,
 * center, surround color, bounds and wrap settings. Each constructor stores the native creation
 * status in nx and hands the handle, cast to NativeHandle, to od; each accessor casts ny to
 * NativeBrush for its native call and passes the status to oe. Colors cross the native boundary as
 * ARGB integers, converted with ToArgb and Color.FromArgb.
 */
using System.Drawing;

/// <summary>
/// Summary description for PathGradientBrush.
/// </summary>
internal sealed class PathGradientBrush : BrushBase
{
	/// <summary>
	/// public PathGradientBrush.
	/// </summary>
	public PathGradientBrush()
	{
	}

	/// <summary>
	/// public PathGradientBrush.
	/// </summary>
	public PathGradientBrush(GraphicsPath path)
	{
		NativeBrush nativeBrush = new NativeBrush();
		// The brush is built from the path's native handle as it is now, and a null path throws
		// NullReferenceException.
		nx = GdiPlusNativeMethods.GdipCreatePathGradientFromPath(path.nativePath, out nativeBrush);
		od((NativeHandle) nativeBrush);
	}

	/// <summary>
	/// public PathGradientBrush.
	/// </summary>
	public PathGradientBrush(IntPoint[] points, WrapMode wrapMode)
	{
		NativeBrush brush = new NativeBrush();
		// The whole array length is the point count.
		nx = GdiPlusNativeMethods.GdipCreatePathGradientI(points, points.Length, wrapMode, out brush);
		od((NativeHandle) brush);
	}

	/// <summary>
	/// public PathGradientBrush.
	/// </summary>
	public PathGradientBrush(Offset[] points, WrapMode wrapMode)
	{
		NativeBrush brush = new NativeBrush();
		nx = GdiPlusNativeMethods.GdipCreatePathGradient(points, points.Length, wrapMode, out brush);
		od((NativeHandle) brush);
	}

	/// <summary>
	/// public GetBlend
	/// </summary>
	public GpStatus GetBlend(float[] factors, float[] positions)
	{
		// factors.Length is sent as the count for both arrays, so positions needs at least as many
		// entries.
		return oe(GdiPlusNativeMethods.GdipGetPathGradientBlend((NativeBrush) ny, factors, positions, factors.Length));
	}

	/// <summary>
	/// public GetBlendCount.
	/// </summary>
	public int GetBlendCount()
	{
		int count = 0;
		// The count is returned directly, and only the status handed to oe shows a failure.
		oe(GdiPlusNativeMethods.GdipGetPathGradientBlendCount((NativeBrush) ny, out count));
		return count;
	}
	
	/// <summary>
	/// public GetCenterColor.
	/// </summary>
	public GpStatus GetCenterColor(out Color color)
	{
		int colorargb;
		// The color is built from the returned ARGB value, and the method returns nx rather than
		// oe's result.
		oe(GdiPlusNativeMethods.GdipGetPathGradientCenterColor((NativeBrush) ny, out colorargb));
		color = Color.FromArgb(colorargb);
		return nx;
	}

	/// <summary>
	/// public GetCenterPoint.
	/// </summary>
	public GpStatus GetCenterPointI(out IntPoint point)
	{
		return oe(GdiPlusNativeMethods.GdipGetPathGradientCenterPointI((NativeBrush) ny, out point));
	}

	/// <summary>
	/// public GetCenterPoint.
	/// </summary>
	public GpStatus GetCenterPoint(out Offset point)
	{
		return oe(GdiPlusNativeMethods.GdipGetPathGradientCenterPoint((NativeBrush) ny, out point));
	}

	/// <summary>
	/// public GetGammaCorrection.
	/// </summary>
	public bool GetGammaCorrection()
	{
		bool useGammaCorrection;
		oe(GdiPlusNativeMethods.GdipGetPathGradientGammaCorrection((NativeBrush) ny, out useGammaCorrection));
		return useGammaCorrection;
	}

	/// <summary>
	/// public GetGraphicsPath.
	/// </summary>
	public GpStatus GetPath(out GraphicsPath path)
	{
		path = new GraphicsPath();
		// The native call's out handle overwrites the handle field of the new GraphicsPath.
		return oe(GdiPlusNativeMethods.GdipGetPathGradientPath((NativeBrush) ny, out path.nativePath));
	}

	/// <summary>
	/// public GetInterpotationColors.
	/// </summary>
	public int GetPresetBlendCount()
	{
		int count = 0;
		oe(GdiPlusNativeMethods.GdipGetPathGradientPresetBlendCount((NativeBrush) ny, out count));
		return count;
	}

	/// <summary>
	/// public GetInterpotationColors.
	/// </summary>
	public GpStatus GetPresetBlend(Color[] presetColors, float[] positions)
	{
		int[] nativeArray = new int[presetColors.Length];
		// presetColors.Length sets the count, and the conversion loop below runs whatever status
		// comes back.
		GpStatus status = oe(GdiPlusNativeMethods.GdipGetPathGradientPresetBlend((NativeBrush) ny, nativeArray, positions, nativeArray.Length));

		for (int loop=0; loop<presetColors.Length; loop++)
		{
			presetColors[loop] = Color.FromArgb(nativeArray[loop]);
		}

		return status;
	}

	/// <summary>
	/// public GetPointCount.
	/// </summary>
	public int GetPointCount()
	{
		int count;
		// This count sets the limit that SetSurroundColors checks.
		oe(GdiPlusNativeMethods.GdipGetPathGradientPointCount((NativeBrush) ny, out count));
		return count;
	}

	/// <summary>
	/// public GetRect.
	/// </summary>
	public GpStatus GetRectangleI(out IntRectangle boundingRect)
	{
		boundingRect = new IntRectangle();
		return oe(GdiPlusNativeMethods.GdipGetPathGradientRectI((NativeBrush) ny, out boundingRect));
	}

	/// <summary>
	/// public GetRect.
	/// </summary>
	public GpStatus GetRectangle(out FloatRectangle boundingRect)
	{
		boundingRect = new FloatRectangle();
		return oe(GdiPlusNativeMethods.GdipGetPathGradientRect((NativeBrush) ny, out boundingRect));
	}

	/// <summary>
	/// public GetSurroundColors.
	/// </summary>
	public int GetSurroundColorCount()
	{
		int count;
		// Reports how many surround colors the brush holds; GetSurroundColors runs the same query
		// first.
		oe(GdiPlusNativeMethods.GdipGetPathGradientSurroundColorCount((NativeBrush) ny, out count));
		return count;
	}

	/// <summary>
	/// public GetSurroundColors.
	/// </summary>
	public GpStatus GetSurroundColors(Color[] colors, ref int count)
	{
		int iCount;
		oe(GdiPlusNativeMethods.GdipGetPathGradientSurroundColorCount((NativeBrush) ny, out iCount));

		if (nx == GpStatus.Ok)
		{
			// count must be at least the brush's surround color count, and that count must be
			// above zero: with 3 colors, a count of 2, or a brush with no colors, gives
			// InsufficientBuffer through oe, while a count of 5 fills three entries and sets count
			// to 3.
			if (count >= iCount && iCount > 0)
			{
				// colors must hold at least iCount entries, because only count is compared here,
				// not colors.Length.
				int[] nativeArray = new int[iCount];
				oe(GdiPlusNativeMethods.GdipGetPathGradientSurroundColorsWithCount((NativeBrush) ny, nativeArray, out iCount));

				if (nx == GpStatus.Ok)
				{
					for (int loop=0; loop<iCount; loop++)
					{
						colors[loop] = Color.FromArgb(nativeArray[loop]);
					}

					count = iCount;
				}
			}
			else
			{
				return oe(GpStatus.InsufficientBuffer);
			}
		}

		return nx;
	}      

	/// <summary>
	/// public GetWrapMode.
	/// </summary>
	public WrapMode GetWrapMode()
	{
		WrapMode mode;
		oe(GdiPlusNativeMethods.GdipGetPathGradientWrapMode((NativeBrush) ny, out mode));
		return mode;
	}

	/// <summary>
	/// public SetBlend.
	/// </summary>
	public GpStatus SetBlend(float[] factors, float[] positions)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientBlend((NativeBrush) ny, factors, positions, factors.Length));
	}

	/// <summary>
	/// public SetSigmaBellShape.
	/// </summary>
	public GpStatus SetSigmaBlend(float focus, float scale)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientSigmaBlend((NativeBrush) ny, focus, scale));
	}

	/// <summary>
	/// public SetLinearShape.
	/// </summary>
	public GpStatus SetLinearBlend(float focus, float scale)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientLinearBlend((NativeBrush) ny, focus, scale));
	}

	/// <summary>
	/// public SetCenterColor.
	/// </summary>
	public GpStatus SetCenterColor(Color color)
	{
		oe(GdiPlusNativeMethods.GdipSetPathGradientCenterColor((NativeBrush) ny, color.ToArgb()));
		// As in GetCenterColor, nx is returned rather than oe's result.
		return nx;
	}

	/// <summary>
	/// public SetCenterPoint.
	/// </summary>
	public GpStatus SetCenterPointI(IntPoint point)
	{
		// point is a by-value parameter, so passing it by ref cannot change the caller's value.
		return oe(GdiPlusNativeMethods.GdipSetPathGradientCenterPointI((NativeBrush) ny, ref point));
	}

	/// <summary>
	/// public SetCenterPoint.
	/// </summary>
	public GpStatus SetCenterPoint(Offset point)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientCenterPoint((NativeBrush) ny, ref point));
	}

	/// <summary>
	/// public SetGammaCorrection.
	/// </summary>
	public GpStatus SetGammaCorrection(bool useGammaCorrection)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientGammaCorrection((NativeBrush) ny, useGammaCorrection));
	}

	/// <summary>
	/// public SetGraphicsPath.
	/// </summary>
	public GpStatus SetPath(GraphicsPath path)
	{
		if (path == null) 
		{
			// A null path returns InvalidParameter through oe without a native call.
			return oe(GpStatus.InvalidParameter);
		}

		return oe(GdiPlusNativeMethods.GdipSetPathGradientPath((NativeBrush) ny, path.nativePath));
	}

	/// <summary>
	/// public SetInterpotationColors.
	/// </summary>
	public GpStatus SetPresetBlend(Color[] presetColors, float[] positions)
	{
		int[] nativeArray = new int[presetColors.Length];
		// The colors become ARGB integers first; positions is sent unchanged, with
		// nativeArray.Length as the count.
		for (int loop=0; loop<nativeArray.Length; loop++)
		{
			nativeArray[loop] = presetColors[loop].ToArgb();
		}

		return oe(GdiPlusNativeMethods.GdipSetPathGradientPresetBlend((NativeBrush) ny, nativeArray, positions, nativeArray.Length));
	}

	/// <summary>
	/// public SetSurroundColors.
	/// </summary>
	public GpStatus SetSurroundColors(Color[] colors, ref int count)
	{
		int curCount = GetPointCount();
		// count may not exceed the brush's point count, and a brush with no points is rejected:
		// with 4 points, a count of 5 returns InvalidParameter, while a count of 2 sends the first
		// two colors.
		if (count > curCount || curCount <= 0)
		{
			return oe(GpStatus.InvalidParameter);
		}

		curCount = count;
		// A negative count passes the check above and makes this allocation throw
		// OverflowException.
		int[] nativeArray = new int[curCount];

		for (int loop=0; loop<curCount; loop++)
		{
			nativeArray[loop] = colors[loop].ToArgb();
		}

		// curCount is passed by reference, and its value after the call is copied to count only
		// when nx is Ok.
		oe(GdiPlusNativeMethods.GdipSetPathGradientSurroundColorsWithCount((NativeBrush) ny, nativeArray, ref curCount));
		if (nx == GpStatus.Ok)
		{
			count = curCount;
		}

		return nx;
	}

	/// <summary>
	/// public SetWrapMode.
	/// </summary>
	public GpStatus SetWrapMode(WrapMode wrapMode)
	{
		return oe(GdiPlusNativeMethods.GdipSetPathGradientWrapMode((NativeBrush) ny, wrapMode));
	}
}
