using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;
using EvreRex.TransparentControls;
using Xunit;

public class TransparentControlsTests
{
	private static TForm Show(params Control[] controls)
	{
		TForm form = new TForm { ClientSize = new Size(200, 200), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), BackgroundImage = Pixels.Filled(Color.Red) };
		form.Controls.AddRange(controls);
		form.Show();
		Ui.Pump();
		return form;
	}

	[Fact]
	public void FormAndPanelDrawTheirBackgroundStretchedOrNotAndGiveItToTheirChildren()
	{
		TPanel panel = new TPanel { Location = new Point(100, 100), Size = new Size(80, 80), BackColor = Color.White, StretchBackground = false, BackgroundImage = Pixels.Filled(Color.Blue) };
		TLabel label = new TLabel { Location = new Point(0, 0), Size = new Size(60, 60), Text = "", BackColor = Color.White, ForeColor = Color.Black };
		panel.Controls.Add(label);
		using (TForm form = Show(panel))
		{
			using (Bitmap look = Ui.Snapshot(form))
			{
				Pixels.Near(Color.Red, look.GetPixel(50, 50));
				Pixels.Near(Color.Red, look.GetPixel(190, 30));
			}
			using (Bitmap look = Ui.Snapshot(panel))
			{
				Pixels.Near(Color.Blue, look.GetPixel(5, 5));
				Pixels.Near(Color.White, look.GetPixel(70, 50));
			}
			// The label blends its back colour over the panel's background at opacity 150.
			using (Bitmap look = Ui.Snapshot(label))
			{
				Pixels.Near(Color.FromArgb(150, 150, 255), look.GetPixel(5, 5));
				Pixels.Near(Color.White, look.GetPixel(50, 50));
			}
			form.StretchBackground = false;
			Ui.Pump();
			using (Bitmap look = Ui.Snapshot(form))
			{
				Pixels.Near(Color.Red, look.GetPixel(5, 5));
				Pixels.Near(form.BackColor, look.GetPixel(50, 50));
			}
		}
	}

	[Fact]
	public void GlassPanelAndPictureDrawOverTheParent()
	{
		TPanelVista glass = new TPanelVista { Location = new Point(10, 10), Size = new Size(80, 40), GradientBackground = new InkColor { Color1 = Color.Blue, Color4 = Color.Blue }, Radius = 10, Opacity = 255 };
		TPictureBox picture = new TPictureBox { Location = new Point(100, 10), Size = new Size(40, 40), ImageInDesignTime = Pixels.Filled(Color.Green) };
		using (TForm form = Show(glass, picture))
		{
			using (Bitmap look = Ui.Snapshot(glass))
			{
				Pixels.Near(Color.Red, look.GetPixel(0, 0));
				Pixels.Near(Color.Blue, look.GetPixel(40, 20));
			}
			// A new background of the form is drawn again by the panel over it.
			form.StretchBackground = false;
			glass.Opacity = 128;
			Ui.Pump();
			using (Bitmap look = Ui.Snapshot(glass))
			{
				Pixels.Near(Color.FromArgb(118, 116, 235), look.GetPixel(40, 20));
			}
			using (Bitmap look = Ui.Snapshot(picture))
			{
				Pixels.Near(Color.Green, look.GetPixel(5, 5));
				Pixels.Near(form.BackColor, look.GetPixel(35, 35));
			}
		}
	}

	[Fact]
	public void StretchedPicturesFillTheControlAndDisabledOnesWithoutADisabledImageKeepTheirImage()
	{
		TPictureBox picture = new TPictureBox { Location = new Point(100, 100), Size = new Size(40, 40), StretchImage = true, ImageInDesignTime = Pixels.Filled(Color.Green) };
		TImageButton button = new TImageButton { Location = new Point(10, 10), Size = new Size(60, 40), ImageDesignerNormal = Pixels.Filled(Color.Green, 60, 40), Enabled = false };
		using (Show(picture, button))
		{
			using (Bitmap look = Ui.Snapshot(picture))
			{
				Pixels.Near(Color.Green, look.GetPixel(5, 5));
				Pixels.Near(Color.Green, look.GetPixel(35, 35));
			}
			using (Bitmap look = Ui.Snapshot(button))
			{
				Pixels.Near(Color.Green, look.GetPixel(40, 30));
			}
		}
	}

	[Fact]
	public void ImageButtonDrawsItsImagesAndRaisesPressedAndClick()
	{
		TImageButton button = new TImageButton { Location = new Point(10, 10), Size = new Size(60, 40), ImageDesignerNormal = Pixels.Filled(Color.Green, 60, 40), ImageDesignerIcon = Pixels.Filled(Color.Yellow) };
		List<string> events = new List<string>();
		button.Pressed += (s, e) => events.Add("pressed");
		button.Click += (s, e) => events.Add("click");
		using (Show(button))
		{
			using (Bitmap look = Ui.Snapshot(button))
			{
				Pixels.Near(Color.Yellow, look.GetPixel(3, 3));
				Pixels.Near(Color.Green, look.GetPixel(40, 30));
			}
			Ui.Press(button, new Point(30, 20));
			Assert.Equal(new[] { "pressed" }, events);
			Ui.Release(button, new Point(30, 20));
			Assert.Equal(new[] { "pressed", "click" }, events);
		}
	}

	[Fact]
	public void VistaButtonLooksPressedWhileHeldAndRaisesPressed()
	{
		TVistaButton button = new TVistaButton { Location = new Point(10, 10), Size = new Size(80, 30), Text = "", Opacity = 255 };
		int pressed = 0;
		button.Pressed += (s, e) => pressed++;
		using (Show(button))
		{
			Color normal;
			using (Bitmap look = Ui.Snapshot(button))
			{
				normal = look.GetPixel(40, 15);
			}
			Ui.Press(button, new Point(40, 15));
			Assert.Equal(1, pressed);
			using (Bitmap look = Ui.Snapshot(button))
			{
				Pixels.Near(Color.FromArgb(57, 99, 175), look.GetPixel(40, 15));
				Assert.NotEqual(normal, look.GetPixel(40, 15));
			}
			Ui.Release(button, new Point(40, 15));
			using (Bitmap look = Ui.Snapshot(button))
			{
				Assert.Equal(normal, look.GetPixel(40, 15));
			}
		}
	}

	[Fact]
	public void CheckBoxTogglesOnClickAndShowsItsCheckedImage()
	{
		TCheckBox check = new TCheckBox { Location = new Point(10, 10), Size = new Size(30, 30), Text = "", ImageUnchecked = Pixels.Filled(Color.White), ImageChecked = Pixels.Filled(Color.Green) };
		int changes = 0;
		check.CheckStateChanged += (s, e) => changes++;
		using (Show(check))
		{
			Ui.Click(check, new Point(10, 10));
			Assert.True(check.Checked);
			Assert.Equal(1, changes);
			using (Bitmap look = Ui.Snapshot(check))
			{
				Pixels.Near(Color.Green, look.GetPixel(5, 5));
			}
			Ui.Click(check, new Point(10, 10));
			Assert.False(check.Checked);
			using (Bitmap look = Ui.Snapshot(check))
			{
				Pixels.Near(Color.White, look.GetPixel(5, 5));
			}
		}
	}

	[Fact]
	public void RadioButtonClickChecksItAndUnchecksItsSibling()
	{
		TRadioButton near = new TRadioButton { Location = new Point(10, 10), Size = new Size(30, 30), Text = "", Checked = true };
		TRadioButton far = new TRadioButton { Location = new Point(50, 10), Size = new Size(30, 30), Text = "" };
		using (Show(near, far))
		{
			Ui.Click(far, new Point(10, 10));
			Assert.True(far.Checked);
			Assert.False(near.Checked);
		}
	}
}
