/*
 * Draws a text item of a row. It first fills the item background, then draws the row's text, or in
 * the designer the style's Name, inside the style's bounds moved down by the given offset.
 * GetStringFormat turns the style's Alignment into horizontal and vertical string alignment. With
 * wrapping enabled, Wrap splits the text into lines by measured width, and DrawTextWrapEnabled
 * positions that block of lines vertically and draws one line per slot, clipped to the bounds.
 * Without wrapping, the whole string is drawn in one call with a cached brush. The Font, ForeColor
 * and selected-color setters notify only when the value differs; TextWrapEnabled notifies on every
 * assignment and DisplayMember never does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvreRex
{
    public class ItemStyleText : ItemStyle
    {
        /// <summary>
        /// Dispose disposes whatever Font is held here, including one assigned through the setter,
        /// so the style owns its font.
        /// </summary>
        private Font aFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
        private Color aForeColor = SystemColors.ControlText;

        private Color aSelectedForeColor = Color.White;
        private Color aSelectedBackGround = Color.Transparent;

        private bool aTextWrapEnabled = true;

        public ItemStyleText()
            : base()
        {
            this.DataType = RowItemType.RowItemText;
        }

        public Font Font
        {
            get { return aFont; }
            set
            {
                if (this.aFont != (Font)value)
                {
                    this.aFont = value;
                    NotifyChanged();
                }
            }
        }

        virtual protected bool ShouldSerializeFont()
        {
            return true;
        }

        public Color ForeColor
        {
            get { return aForeColor; }
            set
            {
                if (this.aForeColor != value)
                {
                    this.aForeColor = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// ControlText is the initial value, so only a different color is persisted.
        /// </summary>
        virtual protected bool ShouldSerializeForeColor()
        {
            return this.aForeColor != SystemColors.ControlText;
        }

        public bool TextWrapEnabled
        {
            get { return aTextWrapEnabled; }
            set { this.aTextWrapEnabled = value; NotifyChanged(); }
        }

        internal Color GetSelectedForeColor()
        {
            return aSelectedForeColor;
        }

        /// <summary>
        /// Notifies only on a real change. ShouldSerializeSelectedForeColor treats White, the
        /// initial value, as the one not to persist.
        /// </summary>
        internal void SetSelectedForeColor(Color value)
        {
            if (this.aSelectedForeColor != value)
            {
                this.aSelectedForeColor = value;
                NotifyChanged();
            }
        }

        virtual protected bool ShouldSerializeSelectedForeColor()
        {
            return this.aSelectedForeColor != Color.White;
        }

        /// <summary>
        /// Wrapping starts enabled, so only the disabled state is persisted.
        /// </summary>
        virtual protected bool ShouldSerializeTextWrapEnabled()
        {
            return !aTextWrapEnabled;
        }

        public string DisplayMember
        {
            get { return this.displayMember; }
            // Unlike the other setters, this one calls no NotifyChanged, so a change raises no
            // redraw notification.
            set
            {
                this.displayMember = value;
            }
        }

        virtual protected bool ShouldSerializeDisplayMember()
        {
            return this.displayMember != null && this.displayMember.Length > 0;
        }

        public override void Dispose()
        {
            if (this.aFont != null)
            {
                this.aFont.Dispose();
                // After this, DrawText returns early because the font is null.
                this.aFont = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Draws the contents of the given Graphics object using the
        /// specified data. Made virtual for class desinger
        /// </summary>
        /// <param name="gr">The Graphics object to draw to.</param>
        /// <param name="anOffsetY">Offset to the roards the top</param>
        public virtual void DrawInDesginer(Graphics gr, int anOffsetY)
        {
            // In the designer, the style's Name stands in for row text.
            FillItemBackground(gr, GetBounds(), anOffsetY);
            DrawText(gr, this.Name, anOffsetY);
        }

        /// <summary>
        /// Draws the contents of the given Graphics object using the specified data.
        /// </summary>
        /// <param name="gr">The Graphics object to draw to.</param>
        /// <param name="aData">The RowItemText specifying the data to draw. </param>
        /// <param name="anOffsetY">Offset to the roards the top</param>
        public virtual void Draw(Graphics gr, RowItemText aData, int anOffsetY)
        {
            //Prepare backround color
            FillItemBackground(gr, GetBounds(), anOffsetY);

            //Get text and prepare
            string s = this.Name;
            // A null item falls back to the style's Name. A non-null item whose Text is null or
            // empty draws only the background.
            if (aData != null)
            {
                s = aData.Text;
            }
            DrawText(gr, s, anOffsetY);
        }

        internal void DrawText(Graphics e, string aString, int anOffsetY)
        {
            string s = aString;
            // Returns without drawing when the font has been disposed or there is no text.
            if (this.aFont == null || s == null || s.Length == 0)
            {
                return;
            }
            Rectangle r = this.GetBounds();
            r.Y += anOffsetY;
            StringFormat sf = this.GetStringFormat();
            if (this.aTextWrapEnabled)
            {
                DrawTextWrapEnabled(e, this.aFont, s, r, sf);
                return;
            }
            // The brush comes from BrushPenCache and is not disposed here, unlike the brush the
            // wrapping path creates.
            SolidBrush myBrush = BrushPenCache.GetBrush(this.aForeColor);
            e.DrawString(s, this.aFont, myBrush, r, sf);
        }

        /// <summary>
        /// Measures every wrapped line and uses the tallest one as a uniform slot height; the block
        /// height is that height times the line count. For 3 lines of at most 13 pixels in bounds
        /// 60 high, the block is 39: Center moves it down (60 - 39) / 2 = 10 (10.5 truncated), and
        /// Far moves it down 21. A block taller than the bounds gets a negative offset and starts
        /// above the top edge, where the clip hides the overflow.
        /// </summary>
        private void DrawTextWrapEnabled(Graphics e, Font aFont, string s, Rectangle r, StringFormat sf)
        {
            if (s == null || s.Length == 0 || r.Width == 0)
            {
                return;
            }
            SolidBrush myBrush = new SolidBrush(aForeColor);
            string[] ns = Wrap(e, aFont, s, r.Width);
            SizeF stringSize = new SizeF(0, 0);
            float maxWidth = 0;
            float maxHeight = 0;
            for (int i = 0; i < ns.Length; i++)
            {
                stringSize = e.MeasureString(ns[i], aFont);
                if (maxWidth < stringSize.Width)
                {
                    maxWidth = stringSize.Width;
                }
                if (maxHeight < stringSize.Height)
                {
                    maxHeight = stringSize.Height;
                }
            }
            
            SizeF totalSize = new SizeF(maxWidth, maxHeight * ns
                .Length);
            int myX = r.X;
            int myY = r.Y;
            if (sf.LineAlignment == StringAlignment.Near)
            {
                myY += 0;
            }
            else if ((int)sf.LineAlignment ==
                (int)StringAlignment.Center)
            {
                myY += (int)((r.Height - totalSize.Height) / 2);
            }
            else
            {
                myY += (int)(r.Height - totalSize.Height);
            }
            Point myPos = new Point(myX, myY);
            // Each slot spans the full width, so the StringFormat still applies horizontal
            // alignment inside every line.
            Rectangle aR = new Rectangle(myPos.X, myPos.Y, r.Width, (int)maxHeight);
            Region aRegion = new Region(r);
            // This replaces any clip the Graphics already had, and ResetClip afterwards leaves it
            // with no clip at all.
            e.Clip = aRegion;
            aR.Height = (int)maxHeight;
            for (int i = 0; i < ns.Length; i++)
            {
                e.DrawString(ns[i], aFont, myBrush, aR, sf);
                aR.Y += (int)maxHeight;
            }
            e.ResetClip();
            aRegion.Dispose();
            aRegion = null;
            myBrush.Dispose();
            myBrush = null;
        }

        /// <summary>
        /// Breaks text greedily into lines narrower than maxLength, measured with the given font.
        /// maxLength must be positive: zero fails at the capacity division and a negative value
        /// gives a negative capacity.
        /// </summary>
        public string[] Wrap(Graphics gr, Font aFont, String text, int maxLength)
        {
            string[] aNewLineTexts;
            List<String> arr;
            String newLine;
            SizeF stringSize = gr.MeasureString(text, aFont);
            // Text that already fits is returned as one line, untouched, newlines included.
            if (stringSize.Width < maxLength)
            {
                return new string[] { text };
            }

            // "\r\n" pairs and doubled "\n" become spaces. A lone "\n" becomes " \r\n ", and the
            // next step turns that "\r" into a space, leaving "\n" as a separate word. Everything
            // is then split on single spaces.
            text = text.Replace("\r\n", " ");
            text = text.Replace("\n\n", " ");
            text = text.Replace("\n", " \r\n ");
            text = text.Replace("\r", " ");
            text = text.Replace("\t\n", " \t\r\n ");
            text = text.Replace("\n\t", " \r\n\t ");

            aNewLineTexts = text.Split(new char[]{ ' ' });
            arr = new List<string>((int)(text.Length / maxLength));
            newLine = String.Empty;

            foreach (String aNewLineText in aNewLineTexts)
            {
                // Empty words, which come from runs of spaces, are skipped.
                if (aNewLineText.Length > 0)
                {
                    // The comparison is strict, so a line measuring exactly maxLength is wrapped.
                    // A word wider than maxLength still gets its own line, unbroken. If the first
                    // word alone is too wide, an empty first line is added before it.
                    if (gr.MeasureString(newLine +
                        " " + aNewLineText, aFont).Width
                        < maxLength)
                    {
                        if (arr.Count == 0
                            && newLine.Length == 0)
                        {
                            newLine = aNewLineText;
                        }
                        else
                        {
                            newLine += " " +
                                aNewLineText;
                        }
                    }
                    else
                    {
                        arr.Add(newLine);
                        newLine = aNewLineText;
                    }
                }
            }
            if (newLine != String.Empty)
            {
                arr.Add(newLine);
            }

            return arr.ToArray();
        }

        /// <summary>
        /// Creates a string format whose horizontal and vertical
        /// alignment match the alignment of this instance.
        /// </summary>
        /// <returns>new string format for drawing the text with
        /// respect to the specified alignment.</returns>
        private StringFormat GetStringFormat()
        {
            StringFormat result = new StringFormat();
            // Values that match no case leave the StringFormat defaults, which are Near for both
            // directions.
            switch (this.Alignment)
            {
                case Alignment.TopLeft:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.TopCenter:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.TopRight:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
                case Alignment.MiddleLeft:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.MiddleCenter:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.MiddleRight:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
                case Alignment.BottomLeft:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.BottomCenter:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.BottomRight:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
            }
            return result;
        }
    }
}
