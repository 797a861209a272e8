/*
 * Draws a rectangle for one item of a row, in one of three ways. With UseGradient set, it draws an
 * ink stroke that is rendered once into a cached bitmap. With a zero radius, it draws a plain
 * filled and bordered rectangle. Otherwise it draws a rounded rectangle. Draw and DrawInDesginer
 * both go through DrawRectangle, which moves the style's bounds down by the given offset. The
 * setters for BorderColor, Radius, GradientBackground and UseGradient, and any change inside the
 * gradient colors, dispose the cached bitmap so that the next gradient draw rebuilds it. The
 * bitmap keeps the size of the bounds it was first drawn with until one of those setters or
 * Dispose clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

using System.Drawing.Drawing2D;
namespace EvreRex
{
    public class ItemStyleRectangle : ItemStyle
    {
        /// <summary>
        /// Given as the name in the constructor; ShouldSerializeName compares against it, so a name
        /// is persisted only when it differs.
        /// </summary>
        internal static string DefaultName = "Rectangle";
        private Color aFillColor;
        private Color aBorderColor = Color.FromArgb(57, 57, 57);
        float aRadius = 0.0f;
        private InkColor aGradientBackground;
        private bool aUseGradient;
        /// <summary>
        /// Holds the rendered gradient; it stays null until the first gradient draw and goes back
        /// to null in DisposeBuffer.
        /// </summary>
        private Bitmap aBuffer = null;
        /// <summary>
        /// Maps aColorKey to transparent when the cached bitmap is drawn, so the area the ink
        /// stroke leaves untouched shows what lies underneath.
        /// </summary>
        private ImageAttributes aImageAttributes = null;
        /// <summary>
        /// Used both to clear the cached bitmap and as the transparent key, so any pixel of this
        /// color that the ink stroke itself draws also becomes transparent.
        /// </summary>
        private Color aColorKey = Color.Magenta;
        /// <summary>
        /// A single renderer is shared by the transparent rounded-border path and the gradient
        /// path.
        /// </summary>
        RectangleRenderer aGDraw = null;

        public ItemStyleRectangle()
            : base()
        {
            this.DataType = RowItemType.RowItemRectangle;

            aGradientBackground = new InkColor();
            aGradientBackground.Color1 = Color.FromArgb(74, 77, 74);
            aGradientBackground.Color2 = Color.Empty;
            aGradientBackground.Color3 = Color.Empty;
            aGradientBackground.Color4 = Color.FromArgb(33, 33, 33);
            // The subscription lets edits to the individual gradient colors invalidate the cached
            // bitmap, not just replacement of the whole InkColor.
            aGradientBackground.PropertyChanged += new
                PropertyChangedEventHandler(aGradientBackground_PropertyChanged);
            aGDraw = new RectangleRenderer();
            this.Name = ItemStyleRectangle.DefaultName;
        }

        public Color FillColor
        {
            get { return aFillColor; }
            set { this.aFillColor = value; NotifyChanged(); }
        }

        /// <summary>
        /// Always returns true, so the fill color is persisted even when it holds its default
        /// value.
        /// </summary>
        virtual protected bool ShouldSerializeFillColor()
        {
            return true;
        }

        virtual protected bool ShouldSerializeName()
        {
            return this.Name != ItemStyleRectangle.DefaultName;
        }

        virtual protected void ResetName()
        {
            this.Name = ItemStyleRectangle.DefaultName;
        }

        public Color BorderColor
        {
            get { return aBorderColor; }
            set
            {
                this.aBorderColor = value; DisposeBuffer();
                NotifyChanged();
            }
        }

        public float Radius
        {
            // The property holds the unscaled radius, so a value read and assigned back stays the
            // same. The border paths scale it: at a height factor of 1.5, a radius of 4 draws as 6.
            get { return this.aRadius; }
            set
            {
                this.aRadius = value; DisposeBuffer();
                NotifyChanged();
            }
        }

        public InkColor GradientBackground
        {
            get { return aGradientBackground; }
            set
            {
                // Detaches from the old InkColor so that it no longer invalidates this style;
                // removing a newly created delegate works because delegates compare equal by
                // target and method. The new value must not be null, because the handler is
                // attached to it on the next step.
                if (this.aGradientBackground != null)
                {
                    aGradientBackground.PropertyChanged -= new
                        PropertyChangedEventHandler(aGradientBackground_PropertyChanged);
                }
                this.aGradientBackground = value;
                aGradientBackground.PropertyChanged += new
                    PropertyChangedEventHandler(aGradientBackground_PropertyChanged);
                DisposeBuffer();
                NotifyChanged();
            }
        }

        void aGradientBackground_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DisposeBuffer();
            NotifyChanged();
        }

        public bool UseGradient
        {
            get { return aUseGradient; }
            set { this.aUseGradient = value; DisposeBuffer(); NotifyChanged(); }
        }

        public override void Dispose()
        {
            DisposeBuffer();
        }

        private void DisposeBuffer()
        {
            if (this.aBuffer != null)
            {
                this.aBuffer.Dispose();
                this.aBuffer = null;
            }
        }

        /// <summary>
        /// Draws the contents of the given Graphics object using the
        /// specified data. Made virtual for class desinger
        /// </summary>
        /// <param name="gr">The Graphics object to draw to.</param>
        /// <param name="anOffsetY">Offset to the rooards the top</param>
        public virtual void DrawInDesginer(Graphics gr, int anOffsetY)
        {
            DrawRectangle(gr, anOffsetY);
        }

        /// <summary>
        /// Draws the contents of the given Graphics object using the
        /// specified data.
        /// </summary>
        /// <param name="gr">The Graphics object to draw to.</param>
        /// <param name="aData">The RowItemRectangle specifying the data
        /// to draw.</param>
        /// <param name="anOffsetY">Offset to the rooards the top</param>
        public virtual void Draw(Graphics gr, RowItemRectangle aData, int anOffsetY)
        {
            // The result depends only on this style's properties and bounds, so every row that
            // uses the style draws the same rectangle.
            DrawRectangle(gr, anOffsetY);
        }

        private void DrawRectangle(Graphics e, int anOffsetY)
        {
            Rectangle r = this.GetBounds();
            r.Y += anOffsetY;
            // The gradient path takes precedence over FillColor and Radius.
            if (this.aUseGradient)
            {
                // The gradient path is given the unscaled radius.
                DrawGradientRectangle(e, r, this.aGradientBackground, this.aBorderColor, this.aRadius);
                return;
            }
            if (this.aRadius == 0.0f)
            {
                // A Transparent fill or border skips its own fill or outline call entirely.
                if (!aFillColor.Equals(Color.Transparent))
                {
                    using (SolidBrush fillbrush = new SolidBrush(aFillColor))
                    {
                        e.FillRectangle(fillbrush, r);
                    }
                }
                if (!aBorderColor.Equals(Color.Transparent))
                {
                    using (Pen borderPen = new Pen(aBorderColor))
                    {
                        e.DrawRectangle(borderPen, r);
                    }
                }
            }
            else
                if (aFillColor.Equals(Color.Transparent))
                {
                    RectangleRenderer.UseGdiFallback = true;
                    aGDraw.DrawBorder(e, r,
                        (int)(Radius * RowPanel.ScaleFactor.Height) * 2, this.aBorderColor, 1);
                    RectangleRenderer.UseGdiFallback = false;
                }
                else
                {
                    using (Pen borderPen = new Pen(aBorderColor))
                    {
                        // Both sides of the corner size use the same truncated value. For example,
                        // a radius of 4 at height factor 1.5 gives corners 12 by 12.
                        round(e, borderPen, aFillColor, r, new Size((int)(Radius * RowPanel.ScaleFactor.Height) * 2,
                            (int)(Radius * RowPanel.ScaleFactor.Height) * 2));
                    }
                }
        }

        /// <summary>
        /// Draws the four straight edges as lines, then fills and outlines a full ellipse of size
        /// ellsize in each corner. Last, it fills an octagon through the ends of the straight
        /// edges. That fill covers the parts of each corner ellipse's outline that fall inside the
        /// shape, leaving the outer arcs as the corners. For r = (0,0,100,40) and a 12 by 12
        /// ellsize, the octagon runs (6,1),(94,1),(100,6),(100,34),(94,40),(6,40),(1,34),(1,6). Its
        /// top and left vertices sit one pixel inside the rectangle, so the fill does not cover
        /// those border lines.
        /// </summary>
        private static void round(Graphics e, Pen borderPen, Color aFillColor, Rectangle r,
            Size ellsize)
        {
            Point[] points = new Point[8];

            // Make the top left corner.
            points[0].X = r.Left + ellsize.Width / 2;
            points[0].Y = r.Top + 1;

            // Make the top right corner.
            points[1].X = r.Right - ellsize.Width / 2;
            points[1].Y = r.Top + 1;

            points[2].X = r.Right;
            points[2].Y = r.Top + ellsize.Height / 2;

            points[3].X = r.Right;
            points[3].Y = r.Bottom - ellsize.Height / 2;

            points[4].X = r.Right - ellsize.Width / 2;
            points[4].Y = r.Bottom;

            points[5].X = r.Left + ellsize.Width / 2;
            points[5].Y = r.Bottom;

            points[6].X = r.Left + 1;
            points[6].Y = r.Bottom - ellsize.Height / 2;

            points[7].X = r.Left + 1;
            points[7].Y = r.Top + ellsize.Height / 2;

            Brush bfill = new SolidBrush(aFillColor);

            e.DrawLine(borderPen, r.Left + ellsize.Width / 2, r.Top,
                r.Right - ellsize.Width / 2, r.Top);
            e.FillEllipse(bfill, (int)(r.Right - ellsize.Width),
                (int)r.Top, (int)ellsize.Width, (int)ellsize.Height);
            e.DrawEllipse(borderPen, (int)(r.Right - ellsize.Width),
                (int)r.Top, (int)ellsize.Width, (int)ellsize.Height);
            e.DrawLine(borderPen, r.Right, r.Top + ellsize.Height / 2,
                r.Right, r.Bottom - ellsize.Height / 2);
            e.FillEllipse(bfill, (int)(r.Right - ellsize.Width),
                (int)(r.Bottom - ellsize.Height), (int)ellsize.Width, (int)ellsize.Height);
            e.DrawEllipse(borderPen, (int)(r.Right - ellsize.Width),
                (int)(r.Bottom - ellsize.Height), (int)ellsize.Width, (int)ellsize.Height);
            e.DrawLine(borderPen, r.Right - ellsize.Width / 2, r.Bottom,
                r.Left + ellsize.Width / 2, r.Bottom);
            e.FillEllipse(bfill, (int)(r.Left), (int)(r.Bottom - ellsize.Height),
                (int)ellsize.Width, (int)ellsize.Height);
            e.DrawEllipse(borderPen, (int)(r.Left), (int)(r.Bottom - ellsize.Height),
                (int)ellsize.Width, (int)ellsize.Height);
            e.DrawLine(borderPen, r.Left, r.Bottom - ellsize.Height / 2,
                r.Left, r.Top + ellsize.Height / 2);
            e.FillEllipse(bfill, (int)(r.Left), (int)(r.Top),
                    (int)ellsize.Width, (int)ellsize.Height);
            e.DrawEllipse(borderPen, (int)(r.Left), (int)(r.Top),
                (int)ellsize.Width, (int)ellsize.Height);
            e.FillPolygon(bfill, points);
            bfill.Dispose();
        }


        /// <summary>
        /// On the first call after an invalidation, renders the ink stroke into a new bitmap the
        /// size of the bounds; every call then draws that bitmap with the color key applied. Bounds
        /// of zero width or height make the Bitmap constructor throw.
        /// </summary>
        private void DrawGradientRectangle(Graphics e, Rectangle aR, InkColor anInkColors,
            Color aBorderColor, float aRadius)
        {
            if (aBuffer == null)
            {
                aBuffer = new Bitmap(aR.Width, aR.Height);
                aImageAttributes = new ImageAttributes();
                aImageAttributes.SetColorKey(aColorKey, aColorKey);

                using (Graphics buffer = Graphics.FromImage(aBuffer))
                {
                    // The one-pixel-smaller rectangle keeps the right and bottom edges of the
                    // stroke inside the bitmap.
                    Rectangle nr = new Rectangle(0, 0, aR.Width - 1, aR.Height - 1);
                    buffer.Clear(aColorKey);
                    aGDraw.SetRenderMode(SmoothingMode.AntiAlias);
                    aGDraw.DrawInkStroke(buffer, nr, aRadius, anInkColors, aBorderColor);
                }
            }
            // The whole bitmap is scaled into the current bounds, so a bitmap built for other
            // bounds is stretched rather than rebuilt.
            e.DrawImage(aBuffer, aR, 0, 0, aBuffer.Width, aBuffer.Height,
                GraphicsUnit.Pixel, aImageAttributes);
        }
}
}
