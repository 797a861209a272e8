using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.SearchBox;
using Xunit;

public class SearchBoxTests
{
	private static readonly Point X = new Point(220, 16), Magnifier = new Point(19, 16);

	private static Form Show(SearchBox search, out Button other)
	{
		search.Location = new Point(10, 10);
		other = new Button { Location = new Point(10, 60) };
		Form form = Ui.Show(search, other);
		other.Focus();
		Ui.Pump();
		return form;
	}

	[Fact]
	public void TypedTextIsSubmittedWithReturn()
	{
		SearchBox search = new SearchBox();
		string entered = null;
		search.EnterPressed += (s, e) => entered = search.Text;
		using (Show(search, out Button other))
		{
			Ui.Type(search.Controls[0], "hello\r");
			Assert.Equal("hello", entered);
			Assert.Equal("hello", search.Text);
		}
	}

	[Fact]
	public void HintShowsWhileTheBoxIsEmptyAndIsNoText()
	{
		SearchBox search = new SearchBox { ShadowText = "Find" };
		using (Show(search, out Button other))
		{
			Assert.Equal("", search.Text);
			Assert.Equal("Find", search.Controls[0].Text);
			Assert.Equal(search.ShadowTextColor, search.Controls[0].ForeColor);
			Ui.Type(search.Controls[0], "ab");
			Assert.Equal("ab", search.Text);
			search.Text = "";
			other.Focus();
			Ui.Pump();
			Assert.Equal("", search.Text);
			Assert.Equal("Find", search.Controls[0].Text);
			// Text set in code while the hint shows takes the box's own colour.
			search.Text = "abc";
			Assert.Equal(search.ForeColor, search.Controls[0].ForeColor);
		}
	}

	[Fact]
	public void ClickOnTheXClearsTheTextUnlessClearClickIsCancelled()
	{
		SearchBox search = new SearchBox();
		int clears = 0;
		bool cancel = true;
		search.ClearClick += (s, e) => { clears++; e.Cancel = cancel; };
		using (Show(search, out Button other))
		{
			search.Text = "abc";
			Ui.Click(search, X);
			Assert.Equal("abc", search.Text);
			cancel = false;
			Ui.Click(search, X);
			Assert.Equal(2, clears);
			Assert.Equal("", search.Text);
			// The X is drawn again on a new background colour.
			search.Text = "abc";
			search.BackColor = Color.Yellow;
			Ui.Pump();
			using (Bitmap look = Ui.Snapshot(search))
			{
				Pixels.Near(Color.Yellow, look.GetPixel(212, 9));
			}
		}
	}

	[Fact]
	public void ClickOnTheMagnifierRaisesMagnifyingGlassClickOnly()
	{
		SearchBox search = new SearchBox();
		int magnifier = 0, clears = 0;
		search.MagnifyingGlassClick += (s, e) => magnifier++;
		search.ClearClick += (s, e) => clears++;
		using (Show(search, out Button other))
		{
			search.Text = "abc";
			Ui.Click(search, Magnifier);
			Assert.Equal(1, magnifier);
			Assert.Equal(0, clears);
			Assert.Equal("abc", search.Text);
		}
	}

	[Fact]
	public void DrawsTheGradientFrameAndTheRoundedBoxWithItsBorder()
	{
		SearchBox search = new SearchBox { BorderColor = Color.Red };
		using (Show(search, out Button other))
		using (Bitmap look = Ui.Snapshot(search))
		{
			Pixels.Near(Color.Silver, look.GetPixel(2, 18));
			Pixels.Near(Color.FromArgb(106, 131, 157), look.GetPixel(237, 18));
			Pixels.Near(Color.White, look.GetPixel(120, 7));
			Pixels.Near(Color.Red, look.GetPixel(120, 5));
			// A taller box gets a larger font, and the font it replaces is released.
			Font font = search.Controls[0].Font;
			search.Height = 48;
			search.Refresh();
			Assert.NotSame(font, search.Controls[0].Font);
			Assert.Throws<ArgumentException>(() => font.ToHfont());
			search.Height = 36;
			search.BackgroundColors.Color1 = Color.Green;
			search.BorderColor = Color.Transparent;
			Ui.Pump();
			using (Bitmap changed = Ui.Snapshot(search))
			{
				Pixels.Near(Color.Green, changed.GetPixel(2, 18));
				Pixels.Near(Color.White, changed.GetPixel(120, 5));
			}
			// Four colours: two gradients that meet in the middle.
			search.BackgroundColors.Color2 = Color.Red;
			search.BackgroundColors.Color3 = Color.Blue;
			Ui.Pump();
			using (Bitmap bands = Ui.Snapshot(search))
			{
				Pixels.Near(Color.Red, bands.GetPixel(116, 2));
				Pixels.Near(Color.Blue, bands.GetPixel(124, 2));
				Pixels.Near(Color.FromArgb(106, 131, 157), bands.GetPixel(237, 18));
			}
		}
	}
}
