using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;
using Xunit;
using RowStyle = EvreRex.RowStyle;

public class TouchListTests
{
	// Rows of 36 pixels (48 when selected): a frame, a blue picture, a name and a check box.
	private static TouchList Friends(int count, out TImageList images)
	{
		TImageList list = images = new TImageList();
		images.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Color.Blue) });
		images.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Color.Red) });
		images.Images.Add(new TImage { ImageInDesigner = Pixels.Filled(Color.Green) });
		TouchList touch = new TouchList { Dock = DockStyle.Fill };
		foreach (bool selected in new bool[] { false, true })
		{
			RowStyle style = new RowStyle { RowHeight = selected ? 48 : 36 };
			style.ItemStyles.Add(new ItemStyleRectangle { Name = "frame", DataType = RowItemType.RowItemRectangle, FillColor = Color.Transparent, BorderColor = Color.Black });
			style.ItemStyles.Add(new ItemStyleImage { Name = "picture", DataType = RowItemType.RowItemImage, Alignment = Alignment.MiddleLeft, MarginLeft = 6, MarginRight = 200 });
			style.ItemStyles.Add(new ItemStyleText { Name = "name", Alignment = Alignment.MiddleLeft, MarginLeft = 40, MarginRight = 120 });
			style.ItemStyles.Add(new ItemStyleCheckBox { Name = "check", DataType = RowItemType.RowItemCheckBox, Alignment = Alignment.MiddleRight, MarginLeft = 200, MarginRight = 10, TImageList = images, ImageIndexUnChecked = 1, ImageIndexChecked = 2 });
			touch.RowStyles.Add(style);
		}
		touch.GatheringItemEvent += (s, e) =>
		{
			switch (e.RowItemStyle.Name)
			{
				case "picture": e.Item = new RowItemImage(list, 0); break;
				case "name": e.Item = new RowItemText("Friend " + e.RowIndex); break;
				case "check": e.Item = new RowItemCheckBox(false); break;
				default: e.Item = new RowItemRectangle(); break;
			}
		};
		touch.AllRowsCount = count;
		return touch;
	}

	[Fact]
	public void ShowsTheGatheredRowsOverTheGradientWithTheCursorOnTheSelectedRow()
	{
		TouchList list = Friends(20, out TImageList images);
		using (Ui.Show(list))
		using (Bitmap look = Ui.Snapshot(list.Controls[0]))
		{
			Assert.Equal(20, list.AllRowsCount);
			Assert.IsType<RowItemText>(list.Rows[1].Items["name"]);
			Assert.Equal("Friend 1", ((RowItemText)list.Rows[1].Items["name"]).Text);
			Pixels.Near(Color.Blue, look.GetPixel(16, 48 + 18));
			Pixels.Near(Color.Red, look.GetPixel(300, 48 + 18));
			Pixels.Near(Color.White, look.GetPixel(20, 48 + 33));
			Pixels.Near(Color.LightBlue, look.GetPixel(314, 48 + 33));
			// The selected row 0 carries the cursor gradient.
			Pixels.Near(Color.FromArgb(0, 64, 128), look.GetPixel(120, 24));
		}
	}

	[Fact]
	public void AFrameRadiusReadAndAssignedBackOnAScaledScreenStaysTheSame()
	{
		SizeF scale = RowPanel.ScaleFactor;
		RowPanel.ScaleFactor = new SizeF(1.5f, 1.5f);
		try
		{
			ItemStyleRectangle frame = new ItemStyleRectangle { Radius = 4 };
			frame.Radius = frame.Radius;
			Assert.Equal(4f, frame.Radius);
		}
		finally
		{
			RowPanel.ScaleFactor = scale;
		}
	}

	[Fact]
	public void ClicksSelectAndPressTheRowAndKeysMoveTheSelection()
	{
		TouchList list = Friends(20, out TImageList images);
		List<string> events = new List<string>();
		list.SelectedIndexChanged += (s, e) => events.Add("selected " + list.SelectedIndex + " " + e.Selection);
		list.SelectedItemPressed += (s, e) => events.Add("pressed " + list.SelectedIndex);
		list.EnterKeyPressed += (s, e) => events.Add("enter " + list.SelectedIndex);
		using (Ui.Show(list))
		{
			Control rows = list.Controls[0];
			Ui.Click(rows, new Point(120, 48 + 36 + 18));
			Ui.Click(rows, new Point(120, 36 + 36 + 24));
			rows.Focus();
			Ui.Key(rows, Keys.Down);
			Ui.Key(rows, Keys.Up);
			Ui.Key(rows, Keys.Up);
			Ui.Key(rows, Keys.Return);
			Assert.Equal(new[] { "selected 2 ByMouse", "pressed 2", "selected 3 ByKeyboard", "selected 2 ByKeyboard", "selected 1 ByKeyboard", "enter 1" }, events);
		}
	}

	[Fact]
	public void ATapThatEndsBelowTheLastRowSelectsNothing()
	{
		TouchList list = Friends(3, out TImageList images);
		using (Ui.Show(list))
		{
			Control rows = list.Controls[0];
			Ui.Press(rows, new Point(120, 48 + 36 + 31));
			Ui.Release(rows, new Point(120, 48 + 36 + 38));
			Assert.Equal(0, list.SelectedIndex);
		}
	}

	[Fact]
	public void ClickOnACheckBoxTogglesItAndRaisesRowItemClicked()
	{
		TouchList list = Friends(20, out TImageList images);
		string clicked = null;
		list.RowItemClicked += (s, e) => clicked = e.Name + " " + e.RowIndex;
		using (Ui.Show(list))
		{
			Ui.Click(list.Controls[0], new Point(290, 48 + 18));
			Assert.Equal("check 1", clicked);
			Assert.True(((RowItemCheckBox)list.Rows[1].Items["check"]).Checked);
			using (Bitmap look = Ui.Snapshot(list.Controls[0]))
			{
				Pixels.Near(Color.Green, look.GetPixel(300, 36 + 24));
			}
		}
	}

	[Fact]
	public void DraggingScrollsTheRows()
	{
		TouchList list = Friends(40, out TImageList images);
		using (Ui.Show(list))
		{
			Control rows = list.Controls[0];
			Ui.Press(rows, new Point(120, 200));
			for (int y = 180; y >= 20; y -= 20)
			{
				Ui.Move(rows, new Point(120, y));
			}
			Ui.Release(rows, new Point(120, 20));
			Assert.True(list.listCore.GetTopRow() >= 4, "top row " + list.listCore.GetTopRow());
			Assert.Equal(0, list.SelectedIndex);
		}
	}

	public class Friend
	{
		public string Name { get; set; }
		public bool Online { get; set; }
	}

	[Fact]
	public void BoundListShowsItsItemsAndTakesCheckBoxChangesBack()
	{
		BindingList<Friend> friends = new BindingList<Friend> { new Friend { Name = "Anna", Online = true }, new Friend { Name = "Bruno" } };
		TouchList list = new TouchList { Dock = DockStyle.Fill };
		foreach (bool selected in new bool[] { false, true })
		{
			RowStyle style = new RowStyle { RowHeight = 36 };
			style.ItemStyles.Add(new ItemStyleText { Name = "label", DisplayMember = "Name", MarginRight = 120 });
			style.ItemStyles.Add(new ItemStyleCheckBox { Name = "online", DataType = RowItemType.RowItemCheckBox, DisplayMember = "Online", MarginLeft = 200 });
			list.RowStyles.Add(style);
		}
		using (Ui.Show(list))
		{
			list.DataSource = friends;
			Ui.Pump();
			Assert.Equal(2, list.AllRowsCount);
			Assert.Equal("Bruno", ((RowItemText)list.Rows[1].Items["label"]).Text);
			Assert.True(((RowItemCheckBox)list.Rows[0].Items["online"]).Checked);
			Ui.Click(list.Controls[0], new Point(250, 36 + 18));
			Assert.True(friends[1].Online);
			friends.Add(new Friend { Name = "Carla" });
			friends.Add(new Friend { Name = "Dario" });
			friends.Insert(0, new Friend { Name = "Zoe" });
			friends.RemoveAt(1);
			Ui.Pump();
			Assert.Equal(4, list.AllRowsCount);
			Assert.Equal(new[] { "Zoe", "Bruno", "Carla", "Dario" }, Labels(list, 4));
			// Past the drawn rows: a delete there, then a jump to a row and a click on its check box.
			BindingList<Friend> many = new BindingList<Friend>();
			for (int i = 0; i < 30; i++)
			{
				many.Add(new Friend { Name = "F" + i });
			}
			list.DataSource = many;
			Ui.Pump();
			many.RemoveAt(25);
			Assert.Equal(29, list.AllRowsCount);
			list.SelectedIndex = 25;
			Ui.Pump();
			Ui.Click(list.Controls[0], new Point(250, 240 - 18));
			Assert.True(many[25].Online);
		}
	}

	private static string[] Labels(TouchList list, int count)
	{
		string[] labels = new string[count];
		for (int i = 0; i < count; i++)
		{
			labels[i] = ((RowItemText)list.Rows[i].Items["label"]).Text;
		}
		return labels;
	}

	[Fact]
	public void FewerRowsAfterScrollingAreShownWithTheSelectionWithinThem()
	{
		TouchList list = Friends(40, out TImageList images);
		using (Ui.Show(list))
		{
			list.SelectedIndex = 35;
			list.AllRowsCount = 3;
			Ui.Pump();
			using (Bitmap look = Ui.Snapshot(list.Controls[0]))
			{
				Pixels.Near(Color.Blue, look.GetPixel(16, 18));
			}
			Ui.Key(list.Controls[0], Keys.Up);
			Assert.Equal(1, list.SelectedIndex);
		}
	}

	[Fact]
	public void ARowWithoutItemOrWithTwoItemsOfOneNameIsRefused()
	{
		TouchList list = new TouchList();
		RowStyle style = new RowStyle();
		style.ItemStyles.Add(new ItemStyleText { Name = "name" });
		list.RowStyles.Add(style);
		list.RowStyles.Add(style);
		list.AllRowsCount = 1;
		Assert.Throws<ArgumentNullException>(() => list.CreateRow(0));
		list.GatheringItemEvent += (s, e) => e.Item = new RowItemText("x");
		style.ItemStyles.Add(new ItemStyleText { Name = "name" });
		Assert.Throws<ArgumentException>(() => list.CreateRow(0));
	}
}
