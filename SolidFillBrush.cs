using System.Drawing;
using GpStatus = GdiplusStatus;
using GdiPlusNativeMethods = GdiPlus;
using BrushBase = Brush2;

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
        NativeBrushHandle handle;
        // The colour is passed packed as ARGB; the returned status is stored rather than thrown.
        lastStatus = GdiPlusNativeMethods.GdipCreateSolidFill(color.ToArgb(), out handle);
        SetNativeBrush(handle);
        this.color = color;
    }

    private GpStatus GetColor(out Color color)
    {
        int argb;
        UpdateStatus(GdiPlusNativeMethods.GdipGetSolidFillColor((NativeBrushHandle)nativeBrush, out argb));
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
        return UpdateStatus(GdiPlusNativeMethods.GdipSetSolidFillColor((NativeBrushHandle)nativeBrush, color.ToArgb()));
    }
}
