using System;
using System.Drawing;
using Xunit;

// The helpers that draw through the gdi32 stand-in, called as the controls call them.
public class GdiStandInTests
{
	private static Bitmap FillGradient(uint mode)
	{
		Bitmap bitmap = new Bitmap(100, 100);
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			GradientFiller.GradientVertex[] vertices = { new GradientFiller.GradientVertex(0, 0, Color.Red), new GradientFiller.GradientVertex(100, 100, Color.Blue) };
			GradientFiller.GradientRect[] rects = { new GradientFiller.GradientRect(0, 1) };
			IntPtr hdc = graphics.GetHdc();
			Assert.True(GradientFiller.FillGradient(hdc, vertices, 2, rects, 1, mode));
			graphics.ReleaseHdc(hdc);
		}
		return bitmap;
	}

	[Fact]
	public void GradientFillGoesFromTheFirstColourToTheSecondAlongTheMode()
	{
		using (Bitmap horizontal = FillGradient(0))
		{
			Pixels.Near(Color.Red, horizontal.GetPixel(0, 90));
			Pixels.Near(Color.FromArgb(128, 0, 127), horizontal.GetPixel(50, 90));
			Pixels.Near(Color.Blue, horizontal.GetPixel(99, 10));
		}
		using (Bitmap vertical = FillGradient(1))
		{
			Pixels.Near(Color.Red, vertical.GetPixel(90, 0));
			Pixels.Near(Color.Blue, vertical.GetPixel(10, 99));
		}
	}

	[Fact]
	public void AlphaBlendDrawsTheBitmapAtItsPlaceWithTheConstantAlpha()
	{
		using (Bitmap target = new Bitmap(30, 30))
		using (Bitmap source = new Bitmap(10, 10))
		{
			using (Graphics graphics = Graphics.FromImage(source))
			{
				graphics.Clear(Color.Black);
			}
			using (Graphics graphics = Graphics.FromImage(target))
			{
				graphics.Clear(Color.White);
				GdiHelper.DrawAlphaBitmapPlatform(graphics, source, 128, 5, 5);
				graphics.FillRectangle(Brushes.Red, 20, 20, 2, 2);
			}
			Pixels.Near(Color.FromArgb(127, 127, 127), target.GetPixel(9, 9));
			Pixels.Near(Color.White, target.GetPixel(4, 4));
			Pixels.Near(Color.White, target.GetPixel(15, 15));
			Pixels.Near(Color.Red, target.GetPixel(20, 20));
		}
	}
}
