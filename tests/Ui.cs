using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// Drives controls on a shown form as a user does: mouse and key messages go through the
// control's own message handling (without a window manager nothing is the active window, so
// SendKeys has nowhere to go).
internal static class Ui
{
	private const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_MOUSEMOVE = 0x200;
	private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102;
	private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

	public static Form Show(params Control[] controls)
	{
		Form form = new Form { ClientSize = new Size(320, 240), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
		form.Controls.AddRange(controls);
		form.Show();
		Pump();
		return form;
	}

	public static void Pump()
	{
		for (int i = 0; i < 5; i++)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(20);
		}
	}

	private static void Send(Control control, int message, int wParam, int lParam)
	{
		WndProc.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)wParam, (IntPtr)lParam) });
	}

	private static void Send(Control control, int message, Point point, int buttons)
	{
		Send(control, message, buttons, (point.Y << 16) | (point.X & 0xFFFF));
	}

	public static void Press(Control control, Point point)
	{
		Cursor.Position = control.PointToScreen(point);
		Send(control, WM_LBUTTONDOWN, point, 1);
		Pump();
	}

	public static void Move(Control control, Point point)
	{
		Cursor.Position = control.PointToScreen(point);
		Send(control, WM_MOUSEMOVE, point, 1);
		Pump();
	}

	public static void Release(Control control, Point point)
	{
		Cursor.Position = control.PointToScreen(point);
		Send(control, WM_LBUTTONUP, point, 0);
		Pump();
	}

	public static void Click(Control control, Point point)
	{
		Press(control, point);
		Release(control, point);
	}

	// Types the text into the control, a key per character; '\r' is the Return key.
	public static void Type(Control control, string text)
	{
		control.Focus();
		Pump();
		foreach (char c in text)
		{
			int key = char.ToUpperInvariant(c);
			Send(control, WM_KEYDOWN, key, 1);
			Send(control, WM_CHAR, c, 1);
			Send(control, WM_KEYUP, key, unchecked((int)0xC0000001));
		}
		Pump();
	}

	public static void Key(Control control, Keys key)
	{
		Send(control, WM_KEYDOWN, (int)key, 1);
		Send(control, WM_KEYUP, (int)key, unchecked((int)0xC0000001));
		Pump();
	}

	public static Bitmap Snapshot(Control control)
	{
		Bitmap bitmap = new Bitmap(control.Width, control.Height);
		control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
		return bitmap;
	}
}
