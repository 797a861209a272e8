/// <summary>
/// A brush with a single solid color, created through GdiPlus from the color's ARGB value. The
/// handle is stored in the base brush, and the color is cached so GetHashCode can use it without a
/// native call. GetColor refreshes that cache from the native fill color.
/// </summary>
internal sealed class SolidBrush : Brush2
{
    private System.Drawing.Color color;
    public SolidBrush()
    {
    }
    public SolidBrush(System.Drawing.Color color)
    {
        NativeBrushHandle nativeHandle;
        // The creation status goes straight into lastStatus without passing through UpdateStatus.
        this.lastStatus = GdiPlus.GdipCreateSolidFill(color.ToArgb(), out nativeHandle);
        this.SetNativeBrush(((BrushHandle)nativeHandle));
        this.color = color;
    }
    private GdiplusStatus GetColor(out System.Drawing.Color color)
    {
        int argb;
        this.UpdateStatus(GdiPlus.GdipGetSolidFillColor(((NativeBrushHandle)this.nativeBrush), out argb));
        color = System.Drawing.Color.FromArgb(argb);
        // The cached color is updated from the native value, so GetHashCode follows what the
        // native brush reports.
        this.color = color;
        return this.lastStatus;
    }
    public override int GetHashCode()
    {
        // Objects with the same cached color get the same hash.
        return this.color.GetHashCode();
    }
    private GdiplusStatus SetColor(System.Drawing.Color color)
    {
        return this.UpdateStatus(GdiPlus.GdipSetSolidFillColor(((NativeBrushHandle)this.nativeBrush), color.ToArgb()));
    }
}
