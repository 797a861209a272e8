using System.Drawing;

/// <summary>
/// GDI+ 單色筆刷。
/// </summary>
internal sealed class SolidFillBrush : BrushBase
{
    private Color color;

    public SolidFillBrush()
    {
    }

    public SolidFillBrush(Color color)
    {
        NativePointer2 handle;
        // The colour is passed packed as ARGB; the returned status is stored rather than thrown.
        lastStatus = GdiPlusNativeMethods.GdipCreateSolidFill(color.ToArgb(), out handle);
        SetNativeBrush(handle);
        this.color = color;
    }

    private GpStatus GetColor(out Color color)
    {
        int argb;
        SetStatus(GdiPlusNativeMethods.GdipGetSolidFillColor((NativePointer2)nativeBrush, out argb));
        color = Color.FromArgb(argb);
        // Refreshes the cached colour from the native brush.
        this.color = color;
        return lastStatus;
    }

    public override int GetHashCode()
    {
        // Hash comes from the cached colour, so brushes with the same cached colour hash alike.
        return color.GetHashCode();
    }

    private GpStatus SetColor(Color color)
    {
        return SetStatus(GdiPlusNativeMethods.GdipSetSolidFillColor((NativePointer2)nativeBrush, color.ToArgb()));
    }
}
