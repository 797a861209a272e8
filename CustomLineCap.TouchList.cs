/// <summary>
/// GDI+ 自訂線條端點。
/// </summary>
internal sealed class CustomLineCap
{
    internal GpStatus Status;
    internal CustomLineCapHandle Handle;

    public CustomLineCap()
    {
        Status = GpStatus.Ok;
    }

    public CustomLineCap(CustomLineCapHandle handle, GpStatus status)
    {
        Status = status;
        SetHandle(handle);
    }

    public CustomLineCap(GraphicsPath fillPath, GraphicsPath strokePath, WrapModeType baseCap, float baseInset)
    {
        Handle = default(CustomLineCapHandle);
        GraphicsPathHandle fillHandle = null;
        GraphicsPathHandle strokeHandle = null;
        if (fillPath != null)
        {
            fillHandle = fillPath.nativePath;
        }
        if (strokePath != null)
        {
            strokeHandle = strokePath.nativePath;
        }
        // A null path passes a null handle; the creation status is kept in Status.
        Status = GdiPlusNativeMethods.GdipCreateCustomLineCap(fillHandle, strokeHandle, baseCap, baseInset, out Handle);
    }

    ~CustomLineCap()
    {
        // The finalizer deletes the native cap; after the parameterless constructor Handle is
        // still the default.
        GdiPlusNativeMethods.GdipDeleteCustomLineCap(Handle);
    }

    private void SetHandle(CustomLineCapHandle handle)
    {
        Handle = handle;
    }

    private GpStatus SetStatus(GpStatus status)
    {
        // Only failures are recorded, so a later Ok never clears an earlier error in Status.
        if (status != GpStatus.Ok)
        {
            return Status = status;
        }
        return status;
    }

    public GpStatus SetStrokeCaps(LineCapHandle startCap, LineCapHandle endCap)
    {
        return SetStatus(GdiPlusNativeMethods.GdipSetCustomLineCapStrokeCaps(Handle, startCap, endCap));
    }
}
