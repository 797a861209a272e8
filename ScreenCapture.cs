/*
 * Copies a screen rectangle into a new bitmap with BitBlt on Windows CE, either returning the
 * bitmap or saving it as a BMP file. On any other platform the methods return early, doing nothing
 * or returning null. Each capture wraps the screen DC and the bitmap in Graphics objects, blits
 * between their HDCs, and releases both HDCs before the bitmap is used.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class ScreenCapture {
	[DllImport("coredll.dll")]
	internal static extern int BitBlt(IntPtr hdestDC,int x,
		int y, int nWidth, int nHeight,
		IntPtr hsrcDC, int xsrc, int ysrc, uint dwRop);
	[DllImport ("coredll.dll")]
	internal static extern IntPtr GetDC(IntPtr hwnd);
	[DllImport ("coredll.dll")]
	internal static extern int ReleaseDC(IntPtr hwnd, IntPtr dc);

	public static void SaveScreenRegion(string fileName, Rectangle rect)
	{
		if (Environment.OSVersion.Platform != PlatformID.WinCE)
			return;

		// GetDC with a zero window gives the DC for the whole screen; it is released at the end
		// with ReleaseDC.
		IntPtr hWnd = GetDC(IntPtr.Zero);
		using (Bitmap bitmap = new Bitmap(rect.Width, rect.Height))
		{
			using (Graphics graphics = Graphics.FromHdc(hWnd))
			{
				using (Graphics graphics2 = Graphics.FromImage(bitmap))
				{
					IntPtr dst = graphics2.GetHdc();
					IntPtr src = graphics.GetHdc();
					// The source offset is rect's top-left corner on screen and the destination is
					// the bitmap origin, so the bitmap holds exactly rect's area.
					BitBlt(
						dst,
						0, 0, 
						rect.Width, rect.Height, 
						src, 
						rect.Left, rect.Top, (uint)CopyPixelOperation.SourceCopy);
					graphics2.ReleaseHdc(dst);
					graphics.ReleaseHdc(src);
					bitmap.Save(fileName, ImageFormat.Bmp);
				}
			}
		}
		ReleaseDC(IntPtr.Zero, hWnd);
	}
	public static Bitmap CaptureScreen(System.Drawing.Rectangle rect)
	{
		if (Environment.OSVersion.Platform != PlatformID.WinCE)
			return null;

		// Zero makes CaptureRegion take the whole-screen DC.
		IntPtr scrDC = IntPtr.Zero;

		return CaptureRegion(scrDC,rect);
	}
	public static Bitmap CaptureRegion(IntPtr scrDC,System.Drawing.Rectangle rect)
	{
		if (Environment.OSVersion.Platform != PlatformID.WinCE)
			return null;

		// scrDC is passed to GetDC as a window handle and later to ReleaseDC, so the same value
		// must be used for both.
		IntPtr hWnd = GetDC(scrDC);

		Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
		using (Graphics graphics = Graphics.FromHdc(hWnd))
		{
			using (Graphics graphics2 = Graphics.FromImage(bitmap))
			{
				IntPtr dst = graphics2.GetHdc();
				IntPtr src = graphics.GetHdc();
				BitBlt(dst, 0, 0, 
					rect.Width, rect.Height, src, 
					rect.Left, rect.Top, (uint)CopyPixelOperation.SourceCopy);
				graphics2.ReleaseHdc(dst);
				graphics.ReleaseHdc(src);
			}
		}

		// A result other than 1 throws NativeException, and the bitmap already created is not
		// returned. On success the caller owns the bitmap.
		int res = ReleaseDC(scrDC,hWnd);
		if(res!=1) {
			throw new EvreRex.MessageBox.NativeException(ResourceStrings.GetString(1450932459));
		}

		return bitmap;
	}
}
