using System.Collections.Generic;
using System.Drawing;
using EvreRex;
using Xunit;

public class TouchListLiteTests
{
	[Fact]
	public void ShowsItsItemsWithImagesAndSelectsAndPressesOnClick()
	{
		TouchListLite lite = new TouchListLite { Dock = System.Windows.Forms.DockStyle.Fill };
		lite.ImageList.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Color.Blue) });
		lite.ImageList.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Color.Red) });
		lite.Items = new string[] { "0|Anna|online|1", "0|Bruno|away|-1" };
		List<string> events = new List<string>();
		lite.SelectedItemChanged += (s, e) => events.Add("changed " + lite.SelectedItemIndex);
		lite.SelectedItemPressed += (s, e) => events.Add("pressed " + lite.SelectedItemIndex);
		using (Ui.Show(lite))
		{
			System.Windows.Forms.Control rows = lite.Controls[0].Controls[0];
			using (Bitmap look = Ui.Snapshot(rows))
			{
				Pixels.Near(Color.Blue, look.GetPixel(16, 36 + 18));
				Pixels.Near(Color.Red, look.GetPixel(304, 18));
			}
			Ui.Click(rows, new Point(120, 36 + 18));
			Ui.Click(rows, new Point(120, 36 + 18));
			Assert.Equal(new[] { "changed 1", "pressed 1" }, events);
		}
	}
}
