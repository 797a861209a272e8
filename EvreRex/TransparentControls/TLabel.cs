/*
 * TLabel draws wrapped text over a fill of its BackColor, which is blended onto the parent's
 * background by the opacity setting. All drawing happens in OnPaintBackground, and OnPaint does
 * nothing. On WinCE the result is composed once into a cached offscreen bitmap, which is rebuilt
 * only after ClearCachedImages drops it. On other platforms it is redrawn directly on every paint.
 * Property setters and resize, color and font changes clear the cache. A PropertyChanged event
 * from the parent, which TPanel and TPanelVista raise, marks the cache stale for the next WinCE
 * paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;


namespace EvreRex.TransparentControls
{
    public class TLabel : UserControl
    {
		#region Private members

		private Bitmap m_BmpOffscreen;
		private StringFormat m_StrFormat;
		/// <summary>
		/// Margins in pixels, taken off each side of the client rectangle before text is laid out
		/// and clipped.
		/// </summary>
		private int m_newMarginLR = 0;
		private int m_newMarginTB = 0;
		/// <summary>
		/// Graphics over m_BmpOffscreen; the two are created together and disposed together.
		/// </summary>
		private Graphics m_GrMask;
		private Bitmap m_Back;
		/// <summary>
		/// Set when the parent reports a change; the WinCE paint path consumes it by dropping the
		/// cached bitmap.
		/// </summary>
		private bool m_ReloadBackground = false;
		/// <summary>
		/// Passed to GdiHelper.DrawAlphaBitmapPlatform when the BackColor fill is blended. It
		/// matches the default checked by ShouldSerializeBackColorOpacity.
		/// </summary>
		private byte m_Opacity = 150;

        private global::System.ComponentModel.IContainer components;
        #endregion Private members


        public TLabel()
        {
            InitializeComponent();

            m_StrFormat = new StringFormat();
            m_StrFormat.Alignment = StringAlignment.Near;
            m_StrFormat.LineAlignment = StringAlignment.Near;

			this.Text = "EvreRex Inc";

            // Subscribes to the new parent's PropertyChanged, so a change in the parent's image
            // forces this label's cached composite to be rebuilt.
            ParentChanged += new EventHandler(delegate(object source, EventArgs e)
            {
                if (Parent != null)
                {
                    INotifyPropertyChanged iNotifyPropertyChanged = Parent as INotifyPropertyChanged;

                    if (iNotifyPropertyChanged != null)
                        iNotifyPropertyChanged.PropertyChanged += new PropertyChangedEventHandler(aParentControl_PropertyChanged);
                }
            });
        }


        public int MarginTopBottom
        {
            get { return m_newMarginTB; }
            // Unchanged values return early, so the cache is not thrown away for nothing; the two
            // alignment setters below clear it on every assignment.
            set { if (m_newMarginTB != value) { m_newMarginTB = value; ClearCachedImages(); Invalidate(); } }
        }

        protected virtual bool ShouldSerializeMarginTopBottom()
        {
            return true;
        }

        public int MarginLeftRight
        {
            get { return m_newMarginLR; }
            set { if (m_newMarginLR != value) { m_newMarginLR = value; ClearCachedImages(); Invalidate(); } }
        }

        protected virtual bool ShouldSerializeMarginLeftRight()
        {
            return true;
        }

        public byte BackColorOpacity
        {
            get { return m_Opacity; }
            set { if (m_Opacity != value) { m_Opacity = value; ClearCachedImages(); Invalidate(); } }
        }

        protected virtual bool ShouldSerializeBackColorOpacity()
        {
            return !(m_Opacity == 150);
        }

        public StringAlignment TextAlignHorizontal
        {
            get { return m_StrFormat.Alignment; }
            set { m_StrFormat.Alignment = value; ClearCachedImages(); Invalidate(); }
        }

        protected virtual bool ShouldSerializeTextAlignHorizontal()
        {
            return !(m_StrFormat.Alignment == StringAlignment.Near);
        }


        public StringAlignment TextAlignVertical
        {
            get { return m_StrFormat.LineAlignment; }
            set { m_StrFormat.LineAlignment = value; ClearCachedImages(); Invalidate(); }
        }

        protected virtual bool ShouldSerializeTextAlignVertical()
        {
            return !(m_StrFormat.LineAlignment == StringAlignment.Near);
        }

        public override string Text
        {
            get { return base.Text; }
            // Refresh paints synchronously, unlike the Invalidate used by the other setters.
            set { if (base.Text != value) { base.Text = value; ClearCachedImages(); this.Refresh(); } }
        }

        protected virtual bool ShouldSerializeText()
        {
            return true;
        }

        void aParentControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cache is only flagged here; it is cleared inside the next WinCE paint, and the
            // flag has no effect on other platforms.
            m_ReloadBackground = true;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The cached bitmap has the old Width and Height, so it must be recreated at the new
            // size.
            ClearCachedImages();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            ClearCachedImages();
            Invalidate();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            ClearCachedImages();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ClearCachedImages();
            Invalidate();
        }

        /// <summary>
        /// Left empty because the background pass already draws the text; drawing it again here
        /// would paint it twice.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                if (m_ReloadBackground)
                {
                    ClearCachedImages();
                    m_ReloadBackground = false;
                }

                // Draws into the offscreen bitmap only when it was just created; later paints
                // reuse the cached image unchanged.
                if (CheckCreateOffscreenGraphics())
                    DrawInternal(m_GrMask, new Point(0, 0));

                e.Graphics.DrawImage(m_BmpOffscreen, 0, 0);
            }
            else
            {
                // The base background is painted first, and the label is drawn on top of it every
                // time.
                base.OnPaintBackground(e);
                DrawInternal(e.Graphics, new Point(0, 0));
            }
        }

        /// <summary>
        /// The cached bitmaps are released by Dispose(bool), which the base Dispose calls.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
        }


        #region Offscreen Bitmap

        internal void ClearCachedImages()
        {
            // The Graphics is disposed before the bitmap it draws on.
            if (m_GrMask != null) { m_GrMask.Dispose(); m_GrMask = null; }
            if (m_BmpOffscreen != null) { m_BmpOffscreen.Dispose(); m_BmpOffscreen = null; }
        }

        /// <summary>
        /// Returns true only when a new bitmap was made, which tells the caller it is blank and
        /// must be drawn into.
        /// </summary>
        private bool CheckCreateOffscreenGraphics()
        {
            //Create image.
            if (m_BmpOffscreen == null)
            {
                // New offscreen image buffer
                m_BmpOffscreen = new Bitmap(Width, Height);
                // And a Graphics object to paint in that image
                m_GrMask = Graphics.FromImage(m_BmpOffscreen); // graphics object to draw un offscrenn image
                return true;
            }
            return false;
        }
        #endregion Offscreen Bitmap

        #region Draw stuff

        private void DrawInternal(Graphics gr, Point pntClientStart)
        {
            // A transparent ForeColor skips all drawing, including the background.
            if (ForeColor == Color.Transparent) return;

            Rectangle rect = new Rectangle(pntClientStart.X, pntClientStart.Y, Width, Height);

            // The fresh WinCE bitmap starts empty, so the parent's image is copied in first.
            // Elsewhere OnDrawBackground does this, but only for a non-transparent BackColor.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                DrawBackground(gr, pntClientStart);

            OnDrawBackground(gr, rect);

            // Negative inflation shrinks both sides. With Width 100 and MarginLeftRight 5, X moves
            // by 5 and Width becomes 90.
            rect.Inflate(-m_newMarginLR, -m_newMarginTB);

            OnDrawText(gr, rect);
        }


        private void OnDrawText(Graphics gr, Rectangle rect)
        {
            if (Text == null || Text.Length == 0) return;
            SolidBrush fgBrush = new SolidBrush(ForeColor);

            string[] lines = TButtonBase.WrapText(gr, Font, Text, rect.Width);

            SizeF size = new SizeF(0, 0);
            float maxWidth = 0;
            float maxHeight = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                size = gr.MeasureString(lines[i], Font);

                if (maxWidth < size.Width)
                    maxWidth = size.Width;

                if (maxHeight < size.Height)
                    maxHeight = size.Height;
            }

            // The block height is the tallest line times the line count, so 3 lines of 14 pixels
            // give 42.
            SizeF totalSize = new SizeF(maxWidth, maxHeight * lines.Length);

            int textLeft = rect.X, textTop = rect.Y;

            // With a rect height of 100 and a block of 42, Center moves the top down by 29 and Far
            // moves it down by 58.
            if (m_StrFormat.LineAlignment != StringAlignment.Near)
                if (m_StrFormat.LineAlignment == StringAlignment.Center)
                    textTop += (int)((rect.Height - totalSize.Height) / 2);
                else
                    textTop += (int)(rect.Height - totalSize.Height);

            Rectangle aDummyRect = new Rectangle(textLeft, textTop, rect.Width, (int)maxHeight);

            // Clipping to the inset rectangle cuts off lines that run past the margins; ResetClip
            // below removes the clip.
            Region newReg = new Region(rect);
            gr.Clip = newReg;

            aDummyRect.Height = (int)maxHeight;
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line gets its own row rectangle, so the horizontal alignment in m_StrFormat
                // applies line by line.
                gr.DrawString(lines[i], Font, fgBrush, aDummyRect, m_StrFormat);
                aDummyRect.Y += (int)maxHeight;
            }
            gr.ResetClip();

            newReg.Dispose();
            newReg = null;

            fgBrush.Dispose();
            fgBrush = null;
        }





        private void DrawBackground(Graphics gr, Point startPoint)
        {
            IControlBackground ctrl = Parent as IControlBackground;

            if (ctrl == null || ctrl.OffscreenImage == null)
            {
                if (m_Back == null && Parent != null) //If this is not null no need to use the clear
                {
                    gr.Clear(Parent.BackColor);
                    return;
                }

                gr.DrawImage(m_Back, startPoint.X, startPoint.Y);
            }
            else
            {
                // Bounds is this control's position in the parent's client area, and it selects
                // the matching piece of the parent's offscreen image.
                Rectangle ctrlClientRect = Bounds;
                ctrlClientRect.X = Bounds.X;
                ctrlClientRect.Y = Bounds.Y;

                // A control that starts beyond the right or bottom edge of the parent image copies
                // nothing.
                if (ctrlClientRect.X > ctrl.OffscreenImage.Width ||
                   ctrlClientRect.Y > ctrl.OffscreenImage.Height)
                {
                    return;
                }

                gr.DrawImage(ctrl.OffscreenImage, startPoint.X, startPoint.Y, ctrlClientRect, GraphicsUnit.Pixel);
            }
        }

        private void OnDrawBackground(Graphics gr, Rectangle rect)
        {
            // A transparent BackColor skips both the parent copy on non-WinCE platforms and the
            // translucent fill.
            if (BackColor.Equals(Color.Transparent))
                return;

            if (Environment.OSVersion.Platform != PlatformID.WinCE)
                DrawBackground(gr, rect.Location);

            // The BackColor is filled into a temporary bitmap so it can be blended with m_Opacity
            // instead of painted solid.
            Bitmap btempControlImage = new Bitmap(rect.Width, rect.Height);

            using (Graphics tmpGr = Graphics.FromImage(btempControlImage))
                tmpGr.Clear(BackColor);

            GdiHelper.DrawAlphaBitmapPlatform(gr, btempControlImage, m_Opacity, rect.X, rect.Y);

            btempControlImage.Dispose();
            btempControlImage = null;
        }


        #endregion Draw stuff

        /// <summary>
        /// With disposing true, the background bitmap and the offscreen cache are released before
        /// the designer components and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This releases the cached bitmaps before the base class disposes.
                if (m_Back != null) { m_Back.Dispose(); m_Back = null; }
                ClearCachedImages();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TLabel";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
