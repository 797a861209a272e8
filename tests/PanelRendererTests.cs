using System;
using System.Drawing;
using Xunit;
using InkColor = EvreRex.ToolBar.InkColor;

// The panel painter that MessageBox and ToolBar draw their panels, buttons and cursors with,
// through the GDI+ Graphics wrapper.
public class PanelRendererTests
{
	// As in a program, where controls build the renderers, System.Drawing starts GDI+ first: a
	// renderer that started it would shut it down under System.Drawing when released.
	static PanelRendererTests()
	{
		Pixels.Filled(Color.White).Dispose();
	}

	private delegate void Fill(Graphics g, Rectangle rect, float corner, InkColor colors, Color border, float width, GradientPainter.DitherMode mode);

	private static Bitmap Draw(Fill fill, InkColor colors, GradientPainter.DitherMode mode)
	{
		Bitmap bitmap = Pixels.Filled(Color.White, 100, 60);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			fill(g, new Rectangle(0, 0, 100, 60), 20f, colors, Color.Transparent, 1f, mode);
		}
		return bitmap;
	}

	private static void DrawNative(Bitmap bitmap, Action<NativeGraphics> draw)
	{
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			IntPtr hdc = g.GetHdc();
			using (NativeGraphics writer = new NativeGraphics((PointerHandle)hdc))
			{
				draw(writer);
			}
			g.ReleaseHdc(hdc);
		}
	}

	[Fact]
	public void PanelsRoundOnlyTheCornersOfTheirKind()
	{
		PanelRenderer painter = new PanelRenderer();
		InkColor colors = new InkColor { Color1 = Color.Red, Color4 = Color.Red };
		var panels = new[]
		{
			Tuple.Create<Fill, string>(painter.FillGradientRect, "TL TR"),
			Tuple.Create<Fill, string>(painter.FillGradientRectDirected, "BL BR"),
			Tuple.Create<Fill, string>(painter.FillGradientRectBlended, "TL BL"),
			Tuple.Create<Fill, string>(painter.FillGradientRoundRect, "TR BR"),
			Tuple.Create<Fill, string>(painter.FillGradientEllipse, "TL TR BL BR"),
		};
		foreach (var panel in panels)
		{
			using (Bitmap look = Draw(panel.Item1, colors, GradientPainter.DitherMode.Vertical))
			{
				string rounded = "";
				foreach (var corner in new[] { Tuple.Create("TL", 1, 1), Tuple.Create("TR", 98, 1), Tuple.Create("BL", 1, 58), Tuple.Create("BR", 98, 58) })
				{
					if (look.GetPixel(corner.Item2, corner.Item3).ToArgb() == Color.White.ToArgb())
					{
						rounded += (rounded.Length > 0 ? " " : "") + corner.Item1;
					}
				}
				Assert.Equal(panel.Item2, rounded);
				Pixels.Near(Color.Red, look.GetPixel(50, 30));
			}
		}
	}

	[Fact]
	public void GradientRunsAlongItsDirectionWithTheMiddleColoursAsBands()
	{
		PanelRenderer painter = new PanelRenderer();
		using (Bitmap vertical = Draw(painter.FillGradientEllipse, new InkColor { Color1 = Color.Red, Color4 = Color.Blue }, GradientPainter.DitherMode.Vertical))
		{
			Pixels.Near(Color.Red, vertical.GetPixel(50, 1));
			Pixels.Near(Color.Blue, vertical.GetPixel(50, 58));
		}
		using (Bitmap horizontal = Draw(painter.FillGradientEllipse, new InkColor { Color1 = Color.Red, Color4 = Color.Blue }, GradientPainter.DitherMode.Horizontal))
		{
			Pixels.Near(Color.Red, horizontal.GetPixel(1, 30));
			Pixels.Near(Color.Blue, horizontal.GetPixel(98, 30));
		}
		using (Bitmap bands = Draw(painter.FillGradientRect, new InkColor { Color1 = Color.Red, Color2 = Color.Yellow, Color3 = Color.Green, Color4 = Color.Blue }, GradientPainter.DitherMode.Vertical))
		{
			Pixels.Near(Color.Yellow, bands.GetPixel(50, 28));
			// A hard step: the next band starts green, with no red left.
			Color below = bands.GetPixel(50, 30);
			Assert.True(below.R < 16 && below.G > 96 && below.B < 32, below.ToString());
		}
	}

	[Fact]
	public void APaletteWhoseFirstStopIsPastZeroStartsWithASolidBand()
	{
		foreach (var mode in new[] { EvreRex.MessageBox.GradientFillDirection.TopToBottom, EvreRex.MessageBox.GradientFillDirection.LeftToRight })
		{
			ItemCollection palette = new ItemCollection { Mode = mode };
			palette.Add(new IndexedColor(20, Color.Red));
			palette.Add(new IndexedColor(100, Color.Blue));
			foreach (Action<NativeGraphics> fill in new Action<NativeGraphics>[] { w => w.FillRoundedRectangle(palette, new RectangleF(0, 0, 100, 100), 10f), w => w.FillGradientRoundedRectangle(palette, 0, 0, 100, 100, RoundedInkPainter.RoundedCorners.TopLeft, 10f) })
			{
				using (Bitmap look = Pixels.Filled(Color.White, 100, 100))
				{
					DrawNative(look, fill);
					// The first fifth is solid red, and the rest runs to blue at the far end.
					Pixels.Near(Color.Red, look.GetPixel(15, 15));
					Pixels.Near(Color.Blue, (int)mode == 0 ? look.GetPixel(50, 98) : look.GetPixel(98, 50));
				}
			}
		}
	}

	[Fact]
	public void ABandRoundedAtOneEndPaintsNothingOutsideItself()
	{
		using (Bitmap look = Pixels.Filled(Color.White, 20, 100))
		using (SolidFillBrush red = new SolidFillBrush(Color.Red))
		{
			DrawNative(look, writer => writer.FillBottomRoundedRect(red, 0f, 50f, 10f, 30f, 8f));
			Pixels.Near(Color.White, look.GetPixel(2, 40));
			Pixels.Near(Color.Red, look.GetPixel(5, 75));
		}
	}

	[Fact]
	public void TheManagedInkFillPaintsEveryColumnOfAnOddWidth()
	{
		using (Bitmap look = Pixels.Filled(Color.White, 41, 20))
		{
			using (Graphics g = Graphics.FromImage(look))
			{
				EvreRex.InkColor colors = new EvreRex.InkColor { Color1 = Color.Red, Color2 = Color.Red, Color3 = Color.Blue, Color4 = Color.Blue };
				RoundedInkPainter.FillCorners(g, new Rectangle(0, 0, 41, 20), 2, colors, Color.Transparent, GradientPainter.DitherMode.Horizontal);
			}
			Pixels.Near(Color.Blue, look.GetPixel(40, 10));
		}
	}

	[Fact]
	public void OutlineDrawsTheRoundedBorderOnly()
	{
		using (Bitmap look = Pixels.Filled(Color.White, 100, 60))
		{
			using (Graphics g = Graphics.FromImage(look))
			{
				new PanelRenderer().FillRectangle(g, new Rectangle(5, 5, 90, 50), 10f, Color.Black, 2f);
			}
			Pixels.Near(Color.Black, look.GetPixel(50, 5));
			Pixels.Near(Color.White, look.GetPixel(50, 30));
			Pixels.Near(Color.White, look.GetPixel(6, 6));
		}
	}
}
