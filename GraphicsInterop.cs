/*
 * Wraps GDI and Windows CE alpha blending, bitmap copying, bitmap scaling, text measuring and
 * rounded-rectangle drawing for Windows Forms code. DrawBitmapWithAlpha picks the native route by
 * platform: on Windows CE it blends straight between two Graphics HDCs, and elsewhere it hands off
 * to BlendBitmap. BlendBitmap builds a temporary memory DC around a GDI copy of the bitmap, blends
 * it with GdiAlphaBlend, then tears that DC down in reverse order. Each HDC taken with GetHdc is
 * released before its Graphics is used again.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#region Export Stuff

/// <summary>
/// Every helper is static and keeps no state, so calls share nothing beyond the Graphics, Bitmap
/// and handles passed in.
/// </summary>
internal static class GraphicsInterop
{
    #region export imported functions

    [DllImport("coredll.dll")]
    public static extern int BitBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSource, int xSrc, int ySrc, uint dwRop);

    #region Win32 - CE

    /// <summary>
    /// Used only on the Windows CE branch of DrawBitmapWithAlpha, where the source HDC comes from a
    /// Graphics over the bitmap.
    /// </summary>
    [DllImport("coredll.dll", EntryPoint = "AlphaBlend")]
    private extern static Int32 AlphaBlend(IntPtr hDest, int xDest, int yDest, int nDestWidth, int nDestHeight,
                                            IntPtr hSrc, int xSrc, int ySrc, int nSrcWidth, int nSrcHeight,
                                            NativeBlendFunction pixelFuction);
    #endregion

    #region Win32 - Desktop


    /// <summary>
    /// Takes the BlendFunction struct by value, so its four byte fields must keep the native field
    /// order.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern bool GdiAlphaBlend(IntPtr hDest, int nXOriginDest,
                        int nYOriginDest, int nWidthDest, int nHeightDest,
                        IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc,
                        int nWidthSrc, int nHeightSrc, BlendFunction blendFunction);
    #endregion

    #region Win32
    /// <summary>
    /// These four calls manage the temporary memory DC and bitmap selection in BlendBitmap.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true)]
    extern static IntPtr CreateCompatibleDC(IntPtr hDC);

    [DllImport("gdi32.dll", SetLastError = true)]
    extern static bool DeleteDC(IntPtr hObject);

    [DllImport("gdi32.dll", SetLastError = true)]
    extern static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

    [DllImport("gdi32.dll", SetLastError = true)]
    extern static bool DeleteObject(IntPtr hObject);
    #endregion

    #endregion

    /// <summary>
    /// This is some replacement for the AlphaBlend function of Win32 by P/Invoke of
    /// the GdiAlphaBlend function of gdi32.dll.
    /// </summary>
    /// <param name="destGraphics"></param>
    /// <param name="sourceImage"></param>
    /// <param name="xDest"></param>
    /// <param name="yDest"></param>
    public static void BlendBitmap(Graphics destGraphics, Bitmap sourceImage, int xDest, int yDest, byte opacity)
    {
        // While this HDC is held, destGraphics must not be drawn on; ReleaseHdc at the end gives
        // it back.
        IntPtr dc = destGraphics.GetHdc();
        IntPtr sourceDC = CreateCompatibleDC(dc);
        
        // GetHbitmap creates a new GDI bitmap that this method owns, so it is deleted once the
        // blend is done.
        IntPtr sourceHBitmap = sourceImage.GetHbitmap();

        // The previous selection is kept so it can be restored before the DC is deleted.
        IntPtr hOldBMP = SelectObject(sourceDC, sourceHBitmap);

        // The source and destination sizes are equal, so the bitmap is blended at 1:1 scale. The
        // constant alpha of opacity applies to the whole image, for example 128 for about half
        // strength, and the alpha format of 0 leaves per-pixel alpha unused.
        GdiAlphaBlend(dc, xDest, yDest,
                      sourceImage.Width, sourceImage.Height,
                      sourceDC, 0, 0,
                      sourceImage.Width, sourceImage.Height,
                      new BlendFunction(0, 0, opacity, 0));

        // Selecting the old object back returns the bitmap from GetHbitmap, which can only be
        // deleted once it is no longer selected.
        IntPtr hB = SelectObject(sourceDC, hOldBMP);
        DeleteObject(hB);

        DeleteDC(sourceDC);
        destGraphics.ReleaseHdc(dc);
    }

    /// <summary>
    /// On Windows CE this calls the AlphaBlend function of coredll.dll,
    /// otherwise BlendBitmap is used.
    /// </summary>
    /// <param name="destGraphics"></param>
    /// <param name="sourceImage"></param>
    /// <param name="xDest"></param>
    /// <param name="yDest"></param>
    public static void DrawBitmapWithAlpha(Graphics destGraphics, Bitmap sourceImage, byte opacity, int xDest, int yDest)
    {
        NativeBlendFunction pixelFuc = new NativeBlendFunction(0, 0, opacity, 0);
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            // The using block disposes sourceGraphics only after both HDCs are released inside it.
            using (Graphics sourceGraphics = Graphics.FromImage(sourceImage))
            {
                IntPtr destDC = destGraphics.GetHdc();
                IntPtr sourceDC = sourceGraphics.GetHdc();

                AlphaBlend(destDC, xDest, yDest,
                   sourceImage.Width, sourceImage.Height,
                   sourceDC, 0, 0,
                   sourceImage.Width, sourceImage.Height,
                   pixelFuc);

                destGraphics.ReleaseHdc(destDC);
                sourceGraphics.ReleaseHdc(sourceDC);
            }
        }
        else
        {
            BlendBitmap(destGraphics, sourceImage, xDest, yDest, opacity);
        }
    }

    public static System.Drawing.Size MeasureTextSize(Form frm, string s, Font font)
    {
        using (Graphics gra = frm.CreateGraphics())
        {
            try
            {
                // Both dimensions are truncated, so a measured width of 57.8 becomes 57.
                SizeF szF = gra.MeasureString(s, font);
                return new Size((int)szF.Width, (int)gra.MeasureString(s, font).Height);
            }
            catch
            {
                // Any failure while measuring yields a fixed 20 by 20 size rather than an
                // exception.
                return new Size(20, 20);
            }
        }
    }

    public static Bitmap ResizeBitmap(Bitmap bmp, Size siz)
    {
        // When the size already matches, the caller gets the same instance back, not a copy.
        // Disposing the result then also disposes the input.
        if (bmp.Width == siz.Width && bmp.Height == siz.Height)
        {
            return bmp;
        }
        Bitmap outPut = new Bitmap(siz.Width, siz.Height);
        Graphics graphics = Graphics.FromImage(outPut);
        // The whole source is stretched into the whole target, so aspect ratio is not kept. For
        // example, 100x50 resized to 50x50 squeezes the width by half.
        graphics.DrawImage(bmp, new Rectangle(0, 0, siz.Width, siz.Height),
            new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
        graphics.Dispose();
        return outPut;
    }

    public static int CopyBitmap(IntPtr hdc, int wid, int hgt, IntPtr hBit)
    {
        // Copies a wid by hgt block from the origin of the hBit DC to the origin of hdc, using a
        // fixed raster-operation code. The BitBlt result is passed back unchanged.
        return BitBlt(hdc, 0, 0, wid, hgt, hBit, 0, 0, 13369376);
    }

    #region DrawPill
    internal static void DrawRoundedRectangle(Graphics g, Pen pen, Color FillColor, Rectangle inRect, Size corn)
    {
        // These eight vertices form an octagon that joins the corner ellipses' edge midpoints.
        // With inRect (10,10,100,40) and corn 20x20, the first three are (20,11), (100,11) and
        // (110,20).
        Point[] points = new Point[8];

        points[0].X = inRect.Left + (corn.Width / 2);
        points[0].Y = inRect.Top + 1;

        points[1].X = inRect.Right - (corn.Width / 2);
        points[1].Y = inRect.Top + 1;

        points[2].X = inRect.Right;
        points[2].Y = inRect.Top + (corn.Height / 2);

        points[3].X = inRect.Right;
        points[3].Y = inRect.Bottom - (corn.Height / 2);

        points[4].X = inRect.Right - (corn.Width / 2);
        points[4].Y = inRect.Bottom;

        points[5].X = inRect.Left + (corn.Width / 2);
        points[5].Y = inRect.Bottom;

        // The top and left vertices are inset by one pixel so the later polygon fill stays off the
        // top and left border lines.
        points[6].X = inRect.Left + 1;
        points[6].Y = inRect.Bottom - (corn.Height / 2);

        points[7].X = inRect.Left + 1;
        points[7].Y = inRect.Top + (corn.Height / 2);

        Brush br = new SolidBrush(FillColor);

        g.DrawLine(pen, inRect.Left + (corn.Width / 2), inRect.Top, inRect.Right - (corn.Width / 2), inRect.Top);
        g.FillEllipse(br, inRect.Right - corn.Width, inRect.Top, corn.Width, corn.Height);
        g.DrawEllipse(pen, inRect.Right - corn.Width, inRect.Top, corn.Width, corn.Height);
        g.DrawLine(pen, inRect.Right, inRect.Top + (corn.Height / 2), inRect.Right, inRect.Bottom - (corn.Height / 2));
        g.FillEllipse(br, inRect.Right - corn.Width, inRect.Bottom - corn.Height, corn.Width, corn.Height);
        g.DrawEllipse(pen, inRect.Right - corn.Width, inRect.Bottom - corn.Height, corn.Width, corn.Height);
        g.DrawLine(pen, inRect.Right - (corn.Width / 2), inRect.Bottom, inRect.Left + (corn.Width / 2), inRect.Bottom);
        g.FillEllipse(br, inRect.Left, inRect.Bottom - corn.Height, corn.Width, corn.Height);
        g.DrawEllipse(pen, inRect.Left, inRect.Bottom - corn.Height, corn.Width, corn.Height);
        g.DrawLine(pen, inRect.Left, inRect.Bottom - (corn.Height / 2), inRect.Left, inRect.Top + (corn.Height / 2));
        g.FillEllipse(br, inRect.Left, inRect.Top, corn.Width, corn.Height);
        g.DrawEllipse(pen, inRect.Left, inRect.Top, corn.Width, corn.Height);

        // The polygon is filled last, over the inner halves of the ellipse outlines. Only their
        // outer arcs stay visible as the rounded corners.
        g.FillPolygon(br, points);
        br.Dispose();
    }
    #endregion

    /// <summary>
    /// The byte fields match the native blend-op, flags, constant-alpha and alpha-format layout in
    /// order, and the constructor assigns them in that same order.
    /// </summary>
    public struct BlendFunction
    {
        private byte blendOp;
        private byte blendFlags;
        private byte sourceConstantAlpha;
        private byte alphaFormat;

        public BlendFunction(byte ac, byte _b, byte _c, byte _d)
        {
            blendOp = ac;
            blendFlags = _b;
            sourceConstantAlpha = _c;
            alphaFormat = _d;
        }
    }
}
#endregion  /// OS functions

#region CE Stuff


/// <summary>
/// The implicit conversion lets a value of this type be passed wherever an IntPtr handle is
/// expected.
/// </summary>
struct DcHandle
{
    private IntPtr handle;
    public static implicit operator IntPtr(DcHandle o)
    {
        return o.handle;
    }
}

/// <summary>
/// Like DcHandle, this converts implicitly to the IntPtr it holds.
/// </summary>
struct GdiObjectHandle
{
    private IntPtr handle;
    public static implicit operator IntPtr(GdiObjectHandle o)
    {
        return o.handle;
    }
}

#endregion // CE STUFF
