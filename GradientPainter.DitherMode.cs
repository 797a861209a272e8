internal sealed partial class GradientPainter
{
	/// <summary>
	/// Direction of a two-colour gradient: Horizontal and Vertical are the GradientFill rectangle
	/// modes 0 and 1.
	/// </summary>
	internal enum DitherMode
	{
		Horizontal = 0,
		Vertical = 1,
		Upper,
		InnerOnly
	}
}
