/// <summary>
/// Owns a GDI+ pen through a native handle and passes each property get or set to the matching
/// GdiPlus call. Every call after construction goes through UpdateStatus. Any non-Ok result then
/// reaches StatusChecker, which throws. The constructors and Clone store the native status directly
/// in Status without throwing, and ConsumeStatus reads and resets it. Dispose deletes the native
/// pen and clears the handle, so the other methods must not be used after it.
/// </summary>
internal sealed class Pen2 : System.IDisposable
{
    /// <summary>
    /// Last status recorded without throwing, set by construction and Clone; ConsumeStatus returns
    /// it and resets it to Ok.
    /// </summary>
    protected GdiplusStatus Status;
    internal NullableHandle Handle;

    // Create a pen of specified width and brush
    public Pen2(Brush2 brush, float width)
    {
        // Width is interpreted in world units for both public constructors.
        GraphicsUnit2 unit = GraphicsUnit2.World;
        this.Handle = default(NullableHandle);
        // A failed creation is not thrown here; it shows up only in Status, so callers check
        // ConsumeStatus after constructing.
        this.Status = GdiPlus.GdipCreatePen2(brush.nativeBrush, width, unit, out this.Handle);
    }
    /// <summary>
    /// Used by Clone to adopt an already-created native handle together with the status of the
    /// clone call.
    /// </summary>
    protected Pen2(NullableHandle handle, GdiplusStatus status)
    {
        this.Status = status;
        this.SetHandle(handle);
    }

    // Create a pen of specified width and color
    public Pen2(System.Drawing.Color color, float width)
    {
        GraphicsUnit2 unit = GraphicsUnit2.World;
        this.Handle = default(NullableHandle);
        this.Status = GdiPlus.GdipCreatePen1(color.ToArgb(), width, unit, out this.Handle);
    }
    public Pen2 Clone()
    {
        NullableHandle clonedHandle = default(NullableHandle);
        // The clone status is written to both this pen and the new pen, so ConsumeStatus on either
        // one reports it.
        this.Status = GdiPlus.GdipClonePen(this.Handle, out clonedHandle);
        return new Pen2(clonedHandle, this.Status);
    }

    public void Dispose()
    {
        this.ReleaseHandle(true);
        System.GC.SuppressFinalize(((object)this));
    }
    protected void ReleaseHandle(bool disposing)
    {
        // The handle is reset to default after deletion, so a second Dispose or Release skips the
        // native delete.
        if ((nint)this.Handle != System.IntPtr.Zero)
        {
            GdiPlus.GdipDeletePen(this.Handle);
            this.Handle = default(NullableHandle);
        }
    }
    private void Release()
    {
        this.ReleaseHandle(true);
    }

    public PenAlignment GetMode()
    {
        PenAlignment mode;
        this.UpdateStatus(GdiPlus.GdipGetPenMode(this.Handle, out mode));
        return mode;
    }
    public GdiplusStatus GetColor(out System.Drawing.Color color)
    {
        // Preset so the out parameter has a value before the native call; it is replaced only when
        // the call returns Ok.
        color = System.Drawing.Color.FromArgb(0);
        int argb;
        GdiplusStatus status = this.UpdateStatus(GdiPlus.GdipGetPenColor(this.Handle, out argb));
        if (status == GdiplusStatus.Ok)
        {
            color = System.Drawing.Color.FromArgb(argb);
        }
        return status;
    }
    public GdiplusStatus GetCustomEndCap(out CustomLineCap cap)
    {
        cap = new CustomLineCap();
        // The native call fills the new cap's handle directly through its nativeCap field.
        return this.UpdateStatus(GdiPlus.GdipGetPenCustomEndCap(this.Handle, out cap.nativeCap));
    }
    public GdiplusStatus GetCustomStartCap(out CustomLineCap cap)
    {
        cap = new CustomLineCap();
        return this.UpdateStatus(GdiPlus.GdipGetPenCustomStartCap(this.Handle, out cap.nativeCap));
    }
    public DashCap GetDashCap()
    {
        DashCap dashCap;
        this.UpdateStatus(GdiPlus.GdipGetPenDashCap197819(this.Handle, out dashCap));
        return dashCap;
    }
    public float GetDashOffset()
    {
        float offset;
        this.UpdateStatus(GdiPlus.GdipGetPenDashOffset(this.Handle, out offset));
        return offset;
    }
    public GdiplusStatus GetDashArray(float[] dashArray)
    {
        // A null or empty buffer is turned into InvalidParameter, which UpdateStatus rejects by
        // throwing. Size the array with GetDashCount first.
        if (dashArray == null || dashArray.Length == 0)
        {
            return this.UpdateStatus(GdiplusStatus.InvalidParameter);
        }
        return this.UpdateStatus(GdiPlus.GdipGetPenDashArray(this.Handle, dashArray, dashArray.Length));
    }
    public int GetDashCount()
    {
        int count = 0;
        this.UpdateStatus(GdiPlus.GdipGetPenDashCount(this.Handle, out count));
        return count;
    }
    public DashStyle GetDashStyle()
    {
        DashStyle style;
        this.UpdateStatus(GdiPlus.GdipGetPenDashStyle(this.Handle, out style));
        return style;
    }
    public LineCap GetEndCap()
    {
        LineCap cap;
        this.UpdateStatus(GdiPlus.GdipGetPenEndCap(this.Handle, out cap));
        return cap;
    }
    /// <summary>
    /// Reads and clears in one step, so a second call returns Ok unless another status was stored
    /// in between.
    /// </summary>
    public GdiplusStatus ConsumeStatus()
    {
        GdiplusStatus status = this.Status;
        this.Status = GdiplusStatus.Ok;
        return status;
    }
    public LineJoin GetLineJoin()
    {
        LineJoin lineJoin;
        this.UpdateStatus(GdiPlus.GdipGetPenLineJoin(this.Handle, out lineJoin));
        return lineJoin;
    }
    public float GetMiterLimit()
    {
        float miterLimit;
        this.UpdateStatus(GdiPlus.GdipGetPenMiterLimit(this.Handle, out miterLimit));
        return miterLimit;
    }
    public LineCap GetStartCap()
    {
        LineCap cap;
        this.UpdateStatus(GdiPlus.GdipGetPenStartCap(this.Handle, out cap));
        return cap;
    }
    public float GetWidth()
    {
        float width;
        this.UpdateStatus(GdiPlus.GdipGetPenWidth(this.Handle, out width));
        return width;
    }
    public GdiplusStatus SetMode(PenAlignment mode)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenMode(this.Handle, mode));
    }
    public GdiplusStatus SetBrush(Brush2 brush)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenBrushFill(this.Handle, brush.nativeBrush));
    }
    public GdiplusStatus SetColor(System.Drawing.Color color)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenColor(this.Handle, color.ToArgb()));
    }
    public GdiplusStatus SetCustomEndCap(CustomLineCap cap)
    {
        CapHandle capHandle;
        capHandle = default(CapHandle);
        // A null cap passes a default handle to the native setter instead of failing here.
        if (cap != null)
        {
            capHandle = cap.nativeCap;
        }
        return this.UpdateStatus(GdiPlus.GdipSetPenCustomEndCap(this.Handle, capHandle));
    }
    public GdiplusStatus SetCustomStartCap(CustomLineCap cap)
    {
        CapHandle capHandle;
        capHandle = default(CapHandle);
        if (cap != null)
        {
            capHandle = cap.nativeCap;
        }
        return this.UpdateStatus(GdiPlus.GdipSetPenCustomStartCap(this.Handle, capHandle));
    }
    public GdiplusStatus SetDashOffset(float offset)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenDashOffset(this.Handle, offset));
    }
    public GdiplusStatus SetDashArray(float[] dashArray)
    {
        // dashArray must be non-null, because its Length is read before the native call.
        return this.UpdateStatus(GdiPlus.GdipSetPenDashArray(this.Handle, dashArray, dashArray.Length));
    }
    public GdiplusStatus SetDashStyle(DashStyle style)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenDashStyle(this.Handle, style));
    }
    public GdiplusStatus SetEndCap(LineCap cap)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenEndCap(this.Handle, cap));
    }
    public GdiplusStatus SetLineCap(LineCap startCap, LineCap endCap, DashCap dashCap)
    {
        // Sets the start cap, end cap and dash cap together in one native call.
        return this.UpdateStatus(GdiPlus.GdipSetPenLineCap197819(this.Handle, startCap, endCap, dashCap));
    }
    public GdiplusStatus SetLineJoin(LineJoin lineJoin)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenLineJoin(this.Handle, lineJoin));
    }
    public GdiplusStatus SetMiterLimit(float miterLimit)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenMiterLimit(this.Handle, miterLimit));
    }
    private void SetHandle(NullableHandle handle)
    {
        this.Handle = handle;
    }
    public GdiplusStatus SetStartCap(LineCap cap)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenStartCap(this.Handle, cap));
    }
    /// <summary>
    /// The implicit conversion to StatusChecker throws for any status other than Ok, so a non-Ok
    /// value leaves through that exception. Ok is returned unchanged.
    /// </summary>
    private GdiplusStatus UpdateStatus(GdiplusStatus status)
    {
        StatusChecker checker = status;
        if (status != GdiplusStatus.Ok)
        {
            return this.Status = status;
        }
        return status;
    }
    public GdiplusStatus SetWidth(float width)
    {
        return this.UpdateStatus(GdiPlus.GdipSetPenWidth(this.Handle, width));
    }
}
