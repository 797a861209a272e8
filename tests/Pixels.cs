using System;
using System.Drawing;
using Xunit;

internal static class Pixels
{
	public static void Near(Color expected, Color actual)
	{
		Assert.True(Math.Abs(expected.R - actual.R) <= 8 && Math.Abs(expected.G - actual.G) <= 8 && Math.Abs(expected.B - actual.B) <= 8, expected + " != " + actual);
	}
}
