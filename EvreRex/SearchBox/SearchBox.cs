/*
 * Draws a search field around an embedded TextBox: a framed inner area, a magnifying-glass icon at
 * the left and, while text is active, an X button at the right, all painted in Draw through the
 * double-buffering base. When the box is empty and unfocused it shows shadow text in a separate
 * colour; the activated flag tracks that mode, the focus handlers and the Text setter switch it,
 * and Text reads empty while the shadow is shown. Property setters call SetupLazyDrawableEntities,
 * which frees cached bitmaps as needed and repaints. Clicking the X raises ClearClick, pressing
 * the icon raises MagnifyingGlassClick, and Return raises EnterPressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
namespace EvreRex.SearchBox
{
    /// <summary>
    /// 검색용 상자입니다.
    /// 굴림체의 불분명한 디자인 대신, 간결하게 느껴지도록 디자인 했습니다.
    /// 
    /// Sample code
    ///     SearchBox search = new SearchBox();
    ///     search.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Italic); // Font, size, style is variable.
    ///     search.BorderArch = 5;
    ///     search.BorderColor = Color.Gold;
    ///     search.BackColor = Color.OliveDrab;
    ///     search.ForeColor = Color.IndianRed;
    ///     search.Width = 100;
    ///     search.Height = 23;
    ///     
    /// </summary>
    public class SearchBox : DoubleBufferingControl
    {
        #region Public Properties

        /// <summary>
        /// Shared defaults; the ShouldSerialize methods compare against them to decide what the
        /// designer writes.
        /// </summary>
        private static Color defaultBorderColor = Color.Transparent;
        private static Color[] defaultSurroundingColor = new Color[] { Color.Silver, Color.FromArgb(106, 131, 157) };
        private static Color defaultShadowTextColor = Color.Gray;
        private static Color defaultBackColor = Color.White;

        private string defaultShadowText = "Search...";

        /// <summary>
        /// Default 10, the same value ShouldSerializeBorderArch tests against.
        /// </summary>
        int m_BorderArch = 10;
        Color m_BorderColor = defaultBorderColor;
        Color[] m_SurroundingColor = defaultSurroundingColor;
        Color m_ShadowTextColor;
        /// <summary>
        /// Created last in the constructor and released in Dispose; every drawing step in Draw goes
        /// through it.
        /// </summary>
        InkRenderer inkRenderer;

        string m_ShadowText;
        TextBox m_textBox;
        /// <summary>
        /// Cached picture of the X button, built by RedrawXImage on first draw and kept until
        /// FreeControlFormGraphicsObjects; xImageGraphics draws into it and is freed with it.
        /// </summary>
        Bitmap xImage;
        Graphics xImageGraphics;
        /// <summary>
        /// True while the box holds user text or has focus, false while the shadow text is shown;
        /// change it only through SetActivated so a repaint follows.
        /// </summary>
        private bool activated = false;
        /// <summary>
        /// Scale relative to 96 DPI, refreshed by AdjustTextBoxBound at the start of each Draw and
        /// used by all later drawing steps; it stays zero until the first Draw.
        /// </summary>
        private SizeF currentScale;
        private InkColor inkColor;
        /// <summary>
        /// When true, the next TextChanged from the inner box is swallowed instead of being raised
        /// on this control; the focus handlers set it before swapping shadow text in or out.
        /// </summary>
        private bool settingInkColors = false;

        #endregion

        public SearchBox()
        {
            // Only Color1 and Color4 are set here; the PropertyChanged handler is attached further
            // down, so these writes cause no repaint.
            inkColor = new InkColor();
            inkColor.Color1 = defaultSurroundingColor[0];
            inkColor.Color4 = defaultSurroundingColor[1];

            m_ShadowText = defaultShadowText;
            m_ShadowTextColor = defaultShadowTextColor;

            // Add controls and set properties and event handler of controls.
            m_textBox = new TextBox();
            // The inner box must exist before the BackColor setter and Initialize below, both of
            // which write to it.
            this.Controls.Add(m_textBox);

            m_textBox.BackColor = base.BackColor;

            // This should be the option about the platform.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                m_textBox.Multiline = false;
            }
            else
            {
                m_textBox.Multiline = true;
            }
            m_textBox.BorderStyle = BorderStyle.None;
            // Focus, key and text events of the inner box are relayed as this control's own events
            // by the handlers below.
            m_textBox.GotFocus += new EventHandler(textBox_GotFocus);
            m_textBox.LostFocus += new EventHandler(textBox_LostFocus);
            m_textBox.Font = new Font("Tahoma", 9, FontStyle.Regular);
            m_textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
            m_textBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
            m_textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
            m_textBox.TextChanged += new EventHandler(textBox_TextChanged);

            inkColor.PropertyChanged +=new PropertyChangedEventHandler(OnPropertyChanged);

            // Set base properties
            this.Width = 240;
            this.Height = 36;

            this.BackColor = defaultBackColor;
            // Shows the shadow text; the Text assignment that follows finds the box unfocused and
            // empty, so it calls Initialize again.
            Initialize();
            this.Text = string.Empty;

            activated = false;
            settingInkColors = false;

            inkRenderer = new InkRenderer();
        }

        #region Public Event
        /// <summary>
        /// Occurs when the X button is clicked.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ClearClick;

        /// <summary>
        /// Occurs when the magnifying glass is clicked.
        /// </summary>
        public event EventHandler MagnifyingGlassClick;

        /// <summary>
        /// Raised from textBox_KeyUp when Return is released in the inner box.
        /// </summary>
        public event EventHandler EnterPressed;
        #endregion

        #region Property Wrapper
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // Only stores the colour; the inner box takes it over when it next leaves shadow
                // mode, in the Text setter or on focus.
                if (!base.ForeColor.Equals(value))
                {
                    base.ForeColor = value;
                }
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (!base.BackColor.Equals(value))
                {
                    base.BackColor = value;
                    // The inner box gets the same colour as the inner area, which DrawTextBoxArea
                    // fills with BackColor.
                    m_textBox.BackColor = value;
                    SetupLazyDrawableEntities(RedrawFlags.Background | RedrawFlags.ControlForm);
                }
            }
        }
        /// <summary>
        /// The designer writes the property into generated code only when this returns true, here
        /// when the colour is not white.
        /// </summary>
        protected virtual Boolean ShouldSerializeBackColor()
        {
            return BackColor != defaultBackColor;
        }

        public int BorderArch
        {
            get
            {
                return m_BorderArch;
            }
            set
            {
                // Negative values are ignored without error.
                if (value < 0)
                {
                    return; ;
                }
                if (m_BorderArch != value)
                {
                    m_BorderArch = value;
                    // DrawTextBoxArea multiplies the value by currentScale.Height before passing
                    // it to the renderer.
                    SetupLazyDrawableEntities(RedrawFlags.Background);
                }
            }
        }
        protected virtual Boolean ShouldSerializeBorderArch()
        {
            return !(m_BorderArch == 10);
        }

        public Color BorderColor
        {
            get
            {
                return m_BorderColor;
            }
            set
            {
                if (m_BorderColor != value)
                {
                    m_BorderColor = value;
                    SetupLazyDrawableEntities(RedrawFlags.Background);
                }
            }
        }
        protected virtual Boolean ShouldSerializeBorderColor()
        {
            return m_BorderColor != defaultBorderColor;
        }

        [Obsolete("Please use BackgroundColors property.")]
        public Color[] SurroundingColor
        {
            get
            {
                Color[] _SurroundingColor = new Color[4];
                _SurroundingColor[0] = BackgroundColors.Color1;
                _SurroundingColor[1] = BackgroundColors.Color2;
                _SurroundingColor[2] = BackgroundColors.Color3;
                _SurroundingColor[3] = BackgroundColors.Color4;
                return _SurroundingColor;
            }
            set
            {
                // Copies the array into the four InkColor slots: entries past the fourth are
                // ignored and missing ones become Color.Empty, so {Red, Blue} gives Color1 Red,
                // Color2 Blue and the rest empty. Every branch writes all four slots and each
                // write raises PropertyChanged, so one assignment repaints four times.
                if (value.Length >= 4)
                {
                    inkColor.Color1 = value[0];
                    inkColor.Color2 = value[1];
                    inkColor.Color3 = value[2];
                    inkColor.Color4 = value[3];
                }
                if (value.Length == 3)
                {
                    inkColor.Color1 = value[0];
                    inkColor.Color2 = value[1];
                    inkColor.Color3 = value[2];
                    inkColor.Color4 = Color.Empty;
                }
                if (value.Length == 2)
                {
                    inkColor.Color1 = value[0];
                    inkColor.Color2 = value[1];
                    inkColor.Color3 = Color.Empty;
                    inkColor.Color4 = Color.Empty;
                }
                if (value.Length == 1)
                {
                    inkColor.Color1 = value[0];
                    inkColor.Color2 = Color.Empty;
                    inkColor.Color3 = Color.Empty;
                    inkColor.Color4 = Color.Empty;
                }
                if (value.Length == 0)
                {
                    inkColor.Color1 = Color.Empty;
                    inkColor.Color2 = Color.Empty;
                    inkColor.Color3 = Color.Empty;
                    inkColor.Color4 = Color.Empty;
                } 
            }
        }

        /// <summary>
        /// Returns the live InkColor instance; writing its colours repaints through the handler
        /// attached in the constructor.
        /// </summary>
        public InkColor BackgroundColors
        {
            get
            {
                return this.inkColor;
            }
        }

        protected virtual Boolean ShouldSerializeSurroundingColor()
        {
            return m_SurroundingColor != defaultSurroundingColor;
        }

        public override string Text
        {
            get
            {
                // While the shadow text is shown the getter returns empty, so callers never
                // receive the shadow as input.
                if (IsActivated())
                {
                    return m_textBox.Text;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // On platforms other than Windows CE, a value beginning with "TestWindow.Form1, "
                // is ignored and the text stays as it was.
                if ((Environment.OSVersion.Platform != PlatformID.WinCE) && (value.StartsWith("TestWindow.Form1, ")))
                {
                    return;
                }

                // Writing the inner box raises its TextChanged, which textBox_TextChanged passes
                // on as this control's TextChanged unless settingInkColors is set.
                m_textBox.Text = value;

                //This code is for operation of shadowtext.
                if (value == string.Empty && !m_textBox.Focused)
                {
                    Initialize();
                }
                else
                {
                    // Any other value, including empty text while the box has focus, is shown in
                    // ForeColor as real input and turns the X button on.
                    m_textBox.ForeColor = this.ForeColor;
                    SetActivated(true);
                }
            }
        }
        protected virtual Boolean ShouldSerializeText()
        {
            // Because the getter returns empty in shadow mode, only real input is serialized.
            return Text != string.Empty;
        }

        public string ShadowText
        {
            get
            {
                return m_ShadowText;
            }
            set
            {
                if (!m_ShadowText.Equals(value))
                {
                    m_ShadowText = value;

                    // The new shadow text goes into the box right away only while it is showing;
                    // otherwise it waits for the next Initialize.
                    if (!IsActivated())
                    {
                        Initialize();
                    }
                    // None repaints the foreground without freeing any cached bitmap.
                    SetupLazyDrawableEntities(RedrawFlags.None);
                }
            }
        }
        protected virtual Boolean ShouldSerializeShadowText()
        {
            return m_ShadowText != defaultShadowText;
        }

        public Color ShadowTextColor
        {
            get
            {
                return m_ShadowTextColor;
            }
            set
            {
                if (!m_ShadowTextColor.Equals(value))
                {
                    m_ShadowTextColor = value;

                    // The colour is applied only in shadow mode, because Initialize would
                    // otherwise replace the user's text.
                    if (!IsActivated())
                    {
                        Initialize();
                    }
                }
            }
        }
        protected virtual Boolean ShouldSerializeShadowTextColor()
        {
            return m_ShadowTextColor != defaultShadowTextColor;
        }
        #endregion

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Left empty, so the base's parent-colour clear and parent-image copy are not used; the
        /// frame that Draw paints over the full Width by Height rectangle takes their place.
        /// </summary>
        protected override void DrawBackground(Graphics gxOff)
        {
        }

        protected override void Draw(Graphics gxOff)
        {
            base.Draw(gxOff);

            if (m_textBox != null)
            {
                // Runs first because it refreshes currentScale, which every later drawing step
                // multiplies by, and it fits the inner box and its font to the current size.
                AdjustTextBoxBound();
            }

            // RedrawAll rebuilds xImage if it was freed, so it must come before xImage is drawn
            // below.
            RedrawAll(gxOff);

            if (IsActivated())
            {
                //make transparent color  for DrawImage
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorKey(GetTransparentColor(), GetTransparentColor());

                //x button on offscreen
                RectangleF imageRect = GetGeometryXImage();
                // The X is copied at its own pixel size to the truncated corner of its geometry;
                // with Width 240 and Height 36 that corner is (212, 9) and the image is 15 by 15.
                Rectangle destRect = new Rectangle((int)imageRect.X, (int)imageRect.Y, xImage.Width, xImage.Height);
                Rectangle srcRect = new Rectangle(0, 0, xImage.Width, xImage.Height);

                gxOff.DrawImage(xImage, destRect, srcRect, GraphicsUnit.Pixel);
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // ClearClick is raised on a click in the X while text is shown; a handler can cancel
            // the clear.
            if (IsActivated())
            {
                // MousePosition is the cursor in screen coordinates when the click is handled, so
                // it is converted to client coordinates before the hit test.
                Point position = MousePosition;
                position = this.PointToClient(position);

                RectangleF geoXImage = GetGeometryXImage();
                // Edges are inclusive; with Width 240 and Height 36, clicks with X from 212.52 to
                // 227.52 and Y from 9 to 24 hit the X.
                if (geoXImage.X <= position.X &&
                    geoXImage.Right >= position.X &&
                    geoXImage.Y <= position.Y &&
                    geoXImage.Bottom >= position.Y)
                {
                    System.ComponentModel.CancelEventArgs CancelEventArgs = new System.ComponentModel.CancelEventArgs();
                    OnClearClick(CancelEventArgs);
                    if (CancelEventArgs.Cancel)
                    {
                        return;
                    }

                    // After the clear, a focused box stays active and empty, while an unfocused
                    // one goes back to shadow text.
                    m_textBox.Text = string.Empty;
                    if (!m_textBox.Focused)
                    {
                        SetActivated(false);
                        Initialize();
                    }
                }
            }
        }

        protected virtual void OnClearClick(System.ComponentModel.CancelEventArgs e)
        {
            // Every handler gets the same CancelEventArgs, and the Cancel value left after the
            // last handler decides.
            if (this.ClearClick != null)
            {
                this.ClearClick(this, e);
            }
        }

        protected virtual void OnMagnifyingGlassClick(EventArgs e)
        {
            if (this.MagnifyingGlassClick != null)
            {
                this.MagnifyingGlassClick(this, e);
            }
        }

        protected virtual void OnEnterPressed(EventArgs e)
        {
            if (this.EnterPressed != null)
            {
                this.EnterPressed(this, e);
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            Point pos = new Point(e.X, e.Y);
            // The icon reacts on mouse press, while the X reacts on click.
            if (IsClickedMagnifyingGlass(pos))
            {
                this.OnMagnifyingGlassClick(EventArgs.Empty);
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The renderer and the X cache are released before the base disposes its bitmaps and
            // components.
            inkRenderer.ReleaseNative();

            FreeControlFormGraphicsObjects();

            base.Dispose(disposing);
        }

        #region private methods
        /// <summary>
        /// Initialize this control.
        /// </summary>
        private void Initialize()
        {
            // ForeColor is set before Text so the shadow appears in the shadow colour;
            // SetActivated then repaints only if the mode changed.
            m_textBox.ForeColor = this.ShadowTextColor;
            m_textBox.Text = this.ShadowText;

            SetActivated(false);
        }

        private void RedrawAll(Graphics gxOff)
        {
            // The call order sets the stacking: frame, then inner area, then the icon on top;
            // RedrawXImage only builds the cached X bitmap and draws nothing here.
            DrawTextBoxFrame(gxOff);
            DrawTextBoxArea(gxOff);
            RedrawSearchIcon(gxOff);
            RedrawXImage();
        }

        private void DrawTextBoxFrame(Graphics gxOff)
        {
            // Truncated scale: 1 at 96 DPI, and still 1 at 144 DPI, where the scale is 1.5.
            int antiAliasingSize = (int)(1.0f * currentScale.Height);
            Rectangle useableWidth = new Rectangle(0, 0, this.Width, this.Height); 
            inkRenderer.DrawInk(gxOff, useableWidth, 0, BackgroundColors, Color.Transparent, antiAliasingSize, GradientPainter.DitherMode.InnerOnly);
        }

        private void DrawTextBoxArea(Graphics gxOff)
        {
            // Inset rectangle: with Width 240 and Height 36 it is x 6, y 5, width 227, height 24,
            // leaving the frame visible around it.
            int x = (int)(this.Width * 0.025f);
            int y = (int)(this.Height * 0.15f);
            int width = (int)((0.95f) * (this.Width - 1));
            int height = (int)((0.7f) * (this.Height - 1));
            inkRenderer.SetSmoothingMode(SmoothingMode.HighQuality);

            InkColor inkTextBackColor = new InkColor();
            inkTextBackColor.Color1 = this.BackColor;
            inkTextBackColor.Color4 = this.BackColor;

            // Both ends of the colour pair are BackColor and the outline is BorderColor;
            // BorderArch is multiplied by the vertical scale, so 10 becomes 12.5 at 120 DPI.
            inkRenderer.DrawInk(gxOff, new Rectangle(x, y, width, height), BorderArch * currentScale.Height, inkTextBackColor, this.BorderColor, 1, GradientPainter.DitherMode.InnerOnly);
        }

        private void RedrawSearchIcon(Graphics gxOff)
        {
            Color searchIconColor = Color.FromArgb(149, 155, 162);
            inkRenderer.SetSmoothingMode(SmoothingMode.HighQuality);


            RectangleF geometry = GetGeometry();

            Single divisionPlus = 0.2f;
            Single divisionMinus = 0.9f;
            // With Height 36 and Width 240 the icon square is (12, 9, 15, 15), Diameter is 8 and
            // the circle box is (15, 12, 8, 8).
            int Diameter = (int)(geometry.Height * 0.55f);
            int x = (int)(geometry.X + (divisionPlus * geometry.Width));
            int yBottom = (int)(geometry.Y + (divisionPlus * geometry.Height));
            Rectangle BoundOfDrawEllipse = new Rectangle(x, yBottom, Diameter, Diameter);
            // The handle runs from (28.5, 25.5) in that example to one pixel past the circle's
            // lower-right rim. The factor 0.5 + √2/4 ≈ 0.854 of the diameter marks where the 45°
            // line from the centre meets the circle, so the end is (22.83, 19.83).
            inkRenderer.DrawLine(gxOff,
                                        searchIconColor,
                                        BoundOfDrawEllipse.X + (geometry.Width * divisionMinus), 
                                        BoundOfDrawEllipse.Y + (geometry.Height * divisionMinus), 
                                        (Single)(x + (Diameter * (0.5 + Math.Sqrt(2) / 4))) + 1, 
                                        (Single)(yBottom + (Diameter * (0.5 + Math.Sqrt(2) / 4))) + 1,
                                        2 * currentScale.Height);

            inkRenderer.DrawCircle(gxOff, searchIconColor, BoundOfDrawEllipse, 2 * currentScale.Height);
        }

        private SizeF GetCurrentScale()
        {
            // With AutoScaleMode.Dpi the current dimensions are the screen DPI, so 96 DPI gives 1
            // and 120 DPI gives 1.25 in both directions.
            SizeF ParentScaleFactor = this.CurrentAutoScaleDimensions;
            return new SizeF(ParentScaleFactor.Width / 96, this.CurrentAutoScaleDimensions.Height / 96);
        }

        private void RedrawXImage()
        {
            Color xImageColor = Color.FromArgb(175, 177, 179);
            // Built only when missing, at the X geometry size truncated to whole pixels, and kept
            // until FreeControlFormGraphicsObjects drops it.
            if (xImage == null)
            {
                RectangleF geoXImage = GetGeometryXImage();
                xImage = new Bitmap((int)geoXImage.Width, (int)geoXImage.Height);
                xImageGraphics = Graphics.FromImage(xImage);
                xImageGraphics.Clear(BackColor);

                // The cross spans about 0.296 to 0.704 of the side, which is (1.3 − 0.707)/2 to
                // (0.7 + 0.707)/2; for a 15-pixel side that is 4.45 to 10.55.
                PointF leftTop = new PointF(
                    (1.3f - (float)Math.Sqrt(2) / 2) * geoXImage.Width / 2,
                    (1.3f - (float)Math.Sqrt(2) / 2) * geoXImage.Height / 2);
                PointF rightBottom = new PointF(
                    (0.7f + (float)Math.Sqrt(2) / 2) * geoXImage.Width / 2,
                    (0.7f + (float)Math.Sqrt(2) / 2) * geoXImage.Height / 2);
                // One pixel smaller than the bitmap in each direction, so the filled circle fits
                // inside it.
                Rectangle boundToPaintXImage = new Rectangle(0, 0, (int)geoXImage.Width - 1, (int)geoXImage.Height - 1);

                inkRenderer.SetSmoothingMode(SmoothingMode.HighQuality);
                inkRenderer.FillEllipse(xImageGraphics, xImageColor, boundToPaintXImage);
                inkRenderer.DrawLine(xImageGraphics, this.BackColor, leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y, 2 * currentScale.Height);
                inkRenderer.DrawLine(xImageGraphics, this.BackColor, rightBottom.X, leftTop.Y, leftTop.Y, rightBottom.X, 2 * currentScale.Height);
            }
        }

        private RectangleF GetGeometry()
        {
            // The side is 0.43 of Height rounded to whole pixels, and the square starts at 5% of
            // Width and 25% of Height; the X uses the same side and top.
            float side = (int)Math.Round(0.43f * this.Height);
            float x = 0.05f * this.Width;
            float y = 0.25f * this.Height;
            return new RectangleF(x, y, side, side);
        }

        private RectangleF GetGeometryXImage()
        {
            float side = (float)Math.Round(0.43f * this.Height);
            // Places the X square so it ends near 95% of Width.
            float x = 0.95f * this.Width - 0.43f * this.Height;
            float y = 0.25f * this.Height;
            return new RectangleF(x, y, side, side);
        }

        private Color GetTransparentColor()
        {
            // Returns a colour that differs from BackColor: Pink, or LightPink when BackColor is
            // Pink itself.
            if (BackColor != Color.Pink)
            {
                return Color.Pink;
            }
            else
            {
                return Color.LightPink;
            }
        }

        /// <summary>
        /// This method MUST BE AFTER BackColor or textbox's location are final. 
        /// </summary>
        private void AdjustTextBoxBound()
        {
            currentScale = GetCurrentScale();
            string familyName = m_textBox.Font.Name;
            FontStyle fontStyle = m_textBox.Font.Style;

            //for adjust font, this statement is needed. A new font is made only when the size
            //changes, and the one it replaces is disposed.
            float fontSize = this.Height / 4.0f / currentScale.Height;
            // The size is a quarter of the height divided by the scale: Height 36 gives 9 at 96
            // DPI and 7.2 at 120 DPI.
            if (m_textBox.Font.Size != fontSize)
            {
                Font oldFont = m_textBox.Font;
                m_textBox.Font = new Font(familyName, fontSize, fontStyle);
                oldFont.Dispose();
            }

            //Space between left border of control and arch of textbox. It's an experimental value.
            int x = (int)Math.Round(0.1f * this.Width + 0.43f * this.Height);

            // With Width 240 and Height 36 at 96 DPI the box gets (39, 11, 161, 14), between the
            // icon ending at 27 and the X starting at 212.52; only the height is multiplied by the
            // scale.
            int y = (int)Math.Round(0.3f * this.Height);
            int width = (int)Math.Round(0.8f * this.Width - 0.86f * this.Height);
            int height = (int)(Math.Round(0.4f * this.Height) * currentScale.Height);

            m_textBox.Bounds = new Rectangle(x, y, width, height);
        }

        private void SetupLazyDrawableEntities(RedrawFlags mask)
        {
            // None skips freeing any cache; Refresh paints at once rather than waiting like
            // Invalidate, and does not pass through the base's mayRedraw gate.
            if (mask == RedrawFlags.None)
            {
                base.DirtyForeground = true;
                base.Refresh();
                return;
            }

            if ((mask & RedrawFlags.Background) != RedrawFlags.None)
            {
                // No background object is cached, so this call frees nothing.
                FreeBackGraphicsObjects();
            }
            // BackColor passes ControlForm, because the cached X bitmap is filled with it.
            if ((mask & RedrawFlags.ControlForm) != RedrawFlags.None)
            {
                FreeControlFormGraphicsObjects();
            }

            // The foreground is marked dirty so OnPaint redraws it onto a fresh copy of the
            // background bitmap.
            base.DirtyForeground = true;
            this.Refresh();
        }

        private void FreeControlFormGraphicsObjects()
        {
            if (xImage != null)
            {
                xImage.Dispose();
                xImage = null;
            }
            if (xImageGraphics != null)
            {
                xImageGraphics.Dispose();
                xImageGraphics = null;
            }
        }

        private void FreeBackGraphicsObjects()
        {
        }
        #endregion

        #region TextBox's event is handled here
        private void textBox_GotFocus(object sender, EventArgs e)
        {
            // Raises this control's GotFocus first, then leaves shadow mode.
            this.OnGotFocus(e);
            if (!IsActivated())
            {
                // Set so that clearing the shadow text below is not raised as a TextChanged of
                // this control.
                settingInkColors = true;

                m_textBox.Text = string.Empty;
                m_textBox.ForeColor = this.ForeColor;
            }

            // Activated even with an empty box, so the X shows while the box has focus.
            SetActivated(true);
        }

        private void textBox_LostFocus(object sender, EventArgs e)
        {
            this.OnLostFocus(e);
            // Only an empty box goes back to shadow text; typed text stays active after focus
            // leaves.
            if (m_textBox.Text == string.Empty)
            {
                // Set so that writing the shadow text is not raised as TextChanged; Initialize
                // already deactivates, so the next SetActivated call changes nothing.
                settingInkColors = true;

                Initialize();
                SetActivated(false);
            }
        }

        private Boolean IsActivated()
        {
            return activated;
        }

        private void SetActivated(Boolean activated)
        {
            // Repaints only on a real change, so repeated calls with the same value cost nothing.
            if (this.activated != activated)
            {
                this.activated = activated;
                SetupLazyDrawableEntities(RedrawFlags.None);
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
            // EnterPressed follows the forwarded KeyUp, so it fires on key release rather than on
            // press.
            if (e.KeyCode == Keys.Return)
            {
                this.OnEnterPressed(EventArgs.Empty);
            }
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Return ends the input and types nothing, as in a Windows multiline box without
            // AcceptsReturn; Mono's box would add a line break.
            if (e.KeyChar == (char)Keys.Return)
            {
                e.Handled = true;
            }
            // Forwarded after Handled is set, so this control's KeyPress subscribers see Return as
            // already handled.
            this.OnKeyPress(e);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // The flag swallows exactly one TextChanged and is cleared by it.
            if (settingInkColors)
            {
                settingInkColors = false;
            }
            else
            {
                this.OnTextChanged(e);
            }
        }
        #endregion

        private Boolean IsClickedMagnifyingGlass(Point pos)
        {
            RectangleF geometry = GetGeometry();
            // Inclusive bounds; with Width 240 and Height 36 the icon area is X 12 to 27 and Y 9
            // to 24.
            if (pos.X >= geometry.X && pos.X <= geometry.X + geometry.Width &&
                pos.Y >= geometry.Y && pos.Y <= geometry.Y + geometry.Height)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every InkColor write lands here; the Background flag then marks the foreground dirty
            // and refreshes.
            SetupLazyDrawableEntities(RedrawFlags.Background);
        }

    }
}
