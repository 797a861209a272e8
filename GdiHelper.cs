/*
 * Draws bitmaps with a single constant alpha, copies pixels between device contexts, measures
 * text, resizes bitmaps and draws filled rounded borders, all through static methods that keep no
 * state between calls. The blend and copy paths check for Windows CE and call the coredll.dll
 * export there and the gdi32.dll export elsewhere, except DrawAlphaBitmap, which uses gdi32
 * directly. Methods that borrow an HDC from a Graphics release it before returning, and that
 * Graphics cannot draw until then.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

internal static class GdiHelper
{
	[DllImport("coredll.dll")]
	public static extern int BitBlt(
	IntPtr hdc,      // handle to destination device context
	int nXDest,     // x-coord of destination upper-left corner
	int nYDest,     // y-coord of destination upper-left corner
	int nWidth,     // width of destination rectangle
	int nHeight,    // height of destination rectangle
	IntPtr hdcSrc,   // handle to source device context
	int nXSrc,      // x-coordinate of source upper-left corner
	int nYSrc,      // y-coordinate of source upper-left corner
	uint dwRop      // raster operation code
	);

	[DllImport("gdi32.dll", EntryPoint = "BitBlt")]
	private static extern int GdiBitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

	#region Alpha Blending Functions
	/// <summary>
	/// Windows CE alpha blend, reached only from DrawAlphaBitmapPlatform; the desktop path goes
	/// through GdiAlphaBlend below.
	/// </summary>
	[DllImport("coredll.dll", EntryPoint = "AlphaBlend")]
	static extern private int AlphaBlend(
	IntPtr hDestDC,
	int destX,
	int destY,
	int width,
	int height,
	IntPtr hSrcDC,
	int xSrc,
	int ySrc,
	int srcWidth,
	int srcHeight,
	ArgbBytes blendFunction);

	[DllImport("gdi32.dll", EntryPoint = "GdiAlphaBlend")]
	static extern private bool GdiAlphaBlend(
	IntPtr hDestDC,
	int destX,
	int destY,
	int width,
	int height,
	IntPtr hSrcDC,
	int xSrc,
	int ySrc,
	int srcWidth,
	int srcHeight,
	ArgbBytes blendFunction);

	[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
	private static extern IntPtr CreateCompatibleDC(IntPtr hDc);

	[DllImport("gdi32.dll", EntryPoint = "DeleteDC", SetLastError = true)]
	private static extern bool DeleteDC(IntPtr hDc);

	[DllImport("gdi32.dll", EntryPoint = "SelectObject", SetLastError = true)]
	private static extern IntPtr SelectObject(IntPtr hDc, IntPtr hObject);

	[DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
	private static extern bool DeleteObject(IntPtr hObject);


	/// <summary>
	/// Blends the whole bitmap, at its own size, onto g at (x, y) with one alpha for every pixel,
	/// using gdi32 on any platform.
	/// </summary>
	public static void DrawAlphaBitmap(Graphics g, Bitmap bitmap, int x, int y, byte alpha)
	{
		IntPtr hDC = g.GetHdc();
		IntPtr mhDC = CreateCompatibleDC(hDC);
		// GetHbitmap makes a new GDI bitmap on each call; SelectObject puts it into the memory DC
		// and returns the bitmap the DC held before, which mHbmp keeps.
		IntPtr mHbmp = SelectObject(mhDC, bitmap.GetHbitmap());
		// alpha sits in the third byte of the blend argument, the slot BLENDFUNCTION uses for
		// constant source alpha: 255 draws opaque, 0 leaves the destination unchanged.
		GdiAlphaBlend(hDC, x, y, bitmap.Width, bitmap.Height, mhDC, 0, 0, bitmap.Width, bitmap.Height, new ArgbBytes(0, 0, alpha, 0));
		// Selecting the earlier bitmap back returns the GetHbitmap handle, so hbmpOld is that copy
		// and DeleteObject frees it; a bitmap still selected into a DC cannot be deleted, so this
		// swap has to come first.
		IntPtr hbmpOld = SelectObject(mhDC, mHbmp);
		DeleteObject(hbmpOld);
		DeleteDC(mhDC);
		g.ReleaseHdc(hDC);
	}

	/// <summary>
	/// Same blend as DrawAlphaBitmap, but alpha comes before x and y here; only Windows CE takes
	/// the coredll AlphaBlend path.
	/// </summary>
	public static void DrawAlphaBitmapPlatform(Graphics g, Bitmap bitmap, byte alpha, int x, int y)
	{
		ArgbBytes blendFunction = new ArgbBytes(0, 0, alpha, 0);

		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			// A Graphics on the bitmap gives an HDC with the bitmap already selected, so this path
			// needs no GetHbitmap copy or memory DC.
			using (Graphics tmpG = Graphics.FromImage(bitmap))
			{
				IntPtr hDC = g.GetHdc();
				IntPtr mhDC = tmpG.GetHdc();
				AlphaBlend(hDC, x, y, bitmap.Width, bitmap.Height, mhDC, 0, 0, bitmap.Width, bitmap.Height, blendFunction);
				g.ReleaseHdc(hDC);
				tmpG.ReleaseHdc(mhDC);
			}
		}
		else
		{
			DrawAlphaBitmap(g, bitmap, x, y, alpha);
		}
	}
	#endregion

	/// <summary>
	/// Measures on a temporary Graphics of the control; the cast truncates, so 45.7 by 13.2 becomes
	/// 45 by 13, and any exception yields 20 by 20.
	/// </summary>
	public static Size MeasureText(Control control, string txt, Font font)
	{
		using (Graphics g = control.CreateGraphics())
		{
			Size retVal;

			try
			{
				SizeF tmp = g.MeasureString(txt, font);
				retVal = new Size((int) (tmp.Width), (int) g.MeasureString(txt, font).Height);
			}
			catch
			{
				retVal = new Size(20, 20);
			}
			return retVal;
		}
	}

	/// <summary>
	/// Scales with DrawImage to exactly size; when the size already matches, the same instance
	/// comes back, so disposing the input would also dispose the result.
	/// </summary>
	public static Bitmap ResizeBitmap(Bitmap bitmap, Size size)
	{
		if (bitmap.Width == size.Width && bitmap.Height == size.Height)
		{
			return bitmap;
		}
		Bitmap bitmap2 = new Bitmap(size.Width, size.Height);
		Graphics graphics = Graphics.FromImage(bitmap2);
		graphics.DrawImage(bitmap, new Rectangle(0, 0, size.Width, size.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
		graphics.Dispose();
		return bitmap2;
	}

	/// <summary>
	/// Returns BitBlt's result, nonzero on success; width by height pixels go from the top-left of
	/// hSrcDC to the top-left of hDC.
	/// </summary>
	public static int CopyBitmap(IntPtr hDC, int width, int height, IntPtr hSrcDC)
	{
		// A straight copy of source pixels to the destination, starting at (0,0) in both DCs.
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			return GdiHelper.BitBlt(hDC, 0, 0, width, height, hSrcDC, 0, 0, (uint)CopyPixelOperation.SourceCopy);
		}
		return GdiBitBlt(hDC, 0, 0, width, height, hSrcDC, 0, 0, (uint)CopyPixelOperation.SourceCopy);
	}

	/// <summary>
	/// Fills and outlines four corner ellipses, joins them with edge lines, then fills an octagon
	/// over the middle with cadetBlue.
	/// </summary>
	internal static void DrawRoundedBorder(Graphics g, Pen pen, Color cadetBlue, Rectangle rectangle, Size round)
	{
		// Octagon through the ends of each corner ellipse: for rectangle (0,0,100,40) and round 10
		// by 10 it starts (5,1), (95,1), (100,5), (100,35).
		Point[] points = new Point[8];

		points[0].X = rectangle.Left + (round.Width / 2);
		points[0].Y = rectangle.Top + 1;

		points[1].X = rectangle.Right - (round.Width / 2);
		points[1].Y = rectangle.Top + 1;

		points[2].X = rectangle.Right;
		points[2].Y = rectangle.Top + (round.Height / 2);

		points[3].X = rectangle.Right;
		points[3].Y = rectangle.Bottom - (round.Height / 2);

		points[4].X = rectangle.Right - (round.Width / 2);
		points[4].Y = rectangle.Bottom;

		points[5].X = rectangle.Left + (round.Width / 2);
		points[5].Y = rectangle.Bottom;

		points[6].X = rectangle.Left + 1;
		points[6].Y = rectangle.Bottom - (round.Height / 2);

		points[7].X = rectangle.Left + 1;
		points[7].Y = rectangle.Top + (round.Height / 2);

		Brush solidBrush = new System.Drawing.SolidBrush(cadetBlue);

		g.DrawLine(pen, rectangle.Left + (round.Width / 2), rectangle.Top, rectangle.Right - (round.Width / 2), rectangle.Top);
		g.FillEllipse(solidBrush, rectangle.Right - round.Width, rectangle.Top, round.Width, round.Height);
		g.DrawEllipse(pen, rectangle.Right - round.Width, rectangle.Top, round.Width, round.Height);

		g.DrawLine(pen, rectangle.Right, rectangle.Top + (round.Height / 2), rectangle.Right, rectangle.Bottom - (round.Height / 2));
		g.FillEllipse(solidBrush, rectangle.Right - round.Width, rectangle.Bottom - round.Height, round.Width, round.Height);
		g.DrawEllipse(pen, rectangle.Right - round.Width, rectangle.Bottom - round.Height, round.Width, round.Height);

		g.DrawLine(pen, rectangle.Right - (round.Width / 2), rectangle.Bottom, rectangle.Left + (round.Width / 2), rectangle.Bottom);
		g.FillEllipse(solidBrush, rectangle.Left, rectangle.Bottom - round.Height, round.Width, round.Height);
		g.DrawEllipse(pen, rectangle.Left, rectangle.Bottom - round.Height, round.Width, round.Height);

		g.DrawLine(pen, rectangle.Left, rectangle.Bottom - (round.Height / 2), rectangle.Left, rectangle.Top + (round.Height / 2));
		g.FillEllipse(solidBrush, rectangle.Left, rectangle.Top, round.Width, round.Height);
		g.DrawEllipse(pen, rectangle.Left, rectangle.Top, round.Width, round.Height);

		// Filled last, the octagon covers the inner side of each corner ellipse outline, leaving
		// only the outer arcs visible.
		g.FillPolygon(solidBrush, points);
		solidBrush.Dispose();
	}
}
