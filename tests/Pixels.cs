using System;
using System.Drawing;
using Xunit;

internal static class Pixels
{
	public static Bitmap Filled(Color color, int width = 20, int height = 20)
	{
		Bitmap bitmap = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.Clear(color);
		}
		return bitmap;
	}

	public static void Near(Color expected, Color actual)
	{
		Assert.True(Math.Abs(expected.R - actual.R) <= 8 && Math.Abs(expected.G - actual.G) <= 8 && Math.Abs(expected.B - actual.B) <= 8, expected + " != " + actual);
	}
}
