/*
 * Blends, copies, measures, resizes and draws bitmaps through GDI and System.Drawing. Alpha
 * blending uses the Windows CE AlphaBlend export or, on other platforms, the desktop path. That
 * path selects an HBITMAP made from the bitmap into a memory DC, blends it onto the target DC,
 * then restores and deletes what it created. Every HDC taken from a Graphics is released with
 * ReleaseHdc before the method returns normally.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

internal static class NativeGraphics {
	[DllImport("coredll.dll")]
	public static extern int BitBlt(
		IntPtr hDest, int xDest,int yDest, 
		int nWidth, int nHeight,
		IntPtr hSrc,  int xSrc, int ySrc, 
		uint dwRop);

	[DllImport("coredll.dll")]
	private static extern int AlphaBlend(
		IntPtr hDest, 
		int xDest, int yDest, 
		int nWidth, int nHeight,
		IntPtr hSrc, 
		int xSrc, int ySrc, 
		int nWidthSrc, int nHeightSrc, 
		ColorBytes bFunc);

	[DllImport("gdi32.dll")]
	private static extern bool GdiAlphaBlend(
		IntPtr hDest, 
		int xDest, int yDest, 
		int nWidth, int nHeight,
		IntPtr hSrc, 
		int xSrc, int ySrc, 
		int nWidthSrc, int nHeightSrc, 
		ColorBytes bFunc);

	// creates a memory device context compatible with the supplied one
	[DllImport("gdi32.dll", SetLastError=true)]
	private static extern IntPtr CreateCompatibleDC(IntPtr hDC);

	// delete device context (memory bitmap)
	[DllImport("gdi32.dll", SetLastError=true)]
	private static extern bool DeleteDC(IntPtr hDC);

	// select an object into compatible DC
	[DllImport("gdi32.dll", SetLastError=true)]
	private static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

	// delete GDI object
	[DllImport("gdi32.dll", SetLastError=true)]
	private static extern bool DeleteObject(IntPtr hObject);


	public static void DrawBitmapWithAlpha(Graphics graphic, Bitmap bitmap, int x, int y, byte alpha) {
		IntPtr dc = graphic.GetHdc();
		IntPtr memdc = CreateCompatibleDC(dc);
		// GetHbitmap creates a new GDI bitmap owned by this method. Selecting it saves the memory
		// DC's original object for restoring later.
		IntPtr oldBitmap = SelectObject(memdc, bitmap.GetHbitmap());
		// alpha is the constant opacity for the whole bitmap: 255 draws it opaque and 0 draws
		// nothing.
		GdiAlphaBlend(
			dc,x,y,bitmap.Width,bitmap.Height,
			memdc,0,0,bitmap.Width,bitmap.Height,
			new ColorBytes(0,0,alpha,0));

		// Selecting the original object back returns the HBITMAP made above. It must be deselected
		// before DeleteObject, because an object still selected into a DC cannot be deleted.
		IntPtr old = SelectObject(memdc, oldBitmap);
		DeleteObject(old);

		DeleteDC(memdc);

		graphic.ReleaseHdc(dc);
	}

	public static void DrawAlphaBlended(Graphics graphic, Bitmap bitmap, byte alpha, int x, int y) {
		ColorBytes blend=new ColorBytes(0,0,alpha,0);

		// On Windows CE the bitmap's own HDC, taken through Graphics.FromImage, is the blend
		// source, so no HBITMAP copy or memory DC is needed.
		if(Environment.OSVersion.Platform==PlatformID.WinCE) {
			using(Graphics graphics=Graphics.FromImage(bitmap)) {
				IntPtr dc=graphic.GetHdc();
				IntPtr bitmapDC=graphics.GetHdc();

				AlphaBlend(
					dc,x,y,bitmap.Width,bitmap.Height,
					bitmapDC, 0,0, bitmap.Width, bitmap.Height,blend);

				graphic.ReleaseHdc(dc);
				graphics.ReleaseHdc(bitmapDC);
			}
		}
		else {
			DrawBitmapWithAlpha(graphic,bitmap,x,y,alpha);
		}
	}

	/// <summary>
	/// Width and height are truncated to whole pixels, so 57.8 becomes 57. Any exception while
	/// measuring gives a fallback size of 20 by 20.
	/// </summary>
	public static Size MeasureTextSize(Control control,String text,Font font) {
		Size size;

		using(Graphics graphics=control.CreateGraphics()) {
			try {
				SizeF textSize=graphics.MeasureString(text,font);

				size=new Size((int) textSize.Width,(int) graphics.MeasureString(text,font).Height);
			}
			catch {
				size=new Size(20,20);
			}
		}

		return size;
	}

	/// <summary>
	/// Returns the same instance when the size already matches, otherwise a new scaled bitmap, so
	/// disposing the result after a no-op resize also disposes the input.
	/// </summary>
	public static Bitmap ResizeBitmap(Bitmap bitmap,Size size) {
		if(bitmap.Width==size.Width && bitmap.Height==size.Height) 
			return bitmap;

		Bitmap result=new Bitmap(size.Width,size.Height); 
		Graphics graphic=Graphics.FromImage(result);

		graphic.DrawImage(bitmap,new Rectangle(
			0,0,size.Width,size.Height),
			new Rectangle(0,0,bitmap.Width,bitmap.Height),
			GraphicsUnit.Pixel);

		graphic.Dispose();

		return result;
	}

	/// <summary>
	/// Copies width by height pixels from the source DC origin to the destination origin using a
	/// straight source copy, and returns BitBlt's result, which is nonzero on success.
	/// </summary>
	public static int CopyBits(IntPtr hdc,int width,int height,IntPtr hdcsrc) {
		return BitBlt(hdc, 0, 0, 
			width, height, hdcsrc, 0, 0, 
			(uint)CopyPixelOperation.SourceCopy);
	}

	/// <summary>
	/// Draws a rounded rectangle. Ellipses of size s sit in the four corners and are filled and
	/// outlined, and straight edges join their midpoints. The octagon through those midpoints is
	/// filled last, so it paints over the inner part of the corner outlines. For r=(0,0,100,40) and
	/// s=(10,10), the polygon starts at (5,1), (95,1), (100,5), (100,35).
	/// </summary>
	internal static void DrawRoundedBorder(Graphics gr, Pen penShadow, Color fillColor, Rectangle r, Size s) {
		Point[] points=new Point[8];
		points[0].X = r.Left + s.Width / 2;
		points[0].Y = r.Top + 1;

		points[1].X = r.Right  - s.Width / 2;
		points[1].Y = r.Top + 1;

		points[2].X = r.Right;
		points[2].Y = r.Top  + s.Height / 2;

		points[3].X = r.Right;
		points[3].Y = r.Bottom  - s.Height / 2;

		points[4].X = r.Right - s.Width / 2;
		points[4].Y = r.Bottom;

		points[5].X = r.Left + s.Width / 2;
		points[5].Y = r.Bottom;

		points[6].X = r.Left + 1;
		points[6].Y = r.Bottom - s.Height / 2;

		points[7].X = r.Left + 1;
		points[7].Y = r.Top + s.Height / 2;

		Brush brush=new SolidBrush(fillColor);

		gr.DrawLine(penShadow, r.Left  + s.Width / 2, r.Top, r.Right- s.Width / 2, r.Top );
		gr.FillEllipse( brush, r.Right - s.Width, r.Top , s.Width, s.Height);
		gr.DrawEllipse( penShadow, r.Right - s.Width, r.Top, s.Width, s.Height);

		gr.DrawLine(penShadow, 
			r.Right, r.Top  + s.Height / 2, 
			r.Right, r.Bottom - s.Height / 2);
		gr.FillEllipse( brush, r.Right - s.Width, r.Bottom - s.Height , s.Width, s.Height);
		gr.DrawEllipse( penShadow, r.Right - s.Width, r.Bottom - s.Height, s.Width, s.Height);

		gr.DrawLine(penShadow, 
			r.Right - s.Width / 2, r.Bottom, 
			r.Left + s.Width / 2, r.Bottom);
		gr.FillEllipse( brush, r.Left, r.Bottom - s.Height, s.Width, s.Height);
		gr.DrawEllipse( penShadow, r.Left, r.Bottom  - s.Height, s.Width, s.Height);

		gr.DrawLine(penShadow, 
			r.Left, r.Bottom - s.Height / 2, 
			r.Left, r.Top  + s.Height / 2);
		gr.FillEllipse( brush, r.Left, r.Top , s.Width, s.Height);
		gr.DrawEllipse( penShadow, r.Left, r.Top, s.Width, s.Height);

		gr.FillPolygon( brush, points );
	
		// The brush is created for this call only, so it is disposed here; penShadow stays owned
		// by the caller.
		brush.Dispose();
	}
}
