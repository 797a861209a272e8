using System.Drawing;

/// <summary>
/// Summary description for HatchBrush.
/// </summary>
internal sealed class HatchBrush : BrushBase
{
	/// <summary>
	/// public HatchBrush.
	/// </summary>
	public HatchBrush(HatchStyle hatchstyle, Color foreColor, Color backColor)
	{
		NativeHatchBrush nativeBrush = new NativeHatchBrush();
		// Colors are passed as packed ARGB ints, and the status goes to nx.
		nx = GdiPlusNativeMethods.GdipCreateHatchBrush(hatchstyle, foreColor.ToArgb(), backColor.ToArgb(), out nativeBrush);
		od((NativeHandle) nativeBrush);
	}
}
