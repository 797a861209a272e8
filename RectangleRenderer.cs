using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using EvreRex;
using GpStatus = GdiplusStatus;
using NativeHandlePair = GdiplusStartupOutput;
using GdiPlusState = GdiplusLoader;
using GdiPlusCallback = InteropHeader;
using InkGradient = ItemCollection;
using GradientStop = IndexedColor;
using RoundedCorners = RoundedInkPainter.RoundedCorners;
using GradientMode = EvreRex.MessageBox.GradientFillDirection;
using GradientOrientation = GradientPainter.DitherMode;
using Offset = FloatPoint;

/// <summary>
/// 以GDI+繪製墨跡外觀圖形，無法使用GDI+時改以一般繪圖方式繪製。
/// </summary>
internal sealed class RectangleRenderer
{
    private static NativeHandlePair startupOutput;
    private SmoothingMode renderQuality;

    /// <summary>
    /// Checked on every call; setting it before construction also skips GDI+ startup.
    /// </summary>
    internal static bool UseGdiFallback = false;
    /// <summary>
    /// Static, so one GDI+ session serves every instance in the process.
    /// </summary>
    private static IntPtr gdiPlusToken = IntPtr.Zero;
    private static int liveRenderers = 0;

    /// <summary>
    /// InkRenderer的建構式，必要時啟動GDI+。
    /// </summary>
    public RectangleRenderer()
    {
        if (UseGdiFallback)
        {
            return;
        }
        liveRenderers++;
        // Started only by the first instance; later instances reuse the token.
        if (gdiPlusToken == IntPtr.Zero)
        {
            GdiPlusState.StartupGdiplus(out gdiPlusToken, new GdiPlusCallback(), out startupOutput);
        }
    }

    /// <summary>
    /// 關閉GDI+。
    /// </summary>
    public void Release()
    {
        if (UseGdiFallback)
        {
            return;
        }
        // The shared session ends when the last instance is released; the next constructor
        // starts a new one.
        if (--liveRenderers > 0)
        {
            return;
        }
        if (gdiPlusToken != IntPtr.Zero)
        {
            GdiPlusState.ShutdownGdiplus(gdiPlusToken);
            gdiPlusToken = IntPtr.Zero;
        }
    }

    /// <summary>
    /// 設定繪圖品質。
    /// </summary>
    /// <param name="quality">繪圖品質</param>
    public void SetRenderMode(SmoothingMode quality)
    {
        // When GDI+ is unsupported, the quality stays at its default.
        if (GdiPlusState.GdiplusUnavailable)
        {
            return;
        }
        renderQuality = quality;
    }

    /// <summary>
    /// 繪製圓角外框。
    /// </summary>
    public void DrawBorder(Graphics graphics, Rectangle rect, float radius, Color color, float width)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            DrawBorderGdi(graphics, rect, radius, color, width);
            return;
        }
        DrawBorderGdiPlus(graphics, rect, radius, color, width);
    }

    private void DrawBorderGdi(Graphics graphics, Rectangle rect, float radius, Color color, float width)
    {
        // The plain path truncates the radius, for example 2.7 becomes 2.
        RoundedInkPainter.DrawBorder(graphics, rect, (int)radius, color, width);
    }

    private void DrawBorderGdiPlus(Graphics graphics, Rectangle rect, float radius, Color color, float width)
    {
        RectangleF bounds = rect;
        // The Graphics must not be used between GetHdc and ReleaseHdc.
        IntPtr hdc = graphics.GetHdc();
        using (NativeGraphics nativeGraphics = new NativeGraphics((PointerHandle)hdc))
        {
            nativeGraphics.SetSmoothingMode(renderQuality);
            using (NativePen pen = new NativePen(color, width))
            {
                nativeGraphics.DrawRoundedRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height, radius);
            }
        }
        graphics.ReleaseHdc(hdc);
    }

    /// <summary>
    /// 繪製左側圓角的墨跡圖形。
    /// </summary>
    public void DrawInkOutline(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            DrawInkOutlineGdi(graphics, rect, radius, inkColor, borderColor);
            return;
        }
        DrawInkOutlineGdiPlus(graphics, rect, radius, inkColor, borderColor);
    }

    private void DrawInkOutlineGdi(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        RoundedCorners corners = RoundedCorners.TopLeft | RoundedCorners.BottomLeft;
        GradientOrientation orientation = GradientOrientation.Vertical;
        RoundedInkPainter.FillRoundedInk(graphics, rect, (int)radius, corners, inkColor, borderColor, orientation);
    }

    private void DrawInkOutlineGdiPlus(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        RectangleF bounds = rect;
        IntPtr hdc = graphics.GetHdc();
        using (NativeGraphics nativeGraphics = new NativeGraphics((PointerHandle)hdc))
        {
            nativeGraphics.SetSmoothingMode(renderQuality);
            // Only Color1 and Color4 are used on this path; the middle colours and border colour
            // are ignored.
            nativeGraphics.FillShadedRoundedRectangle(bounds, inkColor.Color1, inkColor.Color4, radius);
        }
        graphics.ReleaseHdc(hdc);
    }

    /// <summary>
    /// 繪製右側圓角的墨跡圖形。
    /// </summary>
    public void DrawInkBevel(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            DrawInkBevelGdi(graphics, rect, radius, inkColor, borderColor);
            return;
        }
        DrawInkBevelGdiPlus(graphics, rect, radius, inkColor, borderColor);
    }

    private void DrawInkBevelGdi(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        RoundedCorners corners = RoundedCorners.TopRight | RoundedCorners.BottomRight;
        GradientOrientation orientation = GradientOrientation.Vertical;
        RoundedInkPainter.FillRoundedInk(graphics, rect, (int)radius, corners, inkColor, borderColor, orientation);
    }

    private void DrawInkBevelGdiPlus(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        RectangleF bounds = rect;
        IntPtr hdc = graphics.GetHdc();
        using (NativeGraphics nativeGraphics = new NativeGraphics((PointerHandle)hdc))
        {
            nativeGraphics.SetSmoothingMode(renderQuality);
            nativeGraphics.FillGradientRoundedRectangle(bounds, inkColor.Color1, inkColor.Color4, radius);
        }
        graphics.ReleaseHdc(hdc);
    }

    /// <summary>
    /// 繪製四角皆為圓角的墨跡圖形及外框。
    /// </summary>
    public void DrawInkStroke(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            DrawInkStrokeGdi(graphics, rect, radius, inkColor, borderColor);
            return;
        }
        DrawInkStrokeGdiPlus(graphics, rect, radius, inkColor, borderColor);
    }

    private void DrawInkStrokeGdi(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        RoundedInkPainter.FillAllCorners(graphics, rect, (int)radius, inkColor, borderColor);
    }

    private void DrawInkStrokeGdiPlus(Graphics graphics, Rectangle rect, float radius, InkColor inkColor, Color borderColor)
    {
        float penWidth = 1f;
        RectangleF bounds = rect;
        IntPtr hdc = graphics.GetHdc();
        using (NativeGraphics nativeGraphics = new NativeGraphics((PointerHandle)hdc))
        {
            // On Windows CE the fill is drawn without smoothing and only the outline is
            // antialiased.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                nativeGraphics.SetSmoothingMode(SmoothingMode.None);
            }
            else
            {
                nativeGraphics.SetSmoothingMode(renderQuality);
            }

            InkGradient gradient = CreateGradient(inkColor);
            nativeGraphics.FillRoundedRectangle(gradient, bounds, radius);

            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                nativeGraphics.SetSmoothingMode(SmoothingMode.AntiAlias);
            }

            // A transparent border colour skips the outline entirely.
            if (!Color.Transparent.Equals(borderColor))
            {
                using (NativePen pen = new NativePen(borderColor, penWidth))
                {
                    nativeGraphics.DrawRoundedRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height, radius);
                }
            }
        }
        graphics.ReleaseHdc(hdc);
    }

    /// <summary>
    /// 依墨跡色彩建立漸層，未設定的中間色彩略過。
    /// </summary>
    private InkGradient CreateGradient(InkColor inkColor)
    {
        InkGradient gradient = new InkGradient();
        gradient.Mode = GradientMode.LeftToRight;
        gradient.Add(new GradientStop(0, inkColor.Color1));
        if (!inkColor.Color2.Equals(Color.Empty))
        {
            // Stops at 49 and 50 one unit apart give a sharp change at the middle when both middle
            // colours are set. An empty colour drops its stop, leaving a plain two-colour blend.
            gradient.Add(new GradientStop(49, inkColor.Color2));
        }
        if (!inkColor.Color3.Equals(Color.Empty))
        {
            gradient.Add(new GradientStop(50, inkColor.Color3));
        }
        gradient.Add(new GradientStop(100, inkColor.Color4));
        return gradient;
    }

    /// <summary>
    /// 繪製直線。
    /// </summary>
    public void DrawLine(Graphics graphics, Color color, float x1, float y1, float x2, float y2, float width)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            using (Pen pen = new Pen(color, width))
            {
                // Coordinates are truncated, for example 3.9 becomes 3.
                graphics.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
            }
        }
        else
        {
            DrawLineGdiPlus(graphics, color, x1, y1, x2, y2, width);
        }
    }

    private void DrawLineGdiPlus(Graphics graphics, Color color, float x1, float y1, float x2, float y2, float width)
    {
        IntPtr hdc = graphics.GetHdc();
        using (NativeGraphics nativeGraphics = NativeGraphics.FromHdc((PointerHandle)hdc))
        {
            // Lines are always antialiased, whatever renderQuality holds.
            nativeGraphics.SetSmoothingMode(SmoothingMode.AntiAlias);
            using (NativePen pen = new NativePen(color, width))
            {
                nativeGraphics.DrawLine(pen, new IntPoint((int)x1, (int)y1), new IntPoint((int)x2, (int)y2));
            }
        }
        graphics.ReleaseHdc(hdc);
    }

    /// <summary>
    /// 填滿多邊形。
    /// </summary>
    public void FillPolygon(Graphics graphics, Color color, Point[] points)
    {
        if (UseGdiFallback || GdiPlusState.GdiplusUnavailable)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillPolygon(brush, points);
            }
        }
        else
        {
            IntPtr hdc = graphics.GetHdc();
            using (NativeGraphics nativeGraphics = NativeGraphics.FromHdc((PointerHandle)hdc))
            {
                // Points are copied to Offsets in the same order, keeping the polygon's winding.
                Offset[] offsets = new Offset[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    offsets[i] = new Offset(points[i].X, points[i].Y);
                }
                nativeGraphics.SetSmoothingMode(renderQuality);
                using (SolidFillBrush brush = new SolidFillBrush(color))
                {
                    nativeGraphics.FillPolygon(brush, offsets);
                }
            }
            graphics.ReleaseHdc(hdc);
        }
    }
}
