using System;
using System.Drawing;

/// <summary>
/// Wraps native GDI+ image attributes. Every flag-based setter applies to the colour-adjust
/// category given by CustomColorMap.
/// </summary>
internal sealed class NativeImageAttributes
{
    private GdiplusStatus lastStatus;

    internal NativeHandle attributesHandle;

    private NativeImageAttributes()
    {
        attributesHandle = default(NativeHandle);
        lastStatus = GdiplusNative.GdipCreateImageAttributes(out attributesHandle);
    }

    /// <summary>
    /// Adopts an existing handle, as used by Clone, together with the status of the call that
    /// produced it.
    /// </summary>
    internal NativeImageAttributes(NativeHandle clone, GdiplusStatus status)
    {
        SetHandle(clone);
        lastStatus = status;
    }

    /// <summary>
    /// The false flag turns colour keying off for the category, so the key values of 0 are ignored.
    /// </summary>
    private GdiplusStatus ClearColorKeys(CustomColorMap flag)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesColorKeys(attributesHandle, flag, false, 0, 0));
    }

    /// <summary>
    /// Turns gamma off for the category, so the 0 value is ignored.
    /// </summary>
    private GdiplusStatus ClearGamma(CustomColorMap flag)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesGamma(attributesHandle, flag, false, 0f));
    }

    private GdiplusStatus ClearNoOp(CustomColorMap flag)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesNoOp(attributesHandle, flag, false));
    }

    private NativeImageAttributes Clone()
    {
        NativeHandle clone;
        SetStatus(GdiplusNative.GdipCloneImageAttributes(attributesHandle, out clone));
        return new NativeImageAttributes(clone, lastStatus);
    }

    /// <summary>
    /// The handle is not reset after release, so calling this twice disposes the same handle twice.
    /// </summary>
    private void Release()
    {
        GdiplusNative.GdipDisposeImageAttributes(attributesHandle);
    }

    private GdiplusStatus TakeStatus()
    {
        GdiplusStatus result = lastStatus;
        lastStatus = GdiplusStatus.Ok;
        return result;
    }

    private GdiplusStatus Reset(CustomColorMap type)
    {
        return SetStatus(GdiplusNative.GdipResetImageAttributes(attributesHandle, type));
    }

    /// <summary>
    /// Pixels whose colour lies between the two key colours become transparent in the given
    /// category.
    /// </summary>
    private GdiplusStatus SetColorKeys(Color color, Color color2, CustomColorMap type)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesColorKeys(attributesHandle, type, true, color.ToArgb(), color2.ToArgb()));
    }

    private GdiplusStatus SetGamma(float gamma, CustomColorMap type)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesGamma(attributesHandle, type, true, gamma));
    }

    internal void SetHandle(NativeHandle handle)
    {
        attributesHandle = handle;
    }

    private GdiplusStatus SetNoOp(CustomColorMap type)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesNoOp(attributesHandle, type, true));
    }

    /// <summary>
    /// Only failures overwrite lastStatus. A later success never hides an earlier error that has
    /// not yet been taken.
    /// </summary>
    private GdiplusStatus SetStatus(GdiplusStatus status)
    {
        if (status != GdiplusStatus.Ok)
        {
            return lastStatus = status;
        }
        return status;
    }

    private GdiplusStatus SetToIdentity(CustomColorMap type)
    {
        return SetStatus(GdiplusNative.GdipSetImageAttributesToIdentity(attributesHandle, type));
    }
}

/// <summary>
/// A path-gradient brush over a native GDI+ handle. Status handling comes from BrushBase through
/// lastResult and SetStatus.
/// </summary>
internal sealed class NativePathGradientBrush : BrushBase
{
    public NativePathGradientBrush()
    {
    }

    /// <summary>
    /// The brush takes its outline and bounds from the path, so path.nativePath must be valid at
    /// construction.
    /// </summary>
    public NativePathGradientBrush(NativePath path)
    {
        _GpPathGradient _GpPathGradient = default(_GpPathGradient);
        lastResult = GdiplusNative.GdipCreatePathGradientFromPath(path.nativePath, out _GpPathGradient);
        SetNativeBrush((NativeObject)_GpPathGradient);
    }

    /// <summary>
    /// The points give the boundary of the gradient, and wrapMode controls how the area outside the
    /// path is tiled.
    /// </summary>
    public NativePathGradientBrush(IntPoint[] points, WrapMode wrapMode)
    {
        _GpPathGradient _GpPathGradient = default(_GpPathGradient);
        lastResult = GdiplusNative.GdipCreatePathGradientI(points, points.Length, wrapMode, out _GpPathGradient);
        SetNativeBrush((NativeObject)_GpPathGradient);
    }

    public NativePathGradientBrush(FloatPoint[] points, WrapMode wrapMode)
    {
        _GpPathGradient _GpPathGradient = default(_GpPathGradient);
        lastResult = GdiplusNative.GdipCreatePathGradient(points, points.Length, wrapMode, out _GpPathGradient);
        SetNativeBrush((NativeObject)_GpPathGradient);
    }

    /// <summary>
    /// blendFactors.Length is passed as the count, so blendPositions must be at least as long as
    /// blendFactors.
    /// </summary>
    public GdiplusStatus GetBlend(float[] blendFactors, float[] blendPositions)
    {
        return SetStatus(GdiplusNative.GdipGetPathGradientBlend((_GpPathGradient)nativeBrush, blendFactors, blendPositions, blendFactors.Length));
    }

    public int GetBlendCount()
    {
        int blendCount = 0;
        SetStatus(GdiplusNative.GdipGetPathGradientBlendCount((_GpPathGradient)nativeBrush, out blendCount));
        return blendCount;
    }

    /// <summary>
    /// The colour is built from argb even when the call fails, so read it only when the returned
    /// status is Ok.
    /// </summary>
    public GdiplusStatus GetCenterColor(out Color color)
    {
        int argb;
        SetStatus(GdiplusNative.GdipGetPathGradientCenterColor((_GpPathGradient)nativeBrush, out argb));
        color = Color.FromArgb(argb);
        return lastResult;
    }

    public GdiplusStatus GetCenterPointI(out IntPoint point)
    {
        return SetStatus(GdiplusNative.GdipGetPathGradientCenterPointI((_GpPathGradient)nativeBrush, out point));
    }

    public GdiplusStatus GetCenterPoint(out FloatPoint point)
    {
        return SetStatus(GdiplusNative.GdipGetPathGradientCenterPoint((_GpPathGradient)nativeBrush, out point));
    }

    public bool GetGammaCorrection()
    {
        bool useGammaCorrection;
        SetStatus(GdiplusNative.GdipGetPathGradientGammaCorrection((_GpPathGradient)nativeBrush, out useGammaCorrection));
        return useGammaCorrection;
    }

    /// <summary>
    /// The NativePath returned here is new and belongs to the caller, who must dispose it.
    /// </summary>
    public GdiplusStatus GetPath(out NativePath path)
    {
        path = new NativePath();
        return SetStatus(GdiplusNative.GdipGetPathGradientPath((_GpPathGradient)nativeBrush, out path.nativePath));
    }

    public int GetPresetBlendCount()
    {
        int count = 0;
        SetStatus(GdiplusNative.GdipGetPathGradientPresetBlendCount((_GpPathGradient)nativeBrush, out count));
        return count;
    }

    /// <summary>
    /// Both arrays must have room for the preset count. Colours are fetched as ARGB ints and
    /// converted back after the call. On failure the colours come from a zero-filled buffer, so
    /// they are fully transparent.
    /// </summary>
    public GdiplusStatus GetPresetBlend(Color[] colors, float[] positions)
    {
        int[] array = new int[colors.Length];
        GdiplusStatus result = SetStatus(GdiplusNative.GdipGetPathGradientPresetBlend((_GpPathGradient)nativeBrush, array, positions, array.Length));
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.FromArgb(array[i]);
        }
        return result;
    }

    public int GetPointCount()
    {
        int count;
        SetStatus(GdiplusNative.GdipGetPathGradientPointCount((_GpPathGradient)nativeBrush, out count));
        return count;
    }

    public GdiplusStatus GetRectI(out IntBounds rect)
    {
        rect = default(IntBounds);
        return SetStatus(GdiplusNative.GdipGetPathGradientRectI((_GpPathGradient)nativeBrush, out rect));
    }

    public GdiplusStatus GetRect(out FloatBounds rect)
    {
        rect = default(FloatBounds);
        return SetStatus(GdiplusNative.GdipGetPathGradientRect((_GpPathGradient)nativeBrush, out rect));
    }

    public int GetSurroundColorCount()
    {
        int count;
        SetStatus(GdiplusNative.GdipGetPathGradientSurroundColorCount((_GpPathGradient)nativeBrush, out count));
        return count;
    }

    /// <summary>
    /// count is in and out: on entry it is the capacity of colors, and on success it becomes the
    /// number written. If the capacity is smaller than the brush's surround-colour count, or that
    /// count is zero or less, the result is InsufficientBuffer and nothing is copied.
    /// </summary>
    public GdiplusStatus GetSurroundColors(Color[] colors, ref int count)
    {
        int count2;
        SetStatus(GdiplusNative.GdipGetPathGradientSurroundColorCount((_GpPathGradient)nativeBrush, out count2));
        if (lastResult == GdiplusStatus.Ok)
        {
            if (count < count2 || count2 <= 0)
            {
                return SetStatus(GdiplusStatus.InsufficientBuffer);
            }
            // The native call fills a buffer sized exactly to the current count, so a longer
            // caller array is never overrun by the native side.
            int[] array = new int[count2];
            SetStatus(GdiplusNative.GdipGetPathGradientSurroundColorsWithCount((_GpPathGradient)nativeBrush, array, out count2));
            if (lastResult == GdiplusStatus.Ok)
            {
                for (int i = 0; i < count2; i++)
                {
                    colors[i] = Color.FromArgb(array[i]);
                }
                count = count2;
            }
        }
        return lastResult;
    }

    public WrapMode GetWrapMode()
    {
        WrapMode wrapmode;
        SetStatus(GdiplusNative.GdipGetPathGradientWrapMode((_GpPathGradient)nativeBrush, out wrapmode));
        return wrapmode;
    }

    public GdiplusStatus SetBlend(float[] blendFactors, float[] blendPositions)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientBlend((_GpPathGradient)nativeBrush, blendFactors, blendPositions, blendFactors.Length));
    }

    public GdiplusStatus SetSigmaBlend(float focus, float scale)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientSigmaBlend((_GpPathGradient)nativeBrush, focus, scale));
    }

    public GdiplusStatus SetLinearBlend(float focus, float scale)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientLinearBlend((_GpPathGradient)nativeBrush, focus, scale));
    }

    /// <summary>
    /// Returns lastResult, not the status of this call. An earlier failure that has not been taken
    /// is returned even if this call succeeded.
    /// </summary>
    public GdiplusStatus SetCenterColor(Color color)
    {
        SetStatus(GdiplusNative.GdipSetPathGradientCenterColor((_GpPathGradient)nativeBrush, color.ToArgb()));
        return lastResult;
    }

    public GdiplusStatus SetCenterPointI(IntPoint point)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientCenterPointI((_GpPathGradient)nativeBrush, ref point));
    }

    public GdiplusStatus SetCenterPoint(FloatPoint point)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientCenterPoint((_GpPathGradient)nativeBrush, ref point));
    }

    public GdiplusStatus SetGammaCorrection(bool useGammaCorrection)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientGammaCorrection((_GpPathGradient)nativeBrush, useGammaCorrection));
    }

    /// <summary>
    /// A null path is turned into InvalidParameter instead of a null dereference.
    /// </summary>
    public GdiplusStatus SetPath(NativePath path)
    {
        if (path == null)
        {
            return SetStatus(GdiplusStatus.InvalidParameter);
        }
        return SetStatus(GdiplusNative.GdipSetPathGradientPath((_GpPathGradient)nativeBrush, path.nativePath));
    }

    /// <summary>
    /// colors and positions are matched by index, so positions must be at least as long as colors.
    /// </summary>
    public GdiplusStatus SetPresetBlend(Color[] colors, float[] positions)
    {
        int[] array = new int[colors.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = colors[i].ToArgb();
        }
        return SetStatus(GdiplusNative.GdipSetPathGradientPresetBlend((_GpPathGradient)nativeBrush, array, positions, array.Length));
    }

    /// <summary>
    /// count may not be more than the brush's point count. For example, a 4-point brush accepts
    /// count values of 4 or less, and 5 is rejected as InvalidParameter. colors must hold at least
    /// count entries. On success count is updated to the number the native side accepted.
    /// </summary>
    public GdiplusStatus SetSurroundColors(Color[] colors, ref int count)
    {
        int pointCount = GetPointCount();
        if (count > pointCount || pointCount <= 0)
        {
            return SetStatus(GdiplusStatus.InvalidParameter);
        }
        pointCount = count;
        int[] array = new int[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            array[i] = colors[i].ToArgb();
        }
        SetStatus(GdiplusNative.GdipSetPathGradientSurroundColorsWithCount((_GpPathGradient)nativeBrush, array, ref pointCount));
        if (lastResult == GdiplusStatus.Ok)
        {
            count = pointCount;
        }
        return lastResult;
    }

    public GdiplusStatus SetWrapMode(WrapMode mode)
    {
        return SetStatus(GdiplusNative.GdipSetPathGradientWrapMode((_GpPathGradient)nativeBrush, mode));
    }
}
