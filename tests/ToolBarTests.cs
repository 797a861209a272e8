using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.ToolBar;
using Xunit;
using ToolBar = EvreRex.ToolBar.ToolBar;

public class ToolBarTests
{
	private static readonly Color[] Colors = { Color.Red, Color.Green, Color.Yellow, Color.Cyan, Color.Magenta, Color.Orange };

	// Six tools, four to a page of 80-pixel slots, on a blue form.
	private static ToolBar Show(out Form form)
	{
		ToolBar bar = new ToolBar { Dock = DockStyle.Bottom, Height = 60, Opacity = 100 };
		for (int i = 0; i < Colors.Length; i++)
		{
			bar.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Colors[i]) });
			bar.Tools.Add(new Tool { Text = "T" + i, ImageIndex = i, ImageSelectedIndex = i, StretchImage = false });
		}
		form = Ui.Show(bar);
		form.BackColor = Color.Blue;
		Ui.Pump();
		return bar;
	}

	[Fact]
	public void DrawsTheToolsOfThePageWithSeparatorsAndTheCursorOnTheSelectedOne()
	{
		ToolBar bar = Show(out Form form);
		using (form)
		{
			Color unselected;
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.Red, look.GetPixel(40, 12));
				Pixels.Near(Color.Green, look.GetPixel(120, 12));
				Pixels.Near(Color.Black, look.GetPixel(80, 30));
				unselected = look.GetPixel(90, 45);
			}
			bar.SelectedToolIndex = 1;
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.Green, look.GetPixel(120, 12));
				Pixels.Near(Color.FromArgb(153, 153, 153), look.GetPixel(90, 45));
				Assert.NotEqual(unselected, look.GetPixel(90, 45));
			}
		}
	}

	[Fact]
	public void ClicksSelectAToolAndPressItAgainButNotADisabledOne()
	{
		ToolBar bar = Show(out Form form);
		List<string> events = new List<string>();
		bar.SelectedToolIndexChanged += (s, e) => events.Add("selected " + bar.SelectedToolIndex);
		bar.SelectedToolPressedAgain += (s, e) => events.Add("again " + bar.SelectedToolIndex);
		bar.Tools[2].Enabled = false;
		using (form)
		{
			Ui.Click(bar, new Point(120, 30));
			Ui.Click(bar, new Point(120, 30));
			Ui.Click(bar, new Point(200, 30));
			Assert.Equal(new[] { "selected 1", "again 1" }, events);
			Assert.Equal(1, bar.SelectedToolIndex);
			// With rounded ends the slots start after the radius, and the fourth is drawn and hit.
			bar.Radius = 60;
			Ui.Click(bar, new Point(234, 30));
			Assert.Equal(3, bar.SelectedToolIndex);
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.Cyan, look.GetPixel(234, 12));
			}
		}
	}

	[Fact]
	public void SwipesTurnThePagesAndWrapOnlyWithContinuousScroll()
	{
		ToolBar bar = Show(out Form form);
		using (form)
		{
			Ui.Press(bar, new Point(300, 30));
			Ui.Release(bar, new Point(100, 30));
			Assert.Equal(1, bar.ActivePage);
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.Magenta, look.GetPixel(40, 12));
			}
			Ui.Press(bar, new Point(300, 30));
			Ui.Release(bar, new Point(100, 30));
			bar.Refresh();
			Assert.Equal(1, bar.ActivePage);
			bar.ContinuousScroll = true;
			Ui.Press(bar, new Point(300, 30));
			Ui.Release(bar, new Point(100, 30));
			bar.Refresh();
			Assert.Equal(0, bar.ActivePage);
			Ui.Press(bar, new Point(100, 30));
			Ui.Release(bar, new Point(300, 30));
			bar.Refresh();
			Assert.Equal(1, bar.ActivePage);
		}
	}

	[Fact]
	public void BackgroundIsTheGradientOrTheBackColourAtItsOpacity()
	{
		ToolBar bar = Show(out Form form);
		using (form)
		{
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.White, look.GetPixel(5, 0));
				Pixels.Near(Color.FromArgb(140, 140, 140), look.GetPixel(5, 4));
				Pixels.Near(Color.FromArgb(40, 40, 40), look.GetPixel(5, 56));
			}
			bar.Opacity = 50;
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.FromArgb(70, 70, 198), look.GetPixel(5, 4));
			}
			bar.UseGradientBackground = false;
			bar.BackColor = Color.Red;
			bar.Opacity = 100;
			using (Bitmap look = Ui.Snapshot(bar))
			{
				Pixels.Near(Color.Red, look.GetPixel(5, 30));
			}
		}
	}

	[Fact]
	public void DisposingAToolBarLeavesDrawingWorking()
	{
		ToolBar bar = Show(out Form form);
		using (form)
		{
			bar.Dispose();
			ToolBar other = new ToolBar { Dock = DockStyle.Bottom, Opacity = 100 };
			form.Controls.Add(other);
			Ui.Pump();
			using (Bitmap look = Ui.Snapshot(other))
			{
				Pixels.Near(Color.FromArgb(140, 140, 140), look.GetPixel(5, 4));
			}
		}
	}
}
