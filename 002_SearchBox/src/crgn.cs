using System;
using System.Drawing;

/// <summary>
/// Wraps a native GDI+ pen handle. Failures are not thrown; a non-Ok result is kept in lastStatus
/// until TakeStatus reads and clears it.
/// </summary>
internal sealed class NativePen : IDisposable
{
    protected GdiplusStatus lastStatus;

    internal PenHandle penHandle;

    /// <summary>
    /// Creates a pen filled by the given brush. The pen is built from brush.nativeBrush, so the
    /// brush must already hold a valid native handle.
    /// </summary>
    public NativePen(BrushBase brush, float width)
    {
        // Centre alignment puts the stroke width evenly on both sides of the path.
        NativeBrushHandle alignment = NativeBrushHandle.Center;
        // The out handle is zeroed first, so it reads as empty if creation fails.
        penHandle = default(PenHandle);
        lastStatus = GdiplusNative.GdipCreatePen2(brush.nativeBrush, width, alignment, out penHandle);
    }

    /// <summary>
    /// Adopts a handle that already exists, as ClonePen produces. The creation status is passed in
    /// so that a failed clone is still reported through TakeStatus.
    /// </summary>
    protected NativePen(PenHandle inNativePen, GdiplusStatus inLastResult)
    {
        lastStatus = inLastResult;
        SetNativePen(inNativePen);
    }

    /// <summary>
    /// Creates a solid pen of the given colour and width. A creation failure is stored in
    /// lastStatus, not thrown.
    /// </summary>
    public NativePen(Color color, float width)
    {
        NativeBrushHandle alignment = NativeBrushHandle.Center;
        penHandle = default(PenHandle);
        lastStatus = GdiplusNative.GdipCreatePen1(color.ToArgb(), width, alignment, out penHandle);
    }

    /// <summary>
    /// The clone owns its own native handle and must be disposed on its own. A failed clone still
    /// returns an object, and its TakeStatus reports the error.
    /// </summary>
    public NativePen ClonePen()
    {
        PenHandle nat = default(PenHandle);
        lastStatus = GdiplusNative.GdipClonePen(penHandle, out nat);
        return new NativePen(nat, lastStatus);
    }

    /// <summary>
    /// The finalizer is suppressed after the native handle has been deleted.
    /// </summary>
    public void Dispose()
    {
        DisposeNative(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The zero check and the reset to the default handle make disposal idempotent, so a second
    /// Dispose never deletes the same handle twice.
    /// </summary>
    protected void DisposeNative(bool disposing)
    {
        if ((IntPtr)penHandle != IntPtr.Zero)
        {
            GdiplusNative.GdipDeletePen(penHandle);
            penHandle = default(PenHandle);
        }
    }

    private void Release()
    {
        DisposeNative(true);
    }

    public GpPenType GetPenMode()
    {
        GpPenType type;
        SetStatus(GdiplusNative.GdipGetPenMode(penHandle, out type));
        return type;
    }

    /// <summary>
    /// If the native call fails, the colour stays at ARGB 0 rather than an undefined value, and the
    /// failure status is returned.
    /// </summary>
    public GdiplusStatus GetPenColor(out Color color)
    {
        color = Color.FromArgb(0);
        int argb;
        SetStatus(GdiplusNative.GdipGetPenColor(penHandle, out argb));
        if (lastStatus == GdiplusStatus.Ok)
        {
            color = Color.FromArgb(argb);
        }
        return lastStatus;
    }

    public GdiplusStatus GetPenCustomEndCap(out PenCapHandle customCap)
    {
        customCap = new PenCapHandle();
        return SetStatus(GdiplusNative.GdipGetPenCustomEndCap(penHandle, out customCap.nativeCap));
    }

    public GdiplusStatus GetPenCustomStartCap(out PenCapHandle customCap)
    {
        customCap = new PenCapHandle();
        return SetStatus(GdiplusNative.GdipGetPenCustomStartCap(penHandle, out customCap.nativeCap));
    }

    public GpDashCap GetPenDashCap()
    {
        GpDashCap dashCap;
        SetStatus(GdiplusNative.GdipGetPenDashCap197819(penHandle, out dashCap));
        return dashCap;
    }

    public float GetPenDashOffset()
    {
        float offset;
        SetStatus(GdiplusNative.GdipGetPenDashOffset(penHandle, out offset));
        return offset;
    }

    /// <summary>
    /// A null or empty array is rejected before the native call, so that call never gets a
    /// zero-length buffer. The array length tells it how many entries to fill; GetPenDashCount
    /// gives the size needed.
    /// </summary>
    public GdiplusStatus GetPenDashArray(float[] dashArray)
    {
        if (dashArray == null || dashArray.Length == 0)
        {
            return SetStatus(GdiplusStatus.InvalidParameter);
        }
        return SetStatus(GdiplusNative.GdipGetPenDashArray(penHandle, dashArray, dashArray.Length));
    }

    /// <summary>
    /// The count stays 0 if the native call fails.
    /// </summary>
    public int GetPenDashCount()
    {
        int count = 0;
        SetStatus(GdiplusNative.GdipGetPenDashCount(penHandle, out count));
        return count;
    }

    public GpDashStyle GetPenDashStyle()
    {
        GpDashStyle dashstyle;
        SetStatus(GdiplusNative.GdipGetPenDashStyle(penHandle, out dashstyle));
        return dashstyle;
    }

    public GpLineCap GetPenEndCap()
    {
        GpLineCap endCap;
        SetStatus(GdiplusNative.GdipGetPenEndCap(penHandle, out endCap));
        return endCap;
    }

    /// <summary>
    /// Reads the sticky error and resets it to Ok. Each failure is reported once, to whoever asks
    /// first.
    /// </summary>
    public GdiplusStatus TakeStatus()
    {
        GdiplusStatus result = lastStatus;
        lastStatus = GdiplusStatus.Ok;
        return result;
    }

    public GpLineJoin GetPenLineJoin()
    {
        GpLineJoin lineJoin;
        SetStatus(GdiplusNative.GdipGetPenLineJoin(penHandle, out lineJoin));
        return lineJoin;
    }

    public float GetPenMiterLimit()
    {
        float miterLimit;
        SetStatus(GdiplusNative.GdipGetPenMiterLimit(penHandle, out miterLimit));
        return miterLimit;
    }

    public GpLineCap GetPenStartCap()
    {
        GpLineCap startCap;
        SetStatus(GdiplusNative.GdipGetPenStartCap(penHandle, out startCap));
        return startCap;
    }

    public float GetPenWidth()
    {
        float width;
        SetStatus(GdiplusNative.GdipGetPenWidth(penHandle, out width));
        return width;
    }

    public GdiplusStatus SetPenMode(GpPenType type)
    {
        return SetStatus(GdiplusNative.GdipSetPenMode(penHandle, type));
    }

    public GdiplusStatus SetPenBrush(BrushBase brush)
    {
        return SetStatus(GdiplusNative.GdipSetPenBrushFill(penHandle, brush.nativeBrush));
    }

    public GdiplusStatus SetPenColor(Color color)
    {
        return SetStatus(GdiplusNative.GdipSetPenColor(penHandle, color.ToArgb()));
    }

    /// <summary>
    /// A null cap passes the default (empty) native cap, which clears the custom end cap.
    /// </summary>
    public GdiplusStatus SetPenCustomEndCap(PenCapHandle customCap)
    {
        _GpCustomLineCap nat = default(_GpCustomLineCap);
        if (customCap != null)
        {
            nat = customCap.nativeCap;
        }
        return SetStatus(GdiplusNative.GdipSetPenCustomEndCap(penHandle, nat));
    }

    /// <summary>
    /// A null cap passes the default native cap, which clears the custom start cap.
    /// </summary>
    public GdiplusStatus SetPenCustomStartCap(PenCapHandle customCap)
    {
        _GpCustomLineCap nat = default(_GpCustomLineCap);
        if (customCap != null)
        {
            nat = customCap.nativeCap;
        }
        return SetStatus(GdiplusNative.GdipSetPenCustomStartCap(penHandle, nat));
    }

    public GdiplusStatus SetPenDashOffset(float dashOffset)
    {
        return SetStatus(GdiplusNative.GdipSetPenDashOffset(penHandle, dashOffset));
    }

    /// <summary>
    /// A null array throws NullReferenceException here. There is no InvalidParameter guard as in
    /// GetPenDashArray.
    /// </summary>
    public GdiplusStatus SetPenDashArray(float[] dashArray)
    {
        return SetStatus(GdiplusNative.GdipSetPenDashArray(penHandle, dashArray, dashArray.Length));
    }

    public GdiplusStatus SetPenDashStyle(GpDashStyle dashstyle)
    {
        return SetStatus(GdiplusNative.GdipSetPenDashStyle(penHandle, dashstyle));
    }

    public GdiplusStatus SetPenEndCap(GpLineCap endCap)
    {
        return SetStatus(GdiplusNative.GdipSetPenEndCap(penHandle, endCap));
    }

    public GdiplusStatus SetPenLineCap(GpLineCap startCap, GpLineCap endCap, GpDashCap dashCap)
    {
        return SetStatus(GdiplusNative.GdipSetPenLineCap197819(penHandle, startCap, endCap, dashCap));
    }

    public GdiplusStatus SetPenLineJoin(GpLineJoin lineJoin)
    {
        return SetStatus(GdiplusNative.GdipSetPenLineJoin(penHandle, lineJoin));
    }

    public GdiplusStatus SetPenMiterLimit(float miterLimit)
    {
        return SetStatus(GdiplusNative.GdipSetPenMiterLimit(penHandle, miterLimit));
    }

    private void SetNativePen(PenHandle nativePen)
    {
        this.penHandle = nativePen;
    }

    public GdiplusStatus SetPenStartCap(GpLineCap startCap)
    {
        return SetStatus(GdiplusNative.GdipSetPenStartCap(penHandle, startCap));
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

    public GdiplusStatus SetPenWidth(float width)
    {
        return SetStatus(GdiplusNative.GdipSetPenWidth(penHandle, width));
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
