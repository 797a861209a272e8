using System;
using System.Drawing;
using System.Drawing.Imaging;
using ShapePainter = PanelRenderer;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Draws one tool into its slot of the bar: the image by index with its alignment, margins and
    /// stretch, the text with its alignment, margins, font and colour, and the selection cursor.
    /// </summary>
    internal class ToolRenderer
    {
        private SizeF scale;
        private TImageCollection images;

        public ToolRenderer(SizeF scale)
        {
            this.scale = scale;
        }

        public void SetImages(TImageCollection images)
        {
            this.images = images;
        }

        /// <summary>
        /// The cursor fills the slot less the cursor margins, with rounded corners, in the cursor
        /// gradient or, without gradient, in the cursor colour, and is outlined in BorderColor.
        /// </summary>
        public void DrawCursor(Graphics g, ShapePainter painter, Rectangle slot, CursorSettings cursor)
        {
            Rectangle area = Deflate(slot, cursor.Margins);
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            InkColor colors = cursor.CursorBackground;
            if (!cursor.UseGradient)
            {
                colors = new InkColor();
                colors.Color1 = cursor.CursorColor;
                colors.Color2 = Color.Empty;
                colors.Color3 = Color.Empty;
                colors.Color4 = cursor.CursorColor;
            }
            painter.FillGradientEllipse(g, area, cursor.CursorRadius * scale.Height, colors, cursor.BorderColor, scale.Height,
                GradientPainter.DitherMode.Vertical);
        }

        /// <summary>
        /// A selected tool shows its selected image, when that index is valid, and its selected
        /// font and colour. A disabled tool's text is grey.
        /// </summary>
        public void DrawIcon(Graphics g, Rectangle slot, bool selected, bool selectedImage, Tool tool)
        {
            int index = tool.ImageIndex;
            if (selectedImage && images != null && tool.ImageSelectedIndex >= 0 && tool.ImageSelectedIndex < images.Count)
            {
                index = tool.ImageSelectedIndex;
            }
            if (images != null && index >= 0 && index < images.Count)
            {
                DrawImage(g, Deflate(slot, tool.ImageMargins), tool, images[index]);
            }
            if (tool.Text != null && tool.Text.Length > 0)
            {
                Color color = selected ? tool.ForeColorSelected : tool.ForeColor;
                if (!tool.Enabled)
                {
                    color = SystemColors.GrayText;
                }
                using (Brush brush = new SolidBrush(color))
                using (StringFormat format = GetStringFormat(tool.TextAlignment))
                {
                    g.DrawString(tool.Text, selected ? tool.FontSelected : tool.Font, brush, Deflate(slot, tool.TextMargins), format);
                }
            }
        }

        private void DrawImage(Graphics g, Rectangle area, Tool tool, TImage image)
        {
            StyledImage source = image.GetImageSource();
            if (source != null)
            {
                Size size = source.GetSize();
                Rectangle bounds = tool.StretchImage ? area : Place(area, size, tool.ImageAlignment);
                // DrawTo reads the rectangle as left, top, right and bottom.
                source.DrawTo(g, new Rectangle(bounds.X, bounds.Y, bounds.Right, bounds.Bottom));
                return;
            }
            Bitmap bitmap = image.ImageInDesigner;
            if (bitmap == null)
            {
                return;
            }
            Rectangle dest = tool.StretchImage ? area : Place(area, bitmap.Size, tool.ImageAlignment);
            if (image.UseColorKey)
            {
                // The colour of the top-left pixel is drawn transparent.
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    Color key = bitmap.GetPixel(0, 0);
                    attributes.SetColorKey(key, key);
                    g.DrawImage(bitmap, dest, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            else
            {
                g.DrawImage(bitmap, dest, new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
            }
        }

        private static Rectangle Deflate(Rectangle slot, Margins margins)
        {
            return new Rectangle(slot.X + margins.Left, slot.Y + margins.Top,
                slot.Width - margins.Left - margins.Right, slot.Height - margins.Top - margins.Bottom);
        }

        private static Rectangle Place(Rectangle area, Size size, Alignment alignment)
        {
            int x = area.X;
            int y = area.Y;
            switch (alignment)
            {
                case Alignment.TopCenter:
                case Alignment.MiddleCenter:
                case Alignment.BottomCenter:
                    x += (area.Width - size.Width) / 2;
                    break;
                case Alignment.TopRight:
                case Alignment.MiddleRight:
                case Alignment.BottomRight:
                    x += area.Width - size.Width;
                    break;
            }
            switch (alignment)
            {
                case Alignment.MiddleLeft:
                case Alignment.MiddleCenter:
                case Alignment.MiddleRight:
                    y += (area.Height - size.Height) / 2;
                    break;
                case Alignment.BottomLeft:
                case Alignment.BottomCenter:
                case Alignment.BottomRight:
                    y += area.Height - size.Height;
                    break;
            }
            return new Rectangle(x, y, size.Width, size.Height);
        }

        private static StringFormat GetStringFormat(Alignment alignment)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            if (alignment == Alignment.TopCenter || alignment == Alignment.MiddleCenter || alignment == Alignment.BottomCenter)
            {
                format.Alignment = StringAlignment.Center;
            }
            else if (alignment == Alignment.TopRight || alignment == Alignment.MiddleRight || alignment == Alignment.BottomRight)
            {
                format.Alignment = StringAlignment.Far;
            }
            if (alignment == Alignment.MiddleLeft || alignment == Alignment.MiddleCenter || alignment == Alignment.MiddleRight)
            {
                format.LineAlignment = StringAlignment.Center;
            }
            else if (alignment == Alignment.BottomLeft || alignment == Alignment.BottomCenter || alignment == Alignment.BottomRight)
            {
                format.LineAlignment = StringAlignment.Far;
            }
            return format;
        }
    }
}
