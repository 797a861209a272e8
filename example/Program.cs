// The library's example: shows the control named by the argument on a form, with sample content
// made in code.
using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;
using EvreRex.TransparentControls;
using RowStyle = EvreRex.RowStyle;

internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		string name = args.Length > 0 ? args[0] : "";
		Form form = name == "TransparentControls" ? new TForm() : new Form();
		form.Text = name;
		form.ClientSize = new Size(320, 240);
		switch (name)
		{
			case "SearchBox":
				EvreRex.SearchBox.SearchBox search = new EvreRex.SearchBox.SearchBox { Location = new Point(10, 10), ShadowText = "Find a friend" };
				search.EnterPressed += (s, e) => form.Text = "Enter: " + search.Text;
				search.ClearClick += (s, e) => form.Text = "Clear";
				search.MagnifyingGlassClick += (s, e) => form.Text = "Magnifier";
				form.Controls.Add(search);
				form.Controls.Add(new Button { Text = "Other", Location = new Point(10, 60) });
				break;
			case "TouchList":
				form.Controls.Add(Friends(form));
				break;
			case "TouchListLite":
				TouchListLite lite = new TouchListLite { Dock = DockStyle.Fill };
				lite.ImageList.Images.Add(new TImage { ImageInDesigner = Picture(Color.SteelBlue, false) });
				lite.ImageList.Images.Add(new TImage { ImageInDesigner = Picture(Color.OrangeRed, true) });
				lite.Items = new string[] { "0|Anna|online|1", "0|Bruno|away|-1", "0|Carla|online|1", "0|Dario|busy|-1" };
				lite.SelectedItemChanged += (s, e) => form.Text = "Selected " + lite.SelectedItemIndex;
				lite.SelectedItemPressed += (s, e) => form.Text = "Pressed " + lite.SelectedItemIndex;
				form.Controls.Add(lite);
				break;
			case "TransparentControls":
				Transparent((TForm)form);
				break;
			case "MessageBox":
				Button ask = new Button { Text = "Ask", Location = new Point(10, 200) };
				ask.Click += (s, e) => form.Text = "Answer " + EvreRex.MessageBox.MessageBoxModal.Show(form, "Your friend Anna has sent you a photo. Do you want to open it now, keep it for later or delete it?", "New photo", EvreRex.MessageBox.MessageBoxButtons.YesNoCancel);
				form.Controls.Add(ask);
				EvreRex.MessageBox.MessageBox box = new EvreRex.MessageBox.MessageBox { Title = "Welcome", Text = "Anna is online.", Buttons = new string[] { "OK" } };
				box.Dismissed += (s, e) => form.Text = "Dismissed " + box.ClickedButtonIndex;
				form.Controls.Add(box);
				box.Show();
				break;
			case "ToolBar":
				EvreRex.ToolBar.ToolBar bar = new EvreRex.ToolBar.ToolBar { Dock = DockStyle.Bottom, Height = 60, ToolsPerPage = 4 };
				string[] names = { "Home", "Mail", "Chat", "Photos", "Music", "Setup" };
				Color[] colors = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Gold, Color.Orchid, Color.Gray };
				for (int i = 0; i < names.Length; i++)
				{
					bar.Images.Add(new EvreRex.ToolBar.TImage { ImageInDesigner = Picture(colors[i], i % 2 == 1) });
					bar.Tools.Add(new EvreRex.ToolBar.Tool { Text = names[i], ImageIndex = i, ImageSelectedIndex = i, StretchImage = false, ForeColor = Color.White, ForeColorSelected = Color.Yellow });
				}
				bar.SelectedToolIndexChanged += (s, e) => form.Text = "Selected " + bar.SelectedToolIndex;
				bar.SelectedToolPressedAgain += (s, e) => form.Text = "Again " + bar.SelectedToolIndex;
				form.Controls.Add(bar);
				break;
			default:
				Console.Error.WriteLine("usage: Example.exe SearchBox|TouchList|TouchListLite|TransparentControls|ToolBar|MessageBox");
				return;
		}
		Application.Run(form);
	}

	// A TouchList of friends: a picture, a name and a check box in each row, the selected row
	// taller, over a rounded frame.
	private static TouchList Friends(Form form)
	{
		TImageList images = new TImageList();
		images.Images.Add(new TImage { ImageInDesigner = Picture(Color.SteelBlue, false) });
		images.Images.Add(new TImage { ImageInDesigner = Box(false) });
		images.Images.Add(new TImage { ImageInDesigner = Box(true) });
		TouchList list = new TouchList { Dock = DockStyle.Fill };
		foreach (bool selected in new bool[] { false, true })
		{
			RowStyle style = new RowStyle { Name = selected ? "selected" : "normal", RowHeight = selected ? 48 : 36 };
			style.ItemStyles.Add(new ItemStyleRectangle { Name = "frame", DataType = RowItemType.RowItemRectangle, FillColor = Color.Transparent, BorderColor = Color.LightSteelBlue, Radius = 6 });
			style.ItemStyles.Add(new ItemStyleImage { Name = "picture", DataType = RowItemType.RowItemImage, Alignment = Alignment.MiddleLeft, MarginLeft = 6, MarginRight = 200 });
			style.ItemStyles.Add(new ItemStyleText { Name = "name", Alignment = Alignment.MiddleLeft, MarginLeft = 40, MarginRight = 40, ForeColor = selected ? Color.White : Color.Black });
			style.ItemStyles.Add(new ItemStyleCheckBox { Name = "check", DataType = RowItemType.RowItemCheckBox, Alignment = Alignment.MiddleRight, MarginLeft = 200, MarginRight = 8, TImageList = images, ImageIndexUnChecked = 1, ImageIndexChecked = 2 });
			list.RowStyles.Add(style);
		}
		bool[] checks = new bool[30];
		list.GatheringItemEvent += (s, e) =>
		{
			switch (e.RowItemStyle.Name)
			{
				case "picture": e.Item = new RowItemImage(images, 0); break;
				case "name": e.Item = new RowItemText("Friend " + (e.RowIndex + 1)); break;
				case "check": e.Item = new RowItemCheckBox(checks[e.RowIndex]); break;
				default: e.Item = new RowItemRectangle(); break;
			}
		};
		list.AllRowsCount = 30;
		list.SelectedIndexChanged += (s, e) => form.Text = "Selected " + list.SelectedIndex;
		list.SelectedItemPressed += (s, e) => form.Text = "Pressed " + list.SelectedIndex;
		list.EnterKeyPressed += (s, e) => form.Text = "Enter " + list.SelectedIndex;
		list.RowItemClicked += (s, e) =>
		{
			form.Text = "Clicked " + e.Name + " " + e.RowIndex;
			if (e.Name == "check")
			{
				checks[e.RowIndex] = ((RowItemCheckBox)list.Rows[e.RowIndex].Items["check"]).Checked;
			}
		};
		return list;
	}

	private static Bitmap Picture(Color color, bool round)
	{
		Bitmap bitmap = new Bitmap(24, 24);
		using (Graphics g = Graphics.FromImage(bitmap))
		using (Brush brush = new SolidBrush(color))
		{
			if (round)
			{
				g.FillEllipse(brush, 2, 2, 20, 20);
			}
			else
			{
				g.FillRectangle(brush, 2, 2, 20, 20);
			}
		}
		return bitmap;
	}

	private static Bitmap Box(bool ticked)
	{
		Bitmap bitmap = new Bitmap(20, 20);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.FillRectangle(Brushes.White, 1, 1, 17, 17);
			g.DrawRectangle(Pens.DimGray, 1, 1, 17, 17);
			if (ticked)
			{
				g.DrawLines(new Pen(Color.Green, 3), new Point[] { new Point(4, 10), new Point(8, 14), new Point(15, 4) });
			}
		}
		return bitmap;
	}

	// Transparent controls over a striped form: a panel with a label, a rounded glass panel, an
	// image button, a rounded button, a picture, a check box and two radio buttons.
	private static void Transparent(TForm form)
	{
		form.BackgroundImage = Stripes(160, 120);
		TPanel panel = new TPanel { Location = new Point(10, 10), Size = new Size(140, 70), BackgroundImage = Picture(Color.Khaki, false) };
		panel.Controls.Add(new TLabel { Location = new Point(10, 10), Size = new Size(120, 50), Text = "A label over the panel", ForeColor = Color.Navy, BackColor = Color.White });
		form.Controls.Add(panel);
		InkColor glass = new InkColor { Color1 = Color.LightSkyBlue, Color4 = Color.SteelBlue };
		form.Controls.Add(new TPanelVista { Location = new Point(170, 10), Size = new Size(140, 70), GradientBackground = glass, BorderColor = Color.Navy, Radius = 10, Opacity = 180 });
		TImageButton image = new TImageButton { Location = new Point(10, 90), Size = new Size(60, 40), ImageDesignerNormal = Picture(Color.SeaGreen, false), ImageDesignerIcon = Picture(Color.Gold, true) };
		image.Click += (s, e) => form.Text = "Image button";
		form.Controls.Add(image);
		TVistaButton vista = new TVistaButton { Location = new Point(80, 90), Size = new Size(90, 40), Text = "Vista", GradientBackground = glass };
		vista.Pressed += (s, e) => form.Text = "Vista button";
		form.Controls.Add(vista);
		form.Controls.Add(new TPictureBox { Location = new Point(180, 90), Size = new Size(40, 40), ImageInDesignTime = Picture(Color.OrangeRed, true) });
		TCheckBox check = new TCheckBox { Location = new Point(10, 150), Size = new Size(90, 24), Text = "Online", ImageUnchecked = Box(false), ImageChecked = Box(true) };
		check.CheckStateChanged += (s, e) => form.Text = "Checked " + check.Checked;
		form.Controls.Add(check);
		for (int i = 0; i < 2; i++)
		{
			TRadioButton radio = new TRadioButton { Location = new Point(110 + 100 * i, 150), Size = new Size(90, 24), Text = i == 0 ? "Near" : "Far", ImageUnchecked = Picture(Color.Silver, true), ImageChecked = Picture(Color.Crimson, true), Checked = i == 0 };
			radio.CheckStateChanged += (s, e) => form.Text = "Radio " + radio.Location.X + " " + radio.Checked;
			form.Controls.Add(radio);
		}
	}

	private static Bitmap Stripes(int width, int height)
	{
		Bitmap bitmap = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bitmap))
		using (Pen pen = new Pen(Color.LightSlateGray, 6))
		{
			g.Clear(Color.Lavender);
			for (int x = -height; x < width; x += 16)
			{
				g.DrawLine(pen, x, height, x + height, 0);
			}
		}
		return bitmap;
	}
}
