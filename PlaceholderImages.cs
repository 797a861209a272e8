using System.Drawing;

/// <summary>
/// The alert pictures that image and check box items show in the designer. The art is not in the
/// source: blank placeholders, small and big.
/// </summary>
internal static class PlaceholderImages
{
	internal static Bitmap GetBmpAlertSmall()
	{
		return new Bitmap(16, 16);
	}

	internal static Bitmap GetBmpAlertBig()
	{
		return new Bitmap(32, 32);
	}
}
