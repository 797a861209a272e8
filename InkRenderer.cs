/*
 * Paints rounded rectangles, outlines, lines, ellipses, circles and polygons onto a Graphics,
 * choosing on each call between a native GDI+ path on the Graphics' device context and a managed
 * System.Drawing or RoundedBorderPainter path. Each public drawing method tests skipNative and
 * GdiplusLoader.GdiplusUnavailable, then passes its arguments to a w-prefixed or d-prefixed helper
 * or draws inline. Every native helper takes the HDC, wraps it in a NativeGraphics, applies a
 * smoothing mode, draws with a NativePen or SolidBrushHandle, disposes them and releases the HDC.
 * A static token and instance count, shared by all renderers, keep GDI+ started from the first
 * constructor until the last ReleaseNative.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using EvreRex.SearchBox;
using HandlePair = GdiplusStartupOutput;
using GradientMode = GradientPainter.DitherMode;
using InkPalette = ItemCollection;
using InkMode = EvreRex.MessageBox.GradientFillDirection;
using CornerFlags = RoundedInkPainter.RoundedCorners;
using DeviceContext = PointerHandle;
using SolidBrushHandle = SolidFillBrush;

/// <summary>
/// Draws through native anti-aliased GDI+ on the device context when it can. It falls back to
/// managed System.Drawing when skipNative is set or GdiplusLoader.GdiplusUnavailable is true.
/// </summary>
internal sealed class InkRenderer
{
    /// <summary>
    /// Filled by StartupGdiplus together with gdiplusToken, and shared by every instance because it
    /// is static.
    /// </summary>
    private static HandlePair startupOutput;

    /// <summary>
    /// Per-instance mode used by the rounded-rectangle and polygon native paths. Until
    /// SetSmoothingMode stores a value it holds SmoothingMode.Default. The line, ellipse and circle
    /// paths force AntiAlias and never read it.
    /// </summary>
    private SmoothingMode smoothingMode;

    /// <summary>
    /// Static, so setting it moves every renderer to the managed paths and stops constructors and
    /// ReleaseNative from touching the shared count. It needs the same value at construction and at
    /// release, or increments and decrements stop pairing up.
    /// </summary>
    internal static bool skipNative = false;

    private static IntPtr gdiplusToken = IntPtr.Zero;
    /// <summary>
    /// Number of renderers constructed but not yet released. Example: two renderers give 2; the
    /// first ReleaseNative leaves 1 and returns, and the second reaches 0 and shuts GDI+ down.
    /// </summary>
    private static int liveRenderers = 0;

    public InkRenderer()
    {
        if (skipNative)
        {
            return;
        }
        // Counted before the token check, so each instance built with skipNative false is counted,
        // even when GDI+ is already running.
        liveRenderers++;
        // Only the first instance, or the first one after a full release, starts GDI+. Later
        // instances reuse the static token.
        if (gdiplusToken == IntPtr.Zero)
        {
            GdiplusLoader.StartupGdiplus(out gdiplusToken, new InteropHeader(), out startupOutput);
        }
    }

    /// <summary>
    /// Shuts down the shared token once every instance has called it. Zeroing the token lets a
    /// later constructor start it again.
    /// </summary>
    public void ReleaseNative()
    {
        if (skipNative)
        {
            return;
        }
        // Pre-decrement: the count drops before the test, so only the call that brings it to zero
        // goes on to shut down.
        if (--liveRenderers > 0)
        {
            return;
        }
        if (gdiplusToken != IntPtr.Zero)
        {
            GdiplusLoader.ShutdownGdiplus(gdiplusToken);
            gdiplusToken = IntPtr.Zero;
        }
    }

    /// <summary>
    /// The mode is ignored when native drawing is disabled, because the managed paths never read
    /// it.
    /// </summary>
    public void SetSmoothingMode(SmoothingMode mode)
    {
        if (GdiplusLoader.GdiplusUnavailable)
        {
            return;
        }
        smoothingMode = mode;
    }

    /// <summary>
    /// Builds the fill's colour stops in ascending order. Color1 always sits at position 0 and
    /// Color4 always at 100. Color2 at 49 and Color3 at 50 are added only when they are not equal
    /// to Color.Empty. With all four set there are four stops; with Color2 and Color3 empty there
    /// are just two, and the fill runs directly from Color1 to Color4.
    /// </summary>
    private InkPalette CreatePalette(InkColor color, InkMode mode)
    {
        InkPalette palette = new InkPalette();
        palette.Mode = mode;
        palette.Add(new IndexedColor(0, color.Color1));
        if (!color.Color2.Equals(Color.Empty))
        {
            palette.Add(new IndexedColor(49, color.Color2));
        }
        if (!color.Color3.Equals(Color.Empty))
        {
            palette.Add(new IndexedColor(50, color.Color3));
        }
        palette.Add(new IndexedColor(100, color.Color4));
        return palette;
    }

    public void DrawInk(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor, float pens, GradientMode mode)
    {
        // Both flags are read on every call, so a renderer changes path as soon as either flag
        // changes.
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            wDrawInk(g, rect, radius, color, pencolor, pens, mode);
        }
        else
        {
            dDrawInk(g, rect, radius, color, pencolor, pens, mode);
        }
    }

    private void wDrawInk(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor, float pens, GradientMode mode)
    {
        // The radius is truncated to int for the managed painter, so 4.8 becomes 4. The native
        // path keeps the fraction.
        RoundedBorderPainter.FillInkBorderAllCornersOriented(g, rect, (int)radius, color, pencolor, pens, mode);
    }

    private void dDrawInk(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor, float pens, GradientMode mode)
    {
        RectangleF rectangleF = (RectangleF)rect;
        // Between GetHdc and ReleaseHdc the Graphics itself is not drawn on. The using block
        // disposes the native graphics before ReleaseHdc hands the context back.
        IntPtr hdc = g.GetHdc();
        using (NativeGraphics graphics = new NativeGraphics((DeviceContext)hdc))
        {
            graphics.SetSmoothingMode(smoothingMode);
            InkPalette palette;
            // Only Vertical maps to TopToBottom. Horizontal, and any other mode value, falls
            // through to LeftToRight.
            if (mode == GradientMode.Vertical)
            {
                palette = CreatePalette(color, InkMode.TopToBottom);
            }
            else
            {
                palette = CreatePalette(color, InkMode.LeftToRight);
            }
            graphics.FillRoundedRectangle(palette, rectangleF, radius);
            // The outline is skipped only when the pen colour equals Color.Transparent. Any other
            // colour is stroked over the fill with width pens, using the same float rectangle and
            // radius.
            if (!Color.Transparent.Equals(pencolor))
            {
                using (NativePen pen = new NativePen(pencolor, pens))
                {
                    graphics.DrawRoundedRectangle(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
                }
            }
        }
        g.ReleaseHdc(hdc);
    }

    public void DrawOutline(Graphics g, Rectangle rect, float radius, Color color, float pens)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            wDrawOutline(g, rect, radius, color, pens);
        }
        else
        {
            dDrawOutline(g, rect, radius, color, pens);
        }
    }

    private void wDrawOutline(Graphics g, Rectangle rect, float radius, Color color, float pens)
    {
        // Same int truncation of the radius as in wDrawInk.
        RoundedBorderPainter.DrawBorderAllCorners(g, rect, (int)radius, color, pens);
    }

    private void dDrawOutline(Graphics g, Rectangle rect, float radius, Color color, float pens)
    {
        RectangleF rectangleF = (RectangleF)rect;
        IntPtr hdc = g.GetHdc();
        using (NativeGraphics graphics = new NativeGraphics((DeviceContext)hdc))
        {
            graphics.SetSmoothingMode(smoothingMode);
            using (NativePen pen = new NativePen(color, pens))
            {
                graphics.DrawRoundedRectangle(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height, radius);
            }
        }
        g.ReleaseHdc(hdc);
    }

    public void DrawShaded(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            wDrawShaded(g, rect, radius, color, pencolor);
        }
        else
        {
            dDrawShaded(g, rect, radius, color, pencolor);
        }
    }

    private void wDrawShaded(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        // Rounds only the corners flagged TopLeft and BottomLeft, with a fixed horizontal gradient
        // and a border width of 1f in pencolor.
        CornerFlags corners = CornerFlags.TopLeft | CornerFlags.BottomLeft;
        GradientMode mode = GradientMode.Horizontal;
        RoundedBorderPainter.FillInkBorder(g, rect, (int)radius, corners, color, pencolor, 1f, mode);
    }

    private void dDrawShaded(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        RectangleF rectangleF = (RectangleF)rect;
        IntPtr hdc = g.GetHdc();
        using (NativeGraphics graphics = new NativeGraphics((DeviceContext)hdc))
        {
            graphics.SetSmoothingMode(smoothingMode);
            // Only Color1 and Color4 are passed to the native fill, and no outline is stroked on
            // this path.
            graphics.FillShadedRoundedRectangle(rectangleF, color.Color1, color.Color4, radius);
        }
        g.ReleaseHdc(hdc);
    }

    public void DrawGradient(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            wDrawGradient(g, rect, radius, color, pencolor);
        }
        else
        {
            dDrawGradient(g, rect, radius, color, pencolor);
        }
    }

    private void wDrawGradient(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        // Counterpart of wDrawShaded: it rounds the corners flagged TopRight and BottomRight
        // instead of the left-hand ones.
        CornerFlags corners = CornerFlags.TopRight | CornerFlags.BottomRight;
        GradientMode mode = GradientMode.Horizontal;
        RoundedBorderPainter.FillInkBorder(g, rect, (int)radius, corners, color, pencolor, 1f, mode);
    }

    private void dDrawGradient(Graphics g, Rectangle rect, float radius, InkColor color, Color pencolor)
    {
        RectangleF rectangleF = (RectangleF)rect;
        IntPtr hdc = g.GetHdc();
        using (NativeGraphics graphics = new NativeGraphics((DeviceContext)hdc))
        {
            graphics.SetSmoothingMode(smoothingMode);
            // As in dDrawShaded, only Color1 and Color4 reach the native fill, and no outline is
            // drawn.
            graphics.FillGradientRoundedRectangle(rectangleF, color.Color1, color.Color4, radius);
        }
        g.ReleaseHdc(hdc);
    }

    public void DrawLine(Graphics g, Color pencolor, float x1, float y1, float x2, float y2, float pens)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            using (Pen pen = new Pen(pencolor, pens))
            {
                // Coordinates are truncated toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
                // The native path truncates the same way when it builds its IntPoint values.
                g.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
            }
        }
        else
        {
            dDrawLine(g, pencolor, x1, y1, x2, y2, pens);
        }
    }

    /// <summary>
    /// This native graphics is disposed before the HDC is released, like the ones in the
    /// rounded-rectangle paths.
    /// Anti-aliasing is forced on here, whatever smoothingMode is set to.
    /// </summary>
    private void dDrawLine(Graphics g, Color pencolor, float x1, float y1, float x2, float y2, float pens)
    {
        IntPtr hdc = g.GetHdc();
        NativeGraphics graphics = NativeGraphics.FromHdc((DeviceContext)hdc);
        graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
        using (NativePen pen = new NativePen(pencolor, pens))
        {
            graphics.DrawLine(pen, new IntPoint((int)x1, (int)y1), new IntPoint((int)x2, (int)y2));
        }
        graphics.Dispose();
        g.ReleaseHdc(hdc);
    }

    public void FillEllipse(Graphics g, Color color, Rectangle rect)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
            {
                g.FillEllipse(brush, rect);
            }
        }
        else
        {
            dFillEllipse(g, color, rect);
        }
    }

    /// <summary>
    /// Strokes an anti-aliased ellipse over the rectangle's full width and height. Unlike
    /// dDrawCircle, it does not reduce the rectangle to its shorter side.
    /// </summary>
    private void dDrawEllipse(Graphics g, Color color, Rectangle rect, float pens)
    {
        IntPtr hdc = g.GetHdc();
        NativeGraphics graphics = NativeGraphics.FromHdc((DeviceContext)hdc);
        graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
        using (NativePen pen = new NativePen(color, pens))
        {
            graphics.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
        graphics.Dispose();
        g.ReleaseHdc(hdc);
    }

    private void dFillEllipse(Graphics g, Color color, Rectangle rect)
    {
        IntPtr hdc = g.GetHdc();
        NativeGraphics graphics = NativeGraphics.FromHdc((DeviceContext)hdc);
        graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
        using (SolidBrushHandle brush = new SolidBrushHandle(color))
        {
            graphics.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
        }
        graphics.Dispose();
        g.ReleaseHdc(hdc);
    }

    public void DrawInkStroke(Graphics g, Rectangle rect, InkColor color, Color pencolor, float pens, GradientMode mode)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            // This fallback calls FillInkCornerTiles with the full rectangle and no radius. Only
            // the native branch squares the rectangle.
            RoundedBorderPainter.FillInkCornerTiles(g, rect, color, pencolor, pens, mode);
            return;
        }
        dDrawInkStroke(g, rect, color, pencolor, pens, mode);
    }

    public void DrawCircle(Graphics g, Color color, Rectangle rect, float pens)
    {
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            wDrawCircle(g, color, rect, pens);
        }
        else
        {
            dDrawCircle(g, color, rect, pens);
        }
    }

    private void dDrawCircle(Graphics g, Color color, Rectangle rect, float pens)
    {
        IntPtr hdc = g.GetHdc();
        NativeGraphics graphics = NativeGraphics.FromHdc((DeviceContext)hdc);
        graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
        using (NativePen pen = new NativePen(color, pens))
        {
            // Passes the shorter side, so a 30x20 rectangle passes 20, and on a tie Height is
            // used. X and Y stay at the rectangle's corner.
            if (rect.Height <= rect.Width)
            {
                graphics.DrawCircle(pen, rect.X, rect.Y, rect.Height);
            }
            else
            {
                graphics.DrawCircle(pen, rect.X, rect.Y, rect.Width);
            }
        }
        graphics.Dispose();
        g.ReleaseHdc(hdc);
    }

    private void wDrawCircle(Graphics g, Color color, Rectangle rect, float pens)
    {
        // Squares a copy to the shorter side, so 30x20 becomes 20x20 at the same X and Y, and
        // DrawEllipse therefore draws a circle.
        Rectangle rectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        if (rect.Height <= rect.Width)
        {
            rectangle.Width = rectangle.Height;
        }
        else
        {
            rectangle.Height = rectangle.Width;
        }
        using (Pen pen = new Pen(color, pens))
        {
            g.DrawEllipse(pen, rectangle);
        }
    }

    /// <summary>
    /// Squares rect to its shorter side at the same origin and uses half that side as the radius.
    /// The halving is integer division before conversion to float: 40x20 gives a 20x20 square with
    /// radius 10, while 15x30 gives 15x15 with radius 7, not 7.5.
    /// </summary>
    private void dDrawInkStroke(Graphics g, Rectangle rect, InkColor color, Color pencolor, float pens, GradientMode mode)
    {
        if (rect.Height <= rect.Width)
        {
            dDrawInk(g, new Rectangle(rect.X, rect.Y, rect.Height, rect.Height), rect.Height / 2, color, pencolor, pens, mode);
        }
        else
        {
            dDrawInk(g, new Rectangle(rect.X, rect.Y, rect.Width, rect.Width), rect.Width / 2, color, pencolor, pens, mode);
        }
    }

    /// <summary>
    /// The native path copies the integer points into float points, because the native fill takes
    /// FloatPoint. It uses the stored smoothingMode, not forced anti-aliasing.
    /// </summary>
    public void FillPolygon(Graphics g, Color color, Point[] points)
    {
        // The points array reaches the managed or the native call with no length or null check
        // here.
        if (skipNative || GdiplusLoader.GdiplusUnavailable)
        {
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
            {
                g.FillPolygon(brush, points);
            }
            return;
        }
        IntPtr hdc = g.GetHdc();
        using (NativeGraphics graphics = NativeGraphics.FromHdc((DeviceContext)hdc))
        {
            FloatPoint[] array = new FloatPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                array[i] = new FloatPoint(points[i].X, points[i].Y);
            }
            graphics.SetSmoothingMode(smoothingMode);
            using (SolidBrushHandle brush2 = new SolidBrushHandle(color))
            {
                graphics.FillPolygon(brush2, array);
            }
        }
        g.ReleaseHdc(hdc);
    }
}
