/*
 * Draws rounded rectangles on a GDI+ Graphics, either as an outline or as an InkColor gradient
 * fill with a border. The fill methods first paint the gradient into a bitmap that is one pixel
 * wide in Vertical mode or one pixel tall in Horizontal mode, and wrap it in a TextureBrush. The
 * background helpers shift the gradient by the rectangle's position so the tiled brush lines up
 * with it. CornerFlags bits choose which corners are rounded; the others stay square. Arc points
 * come from the GetQuarterCirclePoint helpers for whole-outline polygons, or from the Fill…Corner
 * helpers, which each fill and stroke one quarter-disc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvreRex.SearchBox;
using CornerFlags = RoundedInkPainter.RoundedCorners;

internal static partial class RoundedBorderPainter
{
    #region 內部函式
    /// <summary>
    /// Outlines rect with every corner rounded to cornerRadius by setting all four CornerFlags bits
    /// and passing them to DrawBorderWithCorners; nothing is filled.
    /// </summary>
    internal static void DrawBorderAllCorners(Graphics graphics, 
                                              Rectangle rect, 
                                              int cornerRadius, 
                                              Color color, 
                                              float lineWidth)
    {
        CornerFlags cp = CornerFlags.TopLeft
                                              | CornerFlags.TopRight
                                              | CornerFlags.BottomRight
                                              | CornerFlags.BottomLeft;
        
        DrawBorderWithCorners(graphics, rect, cornerRadius, cp, color, lineWidth);
    }

    /// <summary>
    /// 畫圓角的矩型
    /// </summary>
    /// <param name="graphics">Graphics 物件</param>
    /// <param name="rect">矩型區域</param>
    /// <param name="cornerRadius">圓角半徑</param>
    internal static void DrawBorderWithCorners(Graphics graphics, 
                                               Rectangle rect, 
                                               int cornerRadius, 
                                               CornerFlags cp,
                                               Color color, 
                                               float lineWdith)
    {
                                    
        // 取出各個邊角的起始點
        List<Point> pointList = new List<Point>();
        // Builds one closed outline clockwise from the top-left. Each rounded corner adds the r +
        // 1 points of its arc and each square corner adds only its rect corner; DrawPolygon then
        // joins the last point back to the first. Each test masks a single bit, so other bits in
        // cp have no effect.
        List<Point> cornerPoints;
        if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
        {
            // The arc runs from (X, Y + r) up to (X + r, Y), so the outline starts on the left
            // edge and leaves this corner along the top edge.
            cornerPoints = GetQuarterCirclePoint2(new Point(rect.X, rect.Y), cornerRadius);
            pointList.AddRange(cornerPoints);
        }
        else
        {
            pointList.Add(new Point(rect.X, rect.Y));
        }
        

        if ((cp & CornerFlags.TopRight) == CornerFlags.TopRight)
        {
            // The anchor is the top-left of the corner's r×r square, so the arc runs from (Right -
            // r, Y) down to (Right, Y + r), where Right is rect.X + rect.Width.
            cornerPoints = GetQuarterCirclePoint(new Point(rect.X + rect.Width - cornerRadius, 
                                                            rect.Y),
                                                            cornerRadius);
            pointList.AddRange(cornerPoints);
        }
        else
        {
            pointList.Add(new Point(rect.X + rect.Width, rect.Y));
        }


        if ((cp & CornerFlags.BottomRight) == CornerFlags.BottomRight)
        {
            // Centred r in from the right and bottom, this arc runs from (Right, Bottom - r) to
            // (Right - r, Bottom), which keeps the clockwise order.
            cornerPoints = GetQuarterCirclePoint3(new Point(rect.X + rect.Width - cornerRadius,
                                                            rect.Y + rect.Height - cornerRadius),
                                                            cornerRadius);
            pointList.AddRange(cornerPoints);
        }
        else
        {
            pointList.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height));                
        }


        if ((cp & CornerFlags.BottomLeft) == CornerFlags.BottomLeft)
        {

            // This arc runs from (X + r, Bottom) to (X, Bottom - r); the closing segment of the
            // polygon then climbs the left side to the first arc's start.
            cornerPoints = GetQuarterCirclePoint4(new Point(rect.X ,
                                                            rect.Y + rect.Height - cornerRadius),
                                                            cornerRadius);
            pointList.AddRange(cornerPoints);
        }
        else
        {
            pointList.Add(new Point(rect.X , rect.Y + rect.Height));

        }
        
        
        
        // 將各自的起點取出然後開始畫線
        Point[] points = pointList.ToArray();

        // No Color.Transparent check is made here, unlike in the fill methods, so the outline is
        // stroked with whatever colour is passed.
        using (Pen pen = new Pen(color, lineWdith))
        {
            graphics.DrawPolygon(pen, points);
        }
    }

    /// <summary>
    /// 畫圓角的矩型
    /// </summary>
    /// <param name="graphics">Graphics 物件</param>
    /// <param name="rect">矩型區域</param>
    /// <param name="cornerRadius">圓角半徑</param>
    internal static void FillInkBorderAllCorners(Graphics graphics,
                                                 Rectangle rect,
                                                 int cornerRadius,
                                                 InkColor cr,
                                                 Color color,
                                                 float lineWidth)
    {
        // Uses FillInkBorder's notched body with corner wedges and fixes the gradient direction to
        // Vertical; FillInkBorderAllCornersOriented lets the caller choose the direction.
        CornerFlags cp = CornerFlags.TopLeft
                                              | CornerFlags.TopRight
                                              | CornerFlags.BottomRight
                                              | CornerFlags.BottomLeft;

        FillInkBorder(graphics, rect, cornerRadius, cp, cr, color, lineWidth,
                      GradientPainter.DitherMode.Vertical);
    }

    /// <summary>
    /// 畫圓角的矩型
    /// </summary>
    /// <param name="graphics">Graphics 物件</param>
    /// <param name="rect">矩型區域</param>
    /// <param name="cornerRadius">圓角半徑</param>
    internal static void FillInkBorderAllCornersOriented(Graphics graphics,
                                                         Rectangle rect,
                                                         int cornerRadius,
                                                         InkColor cr,
                                                         Color color,
                                                         float lineWidth,
                                                         GradientPainter.DitherMode mode)
    {
        // Same as FillInkBorderAllCorners, except that the caller's DitherMode sets the texture
        // shape and the gradient alignment.
        CornerFlags cp = CornerFlags.TopLeft
                                              | CornerFlags.TopRight
                                              | CornerFlags.BottomRight
                                              | CornerFlags.BottomLeft;

        FillInkBorder(graphics, rect, cornerRadius, cp, cr, color, lineWidth, mode);
    }

    /// <summary>
    /// 畫圓角的矩型
    /// </summary>
    /// <param name="graphics">Graphics 物件</param>
    /// <param name="rect">矩型區域</param>
    /// <param name="cornerRadius">圓角半徑</param>
    internal static void FillInkBorder(Graphics graphics, 
                                       Rectangle rect, 
                                       int cornerRadius, 
                                       CornerFlags cp,
                                       InkColor cr,
                                       Color color, 
                                       float lineWidth,
                                       GradientPainter.DitherMode mode)
    {
        // 依漸層方向建立背景紋理
        int textureWidth = mode == GradientPainter.DitherMode.Vertical ? 1 : rect.Width;
        // A one-column or one-row texture holds a single strip that the brush repeats across the
        // fill, because TextureBrush tiles by default. Any other mode gets a bitmap the full size
        // of rect. The size must be positive, because the background helpers also use it as a
        // modulus.
        int textureHeight = mode == GradientPainter.DitherMode.Horizontal ? 1 : rect.Height;
        using (Bitmap bitmap = new Bitmap(textureWidth, textureHeight))
        using (Graphics userDrawImage = Graphics.FromImage(bitmap))
        {
            bool transparent = false;
            // Four-colour mode needs only Color2 and Color3 to be set and ignores Color1 and
            // Color4 in this test. Color.Equals also compares a colour's name state, so only an
            // unset Color.Empty counts as missing, and a zero-alpha ARGB colour does not.
            if (!Color.Empty.Equals(cr.Color2) && !Color.Empty.Equals(cr.Color3))
            {
                FillFourColorBackground(userDrawImage, rect, cr, mode);
            }
            else if (!Color.Empty.Equals(cr.Color1) && !Color.Empty.Equals(cr.Color4))
            {
                FillTwoColorBackground(userDrawImage, rect, cr, mode);
            }
            else
            {
                // With no usable colour pair, nothing is filled, but the corner arcs and edge
                // lines below are still stroked.
                transparent = true;
            }

            using (TextureBrush canvasBrush = new TextureBrush(bitmap))
            {
                // 取出各個邊角的起始點
                List<Point> pointList = new List<Point>();
                // The body polygon skips each rounded corner's r×r square by following a notch.
                // With r = 4 and rect at (10, 20), TopLeft adds (10,24), (14,24), (14,20). The
                // wedges drawn afterwards fill those squares with quarter-discs.
                if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
                {
                    pointList.Add(new Point(rect.X, rect.Y + cornerRadius));
                    pointList.Add(new Point(rect.X + cornerRadius, rect.Y + cornerRadius));
                    pointList.Add(new Point(rect.X + cornerRadius, rect.Y));
                }
                else
                {
                    pointList.Add(new Point(rect.X, rect.Y));
                }

                if ((cp & CornerFlags.TopRight) == CornerFlags.TopRight)
                {
                    pointList.Add(new Point(rect.X + rect.Width - cornerRadius, rect.Y));
                    pointList.Add(new Point(rect.X + rect.Width - cornerRadius, rect.Y + cornerRadius));
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y + cornerRadius));
                }
                else
                {
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y));
                }

                // Each notch runs from an edge point in to the inner corner of its square and then
                // out to the next edge, so the twelve-or-fewer points form a simple clockwise
                // polygon.
                if ((cp & CornerFlags.BottomRight) == CornerFlags.BottomRight)
                {
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height - cornerRadius));
                    pointList.Add(new Point(rect.X + rect.Width - cornerRadius,
                                            rect.Y + rect.Height - cornerRadius));
                    pointList.Add(new Point(rect.X + rect.Width - cornerRadius, rect.Y + rect.Height));
                }
                else
                {
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height));
                }

                if ((cp & CornerFlags.BottomLeft) == CornerFlags.BottomLeft)
                {
                    pointList.Add(new Point(rect.X + cornerRadius, rect.Y + rect.Height));
                    pointList.Add(new Point(rect.X + cornerRadius, rect.Y + rect.Height - cornerRadius));
                    pointList.Add(new Point(rect.X, rect.Y + rect.Height - cornerRadius));
                }
                else
                {
                    pointList.Add(new Point(rect.X, rect.Y + rect.Height));
                }

                Point[] points = pointList.ToArray();
                // The fill is painted before the wedges and lines, so the strokes lie on top of
                // it.
                if (!transparent)
                {
                    graphics.FillPolygon(canvasBrush, points);
                }

                // 圓角形式底部邊框線
                if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
                    FillTopLeftCorner(graphics,
                                      new Rectangle(rect.X, rect.Y, cornerRadius, cornerRadius),
                                      canvasBrush,
                                      color,
                                      lineWidth,
                                      transparent);

                // Corner wedges are drawn only for the corners that cp marks as rounded; square
                // corners are covered by the body polygon.
                if ((cp & CornerFlags.TopRight) == CornerFlags.TopRight)
                    FillTopRightCorner(graphics,
                                       new Rectangle(rect.X + rect.Width - cornerRadius, rect.Y, cornerRadius, cornerRadius),
                                       canvasBrush,
                                       color,
                                       lineWidth,
                                       transparent);

                // The arc of this box starts at (Right - 1, Bottom - r), the same point where the
                // straight right edge below ends.
                if ((cp & CornerFlags.BottomRight) == CornerFlags.BottomRight)
                    FillBottomRightCorner(graphics,
                                          new Rectangle(rect.X + rect.Width - cornerRadius, 
                                                        rect.Y + rect.Height - cornerRadius, 
                                                        cornerRadius, 
                                                        cornerRadius),
                                          canvasBrush,
                                          color,
                                          lineWidth,
                                          transparent);

                // The box sits at (X, Bottom - r), and its arc runs from that point to (X + r,
                // Bottom).
                if ((cp & CornerFlags.BottomLeft) == CornerFlags.BottomLeft)
                    FillBottomLeftCorner(graphics,
                                         new Rectangle(rect.X, rect.Y + rect.Height - cornerRadius, cornerRadius, cornerRadius),
                                         canvasBrush,
                                         color,
                                         lineWidth,
                                         transparent);

                // 直線邊框，每兩點一段
                if (!Color.Transparent.Equals(color))
                {
                    using (Pen pen = new Pen(color, lineWidth))
                    {
                        // The list is reused for segment endpoints. Each corner adds the same
                        // number of points whether rounded or square: top-left 1 first, top-right
                        // 2, bottom-right 2, bottom-left 2, then top-left 1 at the end. The list
                        // therefore always holds eight points, and the pairs are the top, right,
                        // bottom and left edges.
                        pointList.Clear();
                        if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
                        {
                            pointList.Add(new Point(rect.X + cornerRadius, rect.Y));
                        }
                        else
                        {
                            pointList.Add(new Point(rect.X, rect.Y));
                        }

                        if ((cp & CornerFlags.TopRight) == CornerFlags.TopRight)
                        {
                            pointList.Add(new Point(rect.X + rect.Width - cornerRadius, rect.Y));
                            // The rounded right edge is drawn at x = Right - 1, the last pixel
                            // column inside rect, from Y + r down to Bottom - r.
                            pointList.Add(new Point(rect.X + rect.Width - 1, rect.Y + cornerRadius));
                        }
                        else
                        {
                            // For a square top-right corner, the top edge ends at Right - 1 and
                            // the right edge starts at Right.
                            pointList.Add(new Point(rect.X + rect.Width - 1, rect.Y));
                            pointList.Add(new Point(rect.X + rect.Width, rect.Y));
                        }

                        if ((cp & CornerFlags.BottomRight) == CornerFlags.BottomRight)
                        {
                            pointList.Add(new Point(rect.X + rect.Width - 1, rect.Y + rect.Height - cornerRadius));
                            pointList.Add(new Point(rect.X + rect.Width - cornerRadius, rect.Y + rect.Height));
                        }
                        else
                        {
                            pointList.Add(new Point(rect.X + rect.Width - 1, rect.Y + rect.Height));
                            pointList.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height));
                        }

                        if ((cp & CornerFlags.BottomLeft) == CornerFlags.BottomLeft)
                        {
                            pointList.Add(new Point(rect.X + cornerRadius, rect.Y + rect.Height));
                            // The left edge is one pixel shorter at each end, running from Bottom
                            // - r - 1 up to Y + r + 1.
                            pointList.Add(new Point(rect.X, rect.Y + rect.Height - cornerRadius - 1));
                        }
                        else
                        {
                            // The same point is added twice: the first copy ends the bottom edge
                            // and the second starts the left edge.
                            pointList.Add(new Point(rect.X, rect.Y + rect.Height));
                            pointList.Add(new Point(rect.X, rect.Y + rect.Height));
                        }

                        if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
                        {
                            pointList.Add(new Point(rect.X, rect.Y + cornerRadius + 1));
                        }
                        else
                        {
                            pointList.Add(new Point(rect.X, rect.Y));
                        }

                        // Eight points divided by two give four iterations; segment i joins points
                        // 2i and 2i + 1.
                        for (int i = 0; i < pointList.Count / 2; i++)
                        {
                            Point start = pointList[i * 2];
                            Point end = pointList[i * 2 + 1];
                            graphics.DrawLine(pen, start.X, start.Y, end.X, end.Y);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 畫圓角的矩型
    /// </summary>
    /// <param name="graphics">Graphics 物件</param>
    /// <param name="rect">矩型區域</param>
    /// <param name="cornerRadius">圓角半徑</param>
    internal static void FillInkBorderAlternate(Graphics graphics, 
                                                Rectangle rect, 
                                                int cornerRadius, 
                                                CornerFlags cp,
                                                InkColor cr,
                                                Color color, 
                                                float lineWidth,
                                                GradientPainter.DitherMode mode)
    {
        // 依漸層方向建立背景紋理
        int textureWidth = mode == GradientPainter.DitherMode.Vertical ? 1 : rect.Width;
        // Builds the same texture and picks the colour pair the same way as FillInkBorder. The
        // shape, though, is one polygon made from the GetQuarterCirclePoint arcs, used both to
        // fill and to outline, so no wedges or separate edge segments are drawn.
        int textureHeight = mode == GradientPainter.DitherMode.Horizontal ? 1 : rect.Height;
        using (Bitmap bitmap = new Bitmap(textureWidth, textureHeight))
        using (Graphics userDrawImage = Graphics.FromImage(bitmap))
        {
            bool transparent = false;
            if (!Color.Empty.Equals(cr.Color2) && !Color.Empty.Equals(cr.Color3))
            {
                FillFourColorBackground(userDrawImage, rect, cr, mode);
            }
            else if (!Color.Empty.Equals(cr.Color1) && !Color.Empty.Equals(cr.Color4))
            {
                FillTwoColorBackground(userDrawImage, rect, cr, mode);
            }
            else
            {
                transparent = true;
            }

            using (TextureBrush canvasBrush = new TextureBrush(bitmap))
            {
                // 取出各個邊角的起始點
                List<Point> pointList = new List<Point>();
                // The points follow the same order as in DrawBorderWithCorners: clockwise from the
                // top-left arc, r + 1 points for each rounded corner and one for each square
                // corner.
                List<Point> cornerPoints;
                if ((cp & CornerFlags.TopLeft) == CornerFlags.TopLeft)
                {
                    cornerPoints = GetQuarterCirclePoint2(new Point(rect.X, rect.Y), cornerRadius);
                    pointList.AddRange(cornerPoints);
                }
                else
                {
                    pointList.Add(new Point(rect.X, rect.Y));
                }

                if ((cp & CornerFlags.TopRight) == CornerFlags.TopRight)
                {
                    cornerPoints = GetQuarterCirclePoint(new Point(rect.X + rect.Width
                                                                          - cornerRadius,
                                                              rect.Y),
                                        cornerRadius);
                    pointList.AddRange(cornerPoints);
                }
                else
                {
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y));
                }

                if ((cp & CornerFlags.BottomRight) == CornerFlags.BottomRight)
                {
                    cornerPoints = GetQuarterCirclePoint3(new Point(rect.X + rect.Width - cornerRadius,
                                                        rect.Y + rect.Height - cornerRadius),
                                        cornerRadius);
                    pointList.AddRange(cornerPoints);
                }
                else
                {
                    pointList.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height));
                }

                if ((cp & CornerFlags.BottomLeft) == CornerFlags.BottomLeft)
                {
                    cornerPoints = GetQuarterCirclePoint4(new Point(rect.X,
                                                        rect.Y + rect.Height - cornerRadius),
                                        cornerRadius);
                    pointList.AddRange(cornerPoints);
                }
                else
                {
                    pointList.Add(new Point(rect.X, rect.Y + rect.Height));
                }

                // 將各自的起點取出然後開始畫線
                Point[] points = pointList.ToArray();
                // Fill and outline share one points array, so the border traces the filled edge
                // exactly. Each step is skipped on its own: the fill when no colour pair is set,
                // the outline when color is Color.Transparent.
                if (!transparent)
                {
                    graphics.FillPolygon(canvasBrush, points);
                }

                if (!Color.Transparent.Equals(color))
                {
                    using (Pen pen = new Pen(color, lineWidth))
                    {
                        graphics.DrawPolygon(pen, points);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws a filled disc from the four corner helpers, placing each r×r box in a 2r×2r grid at
    /// rect's top-left. Every wedge polygon closes through the shared point (X + r, Y + r), so the
    /// four quarter-discs meet in one circle. The texture still spans the whole rect.
    /// </summary>
    internal static void FillInkCornerTiles(Graphics graphics,
                                            Rectangle rect,
                                            InkColor cr,
                                            Color color,
                                            float lineWidth,
                                            GradientPainter.DitherMode mode)
    {
        // 依漸層方向建立背景紋理
        int textureWidth = mode == GradientPainter.DitherMode.Vertical ? 1 : rect.Width;
        int textureHeight = mode == GradientPainter.DitherMode.Horizontal ? 1 : rect.Height;
        using (Bitmap bitmap = new Bitmap(textureWidth, textureHeight))
        using (Graphics userDrawImage = Graphics.FromImage(bitmap))
        {
            bool transparent = false;
            if (!Color.Empty.Equals(cr.Color2) && !Color.Empty.Equals(cr.Color3))
            {
                FillFourColorBackground(userDrawImage, rect, cr, mode);
            }
            else if (!Color.Empty.Equals(cr.Color1) && !Color.Empty.Equals(cr.Color4))
            {
                FillTwoColorBackground(userDrawImage, rect, cr, mode);
            }
            else
            {
                transparent = true;
            }

            using (TextureBrush canvasBrush = new TextureBrush(bitmap))
            {
                int cornerRadius;
                // Half the shorter side keeps the grid inside rect. For a 30×20 rect, r = 10 and
                // the disc covers (X, Y) to (X + 20, Y + 20), flush with the left side. A side of
                // 21 also gives r = 10.
                if (rect.Height <= rect.Width)
                {
                    cornerRadius = rect.Height / 2;
                }
                else
                {
                    cornerRadius = rect.Width / 2;
                }

                FillTopLeftCorner(graphics,
                                  new Rectangle(rect.X, rect.Y, cornerRadius, cornerRadius),
                                  canvasBrush,
                                  color,
                                  lineWidth,
                                  transparent);

                FillTopRightCorner(graphics,
                                   new Rectangle(rect.X + cornerRadius, rect.Y, cornerRadius, cornerRadius),
                                   canvasBrush,
                                   color,
                                   lineWidth,
                                   transparent);

                FillBottomRightCorner(graphics,
                                      new Rectangle(rect.X + cornerRadius, rect.Y + cornerRadius, cornerRadius, cornerRadius),
                                      canvasBrush,
                                      color,
                                      lineWidth,
                                      transparent);

                FillBottomLeftCorner(graphics,
                                     new Rectangle(rect.X, rect.Y + cornerRadius, cornerRadius, cornerRadius),
                                     canvasBrush,
                                     color,
                                     lineWidth,
                                     transparent);
            }
        }
    }

    #endregion

    #region 內部函式

    /// <summary>
    /// Paints the Color1/Color4 pair twice, end to end along the gradient axis, beginning one full
    /// size plus the remainder rect.Y % rect.Height (or rect.X % rect.Width) from the bitmap
    /// origin. The brush tiles from the drawing origin, so this brings the gradient's start onto
    /// rect's top or left. Example: Y = 45 and Height = 20 give offsetY = 5. The copies land at -15
    /// and 5, so row 5 starts the gradient and recurs at y = 45.
    /// </summary>
    private static void FillTwoColorBackground(Graphics graphics,
                                               Rectangle rect,
                                               InkColor cr,
                                               GradientPainter.DitherMode mode)
    {
        //align 
        Rectangle destRect;
        // Any mode other than Vertical takes the horizontal path.
        if (mode == GradientPainter.DitherMode.Vertical)
        {
            int offsetY = rect.Y % rect.Height;
            destRect = new Rectangle(0, -rect.Height + offsetY, rect.Width, rect.Height);
        }
        else
        {
            int offsetX = rect.X % rect.Width;
            destRect = new Rectangle(-rect.Width + offsetX, 0, rect.Width, rect.Height);
        }

        GradientPainter.PaintGradient(graphics, destRect, cr.Color1, cr.Color4, mode);
        if (mode == GradientPainter.DitherMode.Vertical)
        {
            // The second copy starts where the first one ends. In the example, the first fills
            // rows 0–4 with its last five rows and the second fills rows 5–19.
            destRect.Offset(0, rect.Height);
        }
        else
        {
            destRect.Offset(rect.Width, 0);
        }
        GradientPainter.PaintGradient(graphics, destRect, cr.Color1, cr.Color4, mode);
    }

    /// <summary>
    /// Vertical mode stacks the bands along y and any other mode lays them out along x; both use
    /// the same band sequence.
    /// </summary>
    private static void FillFourColorBackground(Graphics graphics,
                                                Rectangle rect,
                                                InkColor cr,
                                                GradientPainter.DitherMode mode)
    {
        if (mode == GradientPainter.DitherMode.Vertical)
        {
            FillFourColorVertical(graphics, rect, cr, mode);
            return;
        }
        FillFourColorHorizontal(graphics, rect, cr, mode);
    }

    /// <summary>
    /// Splits the width into two halves and paints the Color1/Color2 pair on the first half and the
    /// Color3/Color4 pair on the second, then repeats both once. The start is offset by rect.X %
    /// rect.Width, as in FillTwoColorBackground. With an odd width the second half gets the extra
    /// pixel, so 21 splits into 10 and 11.
    /// </summary>
    private static void FillFourColorHorizontal(Graphics graphics,
                                                Rectangle rect,
                                                InkColor cr,
                                                GradientPainter.DitherMode mode)
    {
        int offsetX = rect.X % rect.Width;
        int firstHalf = rect.Width / 2;
        int secondHalf = rect.Width - firstHalf;
        Rectangle band = new Rectangle(-rect.Width + offsetX, 0, firstHalf, rect.Height);
        GradientPainter.PaintGradient(graphics, band, cr.Color1, cr.Color2, mode);
        // Each Offset moves by the width of the band just painted, and Width is then set for the
        // next band, so the four bands cover exactly two widths without gaps. For X = 45 and Width
        // = 21, offsetX = 3 and the bands start at -18, -8, 3 and 13.
        band.Offset(firstHalf, 0);
        band.Width = secondHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color3, cr.Color4, mode);
        band.Offset(secondHalf, 0);
        band.Width = firstHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color1, cr.Color2, mode);
        band.Offset(firstHalf, 0);
        band.Width = secondHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color3, cr.Color4, mode);
    }

    /// <summary>
    /// Uses the same band layout on the y axis, so once the texture tiles, the second Color1/Color2
    /// band begins at rect's top.
    /// </summary>
    private static void FillFourColorVertical(Graphics graphics,
                                              Rectangle rect,
                                              InkColor cr,
                                              GradientPainter.DitherMode mode)
    {
        int offsetY = rect.Y % rect.Height;
        int firstHalf = rect.Height / 2;
        int secondHalf = rect.Height - firstHalf;
        Rectangle band = new Rectangle(0, -rect.Height + offsetY, rect.Width, firstHalf);
        GradientPainter.PaintGradient(graphics, band, cr.Color1, cr.Color2, mode);
        band.Offset(0, firstHalf);
        band.Height = secondHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color3, cr.Color4, mode);
        band.Offset(0, secondHalf);
        band.Height = firstHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color1, cr.Color2, mode);
        band.Offset(0, firstHalf);
        band.Height = secondHalf;
        GradientPainter.PaintGradient(graphics, band, cr.Color3, cr.Color4, mode);
    }

    /// <summary>
    /// Returns r + 1 points on the top-right quarter of a circle centred at (point.X, point.Y + r).
    /// x steps through i = 0..r and y = r - round(sqrt(r² - i²)), so the list runs from point to
    /// (point.X + r, point.Y + r). For r = 3 the offsets are (0,0), (1,0), (2,1), (3,3). A negative
    /// r returns an empty list.
    /// </summary>
    private static List<Point> GetQuarterCirclePoint(Point point, int r)
    {
        List<Point> pointList = new List<Point>();
        Point p;
        for (int i = 0; i <= r; i++)
        {
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(r * r - i * i), 0));

            // Store each point
            p = new Point();
            p.X = i + point.X;
            p.Y = r - height + point.Y;
            pointList.Add(p);
        }
        return pointList;
    }

    /// <summary>
    /// Top-left quarter of a circle centred at (point.X + r, point.Y + r). With x = r - i, the
    /// points run from (point.X, point.Y + r) to (point.X + r, point.Y). For r = 3: (0,3), (1,1),
    /// (2,0), (3,0).
    /// </summary>
    private static List<Point> GetQuarterCirclePoint2(Point point, int r)
    {
        List<Point> pointList = new List<Point>();
        Point p;
        for (int i = 0; i <= r; i++)
        {
            int x = r - i;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(r * r - x * x), 0));

            // Store each point
            p = new Point();
            p.X = i + point.X;
            p.Y = r - height + point.Y;
            pointList.Add(p);
        }
        return pointList;
    }

    /// <summary>
    /// Bottom-right quarter of a circle centred at point. Because i counts down from r, the points
    /// run from (point.X + r, point.Y) to (point.X, point.Y + r). For r = 3: (3,0), (2,2), (1,3),
    /// (0,3).
    /// </summary>
    private static List<Point> GetQuarterCirclePoint3(Point point, int r)
    {
        List<Point> pointList = new List<Point>();
        Point p;
        for (int i = r; i >= 0; i--)
        {

            int height = Convert.ToInt32(Math.Round(Math.Sqrt(r * r - i * i), 0));

            // Store each point
            p = new Point();
            p.X = i + point.X;
            p.Y = height + point.Y;
            pointList.Add(p);
        }
        return pointList;
    }

    /// <summary>
    /// Bottom-left quarter of a circle centred at (point.X + r, point.Y), listed from (point.X + r,
    /// point.Y + r) to point. For r = 3: (3,3), (2,3), (1,2), (0,0).
    /// </summary>
    private static List<Point> GetQuarterCirclePoint4(Point point, int r)
    {
        List<Point> pointList = new List<Point>();
        Point p;
        for (int i = r; i >= 0; i--)
        {

            int x = r - i;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(r * r - x * x), 0));

            // Store each point
            p = new Point();
            p.X = i + point.X;
            p.Y = height + point.Y;
            pointList.Add(p);
        }
        return pointList;
    }

    /// <summary>
    /// Fills one quarter-disc wedge and strokes its arc. The arc runs from (X, Y + r) to (X + r,
    /// Y), with the same offsets as GetQuarterCirclePoint2, and the polygon closes through the
    /// circle's centre at the box's bottom-right corner. Dropping that centre before DrawLines
    /// leaves the two straight sides unstroked.
    /// </summary>
    private static void FillTopLeftCorner(Graphics graphics,
                                          Rectangle rect,
                                          TextureBrush brush,
                                          Color color,
                                          float lineWidth,
                                          bool transparent)
    {
        // 取出各個邊角的起始點
        List<Point> pointList = new List<Point>();
        // The radius is the box's shorter side, so a box that is not square still gets a circular
        // arc; a zero-size box yields one arc point.
        int cornerRadius;
        if (rect.Height <= rect.Width)
        {
            cornerRadius = rect.Height;
        }
        else
        {
            cornerRadius = rect.Width;
        }
        // Point is a struct, so reusing p is harmless: each Add stores a copy of its current
        // value.
        Point p = new Point();
        for (int i = -cornerRadius; i <= 0; i++)
        {
            p.X = rect.X + i + cornerRadius;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(
                            cornerRadius * cornerRadius - i * i)));
            p.Y = rect.Y + cornerRadius - height;
            pointList.Add(p);
        }
        p.X = rect.X + cornerRadius;
        p.Y = rect.Y + cornerRadius;
        pointList.Add(p);

        Point[] points = pointList.ToArray();
        if (!transparent)
        {
            graphics.FillPolygon(brush, points);
        }

        // 邊框只畫圓弧
        pointList.RemoveAt(pointList.Count - 1);
        points = pointList.ToArray();
        if (!Color.Transparent.Equals(color))
        {
            using (System.Drawing.Pen pen = new Pen(color, lineWidth))
            {
                graphics.DrawLines(pen, points);
            }
        }
    }

    /// <summary>
    /// Draws the top-right wedge, centred at the box's bottom-left (X, Y + r). The arc sits one
    /// pixel left of the true circle: i counts down from r, so the points run from (X + r - 1, Y +
    /// r) to (X - 1, Y). In FillInkBorder the first of them is where the straight right edge
    /// starts.
    /// </summary>
    private static void FillTopRightCorner(Graphics graphics,
                                           Rectangle rect,
                                           TextureBrush brush,
                                           Color color,
                                           float lineWidth,
                                           bool transparent)
    {
        // 取出各個邊角的起始點
        List<Point> pointList = new List<Point>();
        int cornerRadius;
        if (rect.Height <= rect.Width)
        {
            cornerRadius = rect.Height;
        }
        else
        {
            cornerRadius = rect.Width;
        }
        Point p = new Point();
        for (int i = cornerRadius; i >= 0; i--)
        {
            p.X = rect.X + i - 1;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(
                            cornerRadius * cornerRadius - i * i)));
            p.Y = rect.Y + cornerRadius - height;
            pointList.Add(p);
        }
        p.X = rect.X;
        p.Y = rect.Y + cornerRadius;
        pointList.Add(p);

        Point[] points = pointList.ToArray();
        if (!transparent)
        {
            graphics.FillPolygon(brush, points);
        }

        // 邊框只畫圓弧
        pointList.RemoveAt(pointList.Count - 1);
        points = pointList.ToArray();
        // Only the stroked arc's top end moves one more pixel left, to (X - 2, Y); the filled
        // wedge keeps (X - 1, Y).
        points[points.Length - 1].X -= 1;
        if (!Color.Transparent.Equals(color))
        {
            using (System.Drawing.Pen pen = new Pen(color, lineWidth))
            {
                graphics.DrawLines(pen, points);
            }
        }
    }

    /// <summary>
    /// Draws the bottom-right wedge, centred at the box's top-left. Since x = X - i - 1, the arc
    /// runs from (X + r - 1, Y) to (X - 1, Y + r), shifted one pixel left in the same way as the
    /// top-right corner.
    /// </summary>
    private static void FillBottomRightCorner(Graphics graphics,
                                              Rectangle rect,
                                              TextureBrush brush,
                                              Color color,
                                              float lineWidth,
                                              bool transparent)
    {
        // 取出各個邊角的起始點
        List<Point> pointList = new List<Point>();
        int cornerRadius;
        if (rect.Height <= rect.Width)
        {
            cornerRadius = rect.Height;
        }
        else
        {
            cornerRadius = rect.Width;
        }
        Point p = new Point();
        for (int i = -cornerRadius; i <= 0; i++)
        {
            p.X = rect.X - i - 1;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(
                            cornerRadius * cornerRadius - i * i)));
            p.Y = rect.Y + height;
            pointList.Add(p);
        }
        p.X = rect.X;
        p.Y = rect.Y;
        pointList.Add(p);

        Point[] points = pointList.ToArray();
        if (!transparent)
        {
            graphics.FillPolygon(brush, points);
        }

        // 邊框只畫圓弧
        pointList.RemoveAt(pointList.Count - 1);
        points = pointList.ToArray();
        if (!Color.Transparent.Equals(color))
        {
            using (System.Drawing.Pen pen = new Pen(color, lineWidth))
            {
                graphics.DrawLines(pen, points);
            }
        }
    }

    /// <summary>
    /// Draws the bottom-left wedge, centred at the box's top-right (X + r, Y). The arc runs from
    /// (X, Y) to (X + r, Y + r), giving GetQuarterCirclePoint4's offsets in reverse order.
    /// </summary>
    private static void FillBottomLeftCorner(Graphics graphics,
                                             Rectangle rect,
                                             TextureBrush brush,
                                             Color color,
                                             float lineWidth,
                                             bool transparent)
    {
        // 取出各個邊角的起始點
        List<Point> pointList = new List<Point>();
        int cornerRadius;
        if (rect.Height <= rect.Width)
        {
            cornerRadius = rect.Height;
        }
        else
        {
            cornerRadius = rect.Width;
        }
        Point p = new Point();
        for (int i = -cornerRadius; i <= 0; i++)
        {
            p.X = rect.X + i + cornerRadius;
            int height = Convert.ToInt32(Math.Round(Math.Sqrt(
                            cornerRadius * cornerRadius - i * i)));
            p.Y = rect.Y + height;
            pointList.Add(p);
        }
        p.X = rect.X + cornerRadius;
        p.Y = rect.Y;
        pointList.Add(p);

        Point[] points = pointList.ToArray();
        if (!transparent)
        {
            graphics.FillPolygon(brush, points);
        }

        // 邊框只畫圓弧
        pointList.RemoveAt(pointList.Count - 1);
        points = pointList.ToArray();
        if (!Color.Transparent.Equals(color))
        {
            using (System.Drawing.Pen pen = new Pen(color, lineWidth))
            {
                graphics.DrawLines(pen, points);
            }
        }
    }
    #endregion

}
