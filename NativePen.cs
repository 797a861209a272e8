/*
 * Wraps one native GDI+ pen handle, created from a colour or a brush plus a width, and forwards
 * getters and setters to the GdiPlus flat functions on that handle. Most calls route their status
 * through SetStatus, which keeps the latest failure in lastStatus instead of throwing, and
 * TakeStatus reads and clears it. Value-returning getters return their out value whatever the
 * status, so a failed read shows up only through TakeStatus. Dispose deletes the handle once and
 * zeroes it.
 */
using System;
using System.Drawing;
using GdiplusNative = GdiPlus;
using BrushBase = Brush2;
using PenHandle = NullableHandle;
using PenCapHandle = CustomLineCap;
using _GpCustomLineCap = CapHandle;
using GpPenType = System.Drawing.Drawing2D.PenAlignment;
using GpDashCap = System.Drawing.Drawing2D.DashCap;
using GpDashStyle = System.Drawing.Drawing2D.DashStyle;
using GpLineCap = System.Drawing.Drawing2D.LineCap;
using GpLineJoin = System.Drawing.Drawing2D.LineJoin;

internal sealed class NativePen : IDisposable
{
    /// <summary>
    /// Sticky error: non-Ok results overwrite it and Ok results leave it alone, so it keeps the
    /// most recent failure until TakeStatus resets it. The constructors and ClonePen assign it
    /// directly, including Ok.
    /// </summary>
    protected GdiplusStatus lastStatus;

    /// <summary>
    /// Zero before creation and after disposal. Every getter and setter passes it to the native
    /// call as is.
    /// </summary>
    internal PenHandle penHandle;

    public NativePen(BrushBase brush, float width)
    {
        // The width is given in world units (GraphicsUnit.World, 0).
        GraphicsUnit alignment = GraphicsUnit.World;
        penHandle = default(PenHandle);
        // The create status is stored directly, so check TakeStatus after constructing. The pen
        // takes the brush's nativeBrush handle, not the wrapper.
        lastStatus = GdiplusNative.GdipCreatePen2(brush.nativeBrush, width, alignment, out penHandle);
    }

    /// <summary>
    /// Adopts an existing handle, as ClonePen does. The new pen then owns that handle and deletes
    /// it on Dispose.
    /// </summary>
    protected NativePen(PenHandle inNativePen, GdiplusStatus inLastResult)
    {
        lastStatus = inLastResult;
        SetNativePen(inNativePen);
    }

    public NativePen(Color color, float width)
    {
        GraphicsUnit alignment = GraphicsUnit.World;
        penHandle = default(PenHandle);
        // ToArgb packs the colour into one 32-bit ARGB integer, the form the native create call
        // takes.
        lastStatus = GdiplusNative.GdipCreatePen1(color.ToArgb(), width, alignment, out penHandle);
    }

    public NativePen ClonePen()
    {
        PenHandle nat = default(PenHandle);
        // The clone status is written to this pen's lastStatus and also handed to the copy, so
        // both report it; an Ok here also clears any earlier failure on this pen.
        lastStatus = GdiplusNative.GdipClonePen(penHandle, out nat);
        return new NativePen(nat, lastStatus);
    }

    public void Dispose()
    {
        DisposeNative(true);
        GC.SuppressFinalize(this);
    }

    protected void DisposeNative(bool disposing)
    {
        // Zeroing after the delete makes repeated Dispose or Release calls do nothing.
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

    public GdiplusStatus GetPenColor(out Color color)
    {
        // Preset to FromArgb(0) so the out colour is defined when the native read fails. It is
        // replaced only on Ok.
        color = Color.FromArgb(0);
        int argb;
        GdiplusStatus status = SetStatus(GdiplusNative.GdipGetPenColor(penHandle, out argb));
        if (status == GdiplusStatus.Ok)
        {
            color = Color.FromArgb(argb);
        }
        return status;
    }

    public GdiplusStatus GetPenCustomEndCap(out PenCapHandle customCap)
    {
        // A fresh cap wrapper is returned even on failure, with its nativeCap set by the native
        // call's out parameter.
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

    public GdiplusStatus GetPenDashArray(float[] dashArray)
    {
        // Null or empty arrays are rejected before any native call, and InvalidParameter is
        // recorded. The native call fills dashArray.Length entries, so size the array from
        // GetPenDashCount.
        if (dashArray == null || dashArray.Length == 0)
        {
            return SetStatus(GdiplusStatus.InvalidParameter);
        }
        return SetStatus(GdiplusNative.GdipGetPenDashArray(penHandle, dashArray, dashArray.Length));
    }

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

    public GdiplusStatus TakeStatus()
    {
        // Returns the stored failure, or the status last assigned directly, and resets it to Ok so
        // that a later failure is not mixed with an older one.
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

    public GdiplusStatus SetPenCustomEndCap(PenCapHandle customCap)
    {
        _GpCustomLineCap nat = default(_GpCustomLineCap);
        // A null cap sends a default handle to the native call in place of a cap.
        if (customCap != null)
        {
            nat = customCap.nativeCap;
        }
        return SetStatus(GdiplusNative.GdipSetPenCustomEndCap(penHandle, nat));
    }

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

    public GdiplusStatus SetPenDashArray(float[] dashArray)
    {
        // The array's own length is sent as the dash count.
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

    private GdiplusStatus SetStatus(GdiplusStatus status)
    {
        // Only failures are stored, so an Ok call never clears an earlier error. The status is
        // returned either way, so setters can hand it straight back.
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
