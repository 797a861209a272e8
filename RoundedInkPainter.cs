/*
 * Draws and fills rectangles whose chosen corners are rounded. Each rounded corner is approximated
 * by a chain of integer points on a quarter circle, and the chains are joined into one polygon.
 * DrawBorder and DrawCornerBorder outline that polygon with a pen. FillAllCorners, FillCorners and
 * FillRoundedInk first paint gradients into a small texture bitmap, tile it over the polygon
 * through a TextureBrush, then optionally outline it. The DitherMode policy sets the texture's
 * shape, and the gradient helpers shift their bands by the rectangle's position modulo its size so
 * the tiled pattern lines up with the rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using EvreRex;

/// <summary>
/// Класс-обертка для функций рисования, объединены в класс для удобства
/// </summary>
internal static class RoundedInkPainter
{
    /// <summary>
    /// Определяет сторону тексутуры, по которой необходимо отрисоввать узор
    /// </summary>
    internal enum RoundedCorners
    {
        /// <summary>
        /// Отрисовывается левая и верхняя сторона
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// Отрисовывается правая и верхняя сторона
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// Отрисовывается правая и нижняя сторона
        /// </summary>
        BottomRight = 8,

        /// <summary>
        /// Отрисовывается левая и нижняя сторона
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// The two corners of one side, and all four.
        /// </summary>
        Top = TopLeft | TopRight,
        /// <summary>
        /// The combined values are bit masks: Top is 3, Bottom is 12, Left is 5, Right is 10 and
        /// All is 15. The drawing code tests each corner bit separately, so any mix of corners is
        /// allowed.
        /// </summary>
        Bottom = BottomLeft | BottomRight,
        Left = TopLeft | BottomLeft,
        Right = TopRight | BottomRight,
        All = Top | Bottom
    }

    #region DrawBorder: Отрисовка прямоугольника с закругленными углами

    /// <summary>
    /// Отрисовывает прямоугольник с закругленными углами заданного радиуса
    /// </summary>
    /// <param name="graphics">Поверхность рисования</param>
    /// <param name="rectangle">Прямоугольник для отрисовки</param>
    /// <param name="radius">Радиус закругления углов</param>
    /// <param name="penColor">Цвет линий</param>
    internal static void DrawBorder(Graphics graphics, Rectangle rectangle, int radius, Color penColor, float penThickness)
    {
        // These four flags add up to 15, the same value as RoundedCorners.All, so every corner is
        // rounded.
        RoundedCorners side = RoundedCorners.BottomLeft |
                            RoundedCorners.TopLeft |
                            RoundedCorners.BottomRight |
                            RoundedCorners.TopRight;
        DrawCornerBorder(graphics, rectangle, radius, side, penColor, penThickness);
    }

    /// <summary>
    /// Отрисовывает прямоугольник с закругленными углами заданного радиуса
    /// </summary>
    /// <param name="graphics">Поверхность рисования</param>
    /// <param name="rectangle">Прямоугольник для отрисовки</param>
    /// <param name="radius">Радиус закругления углов</param>
    /// <param name="side">Сторона, которая будет отрисовываться</param>
    /// <param name="penColor">Цвет линий</param>
    internal static void DrawCornerBorder(Graphics graphics, Rectangle rectangle, int radius, RoundedCorners side, Color penColor, float penThickness)
    {
        // Corners are visited clockwise from the top left. Each rounded corner adds radius + 1 arc
        // points and each square corner adds one point, so the polygon has between 4 and 4 *
        // (radius + 1) vertices.
        List<Point> points = new List<Point>();
        List<Point> pTemp;

        #region Выбор сторон для отрисовки
        // LeftAndTop
        if ((side & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
        {
            pTemp = GetLeftTopPoints(new Point(rectangle.X, rectangle.Y), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X, rectangle.Y));

        // RightAndTop
        if ((side & RoundedCorners.TopRight) == RoundedCorners.TopRight)
        {
            // The arc box starts radius pixels left of the right edge. Its last point therefore
            // lands on X + Width, the same x the square corner would use.
            pTemp = GetRightTopPoints(new Point(rectangle.X + (rectangle.Width - radius), rectangle.Y), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));

        // RightAndBottom
        if ((side & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
        {
            // For the bottom right, the box starts radius in from both far edges. With X=0, Y=0,
            // Width=20, Height=10 and radius 3, the arc runs from (20, 7) to (17, 10).
            pTemp = GetRightBottomPoints(new Point(rectangle.X + (rectangle.Width - radius), rectangle.Y + (rectangle.Height - radius)), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));

        // LeftAndBottom
        if ((side & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
        {
            // With the same numbers, the bottom-left arc runs from (3, 10) to (0, 7), ending above
            // the corner on the left edge.
            pTemp = GetLeftBottomPoints(new Point(rectangle.X, rectangle.Y + (rectangle.Height - radius)), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
        #endregion

        Point[] pts = points.ToArray();
        using (Pen pen = new Pen(penColor, penThickness))
        {
            // DrawPolygon closes the shape from the last bottom-left point back to the first
            // top-left point, so the left edge needs no extra point.
            graphics.DrawPolygon(pen, pts);
        }
    }

    #endregion // ~DrawBorder: Отрисовка прямоугольника с закругленными углами

    #region FillRoundedInk: Закрашивание прямоугольника с закругленными углами

    /// <summary>
    /// Закрашивает прямоугольник с закругленными углами определенного цвета и линии другого определенного цвета
    /// </summary>
    /// <param name="graphics">Поверхность рисования</param>
    /// <param name="rectangle">Прямоугольник для отрисовки</param>
    /// <param name="radius">Радиус закрукления углов</param>
    /// <param name="style">Цветовой шаблон</param>
    /// <param name="penColor">Цвет линий</param>
    internal static void FillAllCorners(Graphics graphics, Rectangle rectangle, int radius, InkColor style, Color penColor)
    {
        RoundedCorners side = RoundedCorners.BottomLeft |
                            RoundedCorners.TopLeft |
                            RoundedCorners.BottomRight |
                            RoundedCorners.TopRight;
        // The policy is fixed to Vertical here, which gives a texture one pixel wide. FillCorners
        // lets the caller choose the policy.
        GradientPainter.DitherMode policy = GradientPainter.DitherMode.Vertical;
        FillRoundedInk(graphics, rectangle, radius, side, style, penColor, policy);
    }

    /// <summary>
    /// Закрашивает прямоугольник с закругленными углами определенного цвета и линии другого определенного цвета
    /// </summary>
    /// <param name="graphics">Поверхность рисования</param>
    /// <param name="rectangle">Прямоугольник для отрисовки</param>
    /// <param name="radius">Радиус закрукления углов</param>
    /// <param name="style">Цветовой шаблон</param>
    /// <param name="penColor">Цвет линий</param>
    /// <param name="policy">Политика отрисовки нижней плоскости</param>
    internal static void FillCorners(Graphics graphics, Rectangle rectangle, int radius, InkColor style, Color penColor,
                                                   GradientPainter.DitherMode policy)
    {
        RoundedCorners side = RoundedCorners.BottomLeft |
                            RoundedCorners.TopLeft |
                            RoundedCorners.BottomRight |
                            RoundedCorners.TopRight;
        // Same as FillAllCorners, except that the caller's policy decides the texture shape and
        // the gradient direction.
        FillRoundedInk(graphics, rectangle, radius, side, style, penColor, policy);
    }


    /// <summary>
    /// Закрашивает прямоугольник с закругленными углами определенного цвета и линии другого определенного цвета
    /// </summary>
    /// <param name="graphics">Поверхность рисования</param>
    /// <param name="rectangle">Прямоугольник для отрисовки</param>
    /// <param name="radius">Радиус закрукления углов</param>
    /// <param name="side">Сторона прямоугольника, которая будет закрашиваться</param>
    /// <param name="style">Цветовой шаблон</param>
    /// <param name="penColor">Цвет линий</param>
    /// <param name="policy">Политика отрисовки нижней плоскости</param>
    internal static void FillRoundedInk(Graphics graphics, Rectangle rectangle, int radius, RoundedCorners side, InkColor style,
                                                   Color penColor, GradientPainter.DitherMode policy)
    {
        // Vertical makes the texture 1 by rectangle.Height, Horizontal makes it rectangle.Width by
        // 1, and any other policy gets a full-size texture. A 30 by 20 rectangle with Vertical
        // gives a 1 by 20 strip that the brush repeats across the width. Both sizes must be
        // positive, because Bitmap rejects zero and the gradient helpers divide by them.
        int width = (policy == GradientPainter.DitherMode.Vertical) ? 1 : rectangle.Width;
        int height = (policy == GradientPainter.DitherMode.Horizontal) ? 1 : rectangle.Height;
        Bitmap texture = new Bitmap(width, height);
        Graphics gr = Graphics.FromImage(texture);

        bool noGradient = false;

        // Color2 and Color3 both set selects the four-colour, two-band gradient. Otherwise, Color1
        // and Color4 both set selects a single Color1-to-Color4 gradient. With neither pair, the
        // polygon is left unfilled and only the outline can appear.
        if (!style.Color2.Equals(Color.Empty) &&
            !style.Color3.Equals(Color.Empty))
        {
            DrawLinearGradient(gr, rectangle, style, policy);
        }
        else if (!style.Color1.Equals(Color.Empty) &&
                 !style.Color4.Equals(Color.Empty))
        {
            DrawRadialGradient(gr, rectangle, style, policy);
        }
        else
        {
            noGradient = true;
        }

        // The brush tiles the texture from the surface origin, not from the rectangle. This is why
        // the gradient helpers shift their bands by the rectangle's position.
        TextureBrush tBrush = new TextureBrush(texture);

        List<Point> points = new List<Point>();

        #region Выбор сторон для отрисовки
        // LeftAndTop
        if ((side & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
        {
            List<Point> pTemp = GetLeftTopPoints(new Point(rectangle.X, rectangle.Y), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X, rectangle.Y));

        // RightAndTop
        if ((side & RoundedCorners.TopRight) == RoundedCorners.TopRight)
        {
            List<Point> pTemp = GetRightTopPoints(new Point(rectangle.X + (rectangle.Width - radius), rectangle.Y), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));

        // RightAndBottom
        if ((side & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
        {
            List<Point> pTemp = GetRightBottomPoints(new Point(rectangle.X + (rectangle.Width - radius),
                                                      rectangle.Y + (rectangle.Height - radius)), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));

        // LeftAndBottom
        if ((side & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
        {
            List<Point> pTemp = GetLeftBottomPoints(new Point(rectangle.X, rectangle.Y + (rectangle.Height - radius)), radius);
            points.AddRange(pTemp);
        }
        else
            points.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
        #endregion

        Point[] pts = points.ToArray();

        // noGradient skips only the fill. The outline below still runs.
        if (!noGradient)
            graphics.FillPolygon(tBrush, pts);

        // The outline is skipped only when penColor equals Color.Transparent. Its width is always
        // the Pen default here, unlike DrawCornerBorder, which takes penThickness.
        if (!Color.Transparent.Equals(penColor))
        {
            using (Pen pen = new Pen(penColor))
            {
                graphics.DrawPolygon(pen, pts);
            }
        }

        // The brush is released before the graphics and bitmap it was built from.
        tBrush.Dispose(); tBrush = null;
        gr.Dispose();
        texture.Dispose();

    }

    private static void DrawRadialGradient(Graphics gr, Rectangle rectangle, InkColor style, GradientPainter.DitherMode policy)
    {
        Rectangle r;

        if (policy == GradientPainter.DitherMode.Vertical)
        {
            // offset is the rectangle's Y position within one texture period. One gradient copy is
            // drawn ending at offset and another starting there, so every texture row is filled
            // and the row the brush samples at rectangle.Y is the gradient start. With Y=50 and
            // Height=20, offset is 10: the copies cover rows -10 to 9 and 10 to 29, and device row
            // 50 samples texture row 10.
            int offset = rectangle.Y % rectangle.Height;
            r = new Rectangle(0, -(rectangle.Height) + offset, rectangle.Width, rectangle.Height);
        }
        else
        {
            // The same alignment is done along X for every policy other than Vertical.
            int offset = rectangle.X % rectangle.Width;
            r = new Rectangle(-(rectangle.Width) + offset, 0, rectangle.Width, rectangle.Height);
        }
        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color4, policy);

        // The second copy is the first moved one full period, so together they wrap around the
        // texture.
        if (policy == GradientPainter.DitherMode.Vertical)
            r.Offset(0, rectangle.Height);
        else
            r.Offset(rectangle.Width, 0);

        // Both copies use Color1 to Color4. Color2 and Color3 are not read on this path.
        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color4, policy);

    }

    private static void DrawLinearGradient(Graphics gr, Rectangle rectangle, InkColor style, GradientPainter.DitherMode policy)
    {
        // Every policy other than Vertical takes the horizontal path.
        if (policy == GradientPainter.DitherMode.Vertical)
            DrawVerticalLinearGradient(gr, rectangle, style, policy);
        else
            DrawHorizontalLinearGradient(gr, rectangle, style, policy);
    }

    private static void DrawHorizontalLinearGradient(Graphics gr, Rectangle rectangle, InkColor style, GradientPainter.DitherMode policy)
    {
        // Each period is split into a Color1-to-Color2 band of halfSize and a Color3-to-Color4
        // band of holeSize. The pair is drawn twice so that the second period starts at offset.
        // With X=10 and Width=7, offset is 3, halfSize 3 and holeSize 4, so the bands start at x =
        // -4, -1, 3 and 6, and texture column 3 starts a Color1 band.
        int offset = rectangle.X % rectangle.Width;
        int halfSize = rectangle.Width / 2;           // полдлины текстуры
        int holeSize = rectangle.Width - halfSize;    // полдлины текстуры + 1 если ее длина нечетная

        Rectangle r = new Rectangle(-rectangle.Width + offset, 0, halfSize, rectangle.Height);

        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color2, policy);
        // Each offset advances by the width just drawn, so the four bands abut with no gap or
        // overlap.
        r.Offset(halfSize, 0);
        r.Width = holeSize;
        GradientPainter.PaintGradient(gr, r, style.Color3, style.Color4, policy);
        r.Offset(holeSize, 0);
        r.Width = halfSize;
        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color2, policy);
        r.Offset(halfSize, 0);
        r.Width = holeSize;
        GradientPainter.PaintGradient(gr, r, style.Color3, style.Color4, policy);
    }

    private static void DrawVerticalLinearGradient(Graphics gr, Rectangle rectangle, InkColor style, GradientPainter.DitherMode policy)
    {
        // Same band layout along Y. With Y=0 and Height=10, offset is 0 and both halves are 5, so
        // the bands start at y = -10, -5, 0 and 5.
        int offset = rectangle.Y % rectangle.Height;
        int halfSize = rectangle.Height / 2;        // полдлины текстуры
        int holeSize = rectangle.Height - halfSize;   // полдлины текстуры + 1 если ее длина нечетная

        Rectangle r = new Rectangle(0, -rectangle.Height + offset, rectangle.Width, halfSize);

        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color2, policy);
        r.Offset(0, halfSize);
        r.Height = holeSize;
        GradientPainter.PaintGradient(gr, r, style.Color3, style.Color4, policy);
        r.Offset(0, holeSize);
        r.Height = halfSize;
        GradientPainter.PaintGradient(gr, r, style.Color1, style.Color2, policy);
        r.Offset(0, halfSize);
        r.Height = holeSize;
        GradientPainter.PaintGradient(gr, r, style.Color3, style.Color4, policy);
    }





    #endregion // ~FillRoundedInk: Закрашивание прямоугольника с закругленными углами

    #region GetRoundCornersPoints: Коллекции точек для рисования углов
    /// <summary>
    /// center is the top-left corner of the radius by radius box that holds the arc, not the
    /// circle's centre. For radius 3 the points are (0,3), (1,1), (2,0) and (3,0) relative to the
    /// box, running from the left edge up to the top.
    /// </summary>
    private static List<Point> GetLeftTopPoints(Point center, int radius)
    {
        List<Point> points = new List<Point>();
        Point p = new Point();
        int y = 0;
        #region Построение точек дуги

        // The loop runs radius + 1 times, and radius 0 yields the single corner point.
        for (int i = 0; i <= radius; i++)
        {
            int x = radius - i;
            // The arc height for column i comes from the circle equation with x counted from the
            // box's right side, rounded to whole pixels.
            y = (int)Math.Round(Math.Sqrt(radius * radius - x * x), 0);
            p.X = i + center.X;
            p.Y = radius - y + center.Y;
            // Point is a value type, so Add stores a copy and reusing p for the next point is
            // harmless.
            points.Add(p);
        }

        #endregion // ~Построение точек дуги
        return points;
    }

    private static List<Point> GetRightTopPoints(Point center, int radius)
    {
        List<Point> points = new List<Point>();
        Point p = new Point();
        int y = 0;
        #region Построение точек дуги

        for (int i = 0; i <= radius; i++)
        {
            // Here i is the distance from the box's left side, so the arc starts on the top edge
            // and ends radius down on the right. Radius 3 gives (0,0), (1,0), (2,1) and (3,3)
            // relative to the box.
            y = (int)Math.Round(Math.Sqrt(radius * radius - i * i), 0);
            p.X = i + center.X;
            p.Y = radius - y + center.Y;
            points.Add(p);
        }
        #endregion // ~Построение точек дуги
        return points;
    }

    private static List<Point> GetRightBottomPoints(Point center, int radius)
    {
        List<Point> points = new List<Point>();
        Point p = new Point();
        int y = 0;
        #region Построение точек дуги

        // Counting i down from radius moves from the right edge to the bottom edge. Radius 3 gives
        // (3,0), (2,2), (1,3) and (0,3) relative to the box.
        for (int i = radius; i >= 0; i--)
        {
            y = (int)Math.Round(Math.Sqrt(radius * radius - i * i), 0);
            p.X = (i) + center.X;
            p.Y = (y) + center.Y;
            points.Add(p);
        }
        #endregion // ~Построение точек дуги
        return points;
    }

    private static List<Point> GetLeftBottomPoints(Point center, int radius)
    {
        List<Point> points = new List<Point>();
        Point p = new Point();
        int y = 0;
        #region Построение точек дуги

        for (int i = radius; i >= 0; i--)
        {
            // x mirrors i, so the arc runs from the bottom edge up to the left edge. Radius 3
            // gives (3,3), (2,3), (1,2) and (0,0) relative to the box.
            int x = (radius - i);
            y = (int)Math.Round(Math.Sqrt(radius * radius - x * x), 0);
            p.X = (i) + center.X;
            p.Y = (y) + center.Y;
            points.Add(p);
        }

        #endregion // ~Построение точек дуги
        return points;
    }

    #endregion // ~GetRoundCornersPoints: Коллекции точек для рисования углов


}
