/// <summary>
/// Smoothing mode of the native GDI+ drawing, with the GDI+ values.
/// </summary>
internal enum RenderQuality
{
	Default = 0,
	Low = 1,
	High = 2,
	None = 3,
	AntiAlias = 4
}
