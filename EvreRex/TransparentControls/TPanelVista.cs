using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using RoundedButtonPainter = RectangleRenderer;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// A panel with a rounded, gradient, optionally semi-transparent background. The background is
    /// cached in m_mybmp and exposed to children as OffscreenImage.
    /// </summary>
    public class TPanelVista : Panel, INotifyPropertyChanged, IControlBackground
    {
		private PropertyChangedEventHandler _PropertyChanged;
		public event PropertyChangedEventHandler PropertyChanged {add { _PropertyChanged += value; } remove { _PropertyChanged -= value; } }
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_PropertyChanged != null)
			{
				_PropertyChanged(this, e);
			}
		}


		#region Private members

		private Color m_borderColor = Color.Transparent;
		private InkColor m_BackColor;
		private Bitmap m_mybmp;
		private int m_MyRadius = 0;
		private RoundedButtonPainter m_GPath;
		private bool m_bDisposed = false;
		private bool m_bReadingParent = false;
		/// <summary>
		/// A value of 250 or above is treated as opaque and drawn without alpha blending.
		/// </summary>
		private byte m_Opacity = 255;

		/// <summary>
		/// A parameterless delegate used to marshal cache clearing and invalidation onto the UI
		/// thread.
		/// </summary>
		private new delegate void Invoke();

		#endregion


		public TPanelVista()
		{

			//Create gradient background
			CreateStandardInkColor();

			//Create a path so our background will be drawn as round
			m_GPath = new RoundedButtonPainter();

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

		#region Properties


        /// <summary>
        /// Border Color
        /// </summary>
        public Color BorderColor
        {
            get 
            { 
                return m_borderColor; 
            }
            set 
            { 
                m_borderColor = value; 
                DisposeImages();
                Invalidate(); 
            }
        }

        protected virtual bool ShouldSerializeBorderColor()
        {
            return !m_borderColor.Equals(Color.Transparent);
        }


        /// <summary>
        /// Background gradient.
        /// </summary>
        public InkColor GradientBackground
        {
            get { return m_BackColor; }
            // The new InkColor is not subscribed to PropertyChanged, and Dispose unsubscribes from
            // whatever m_BackColor holds at that time.
            set { m_BackColor = value; DisposeImages(); }
        }

        protected virtual bool ShouldSerializeGradientBackground()
        {
            // Serialization depends only on whether the value is non-null, even when it equals the
            // default gradient.
            return (m_BackColor == null) ? false : true;
        }


        public byte Opacity
        {
            get { return m_Opacity; }
            set { if (m_Opacity != value) { m_Opacity = value; DisposeImages(); Invalidate(); } }
        }

        protected virtual bool ShouldSerializeOpacity()
        {
            return !(m_Opacity == 255);
        }




        private void DisposeImages()
        {
            if (m_mybmp != null)
            {
                m_mybmp.Dispose();
                m_mybmp = null;
            }
        }


        /// <summary>
        /// Round rectangles by certain amount
        /// </summary>
        public int Radius
        {
            get { return m_MyRadius; }
            set { m_MyRadius = value; DisposeImages(); Invalidate(); }
        }

        protected virtual bool ShouldSerializeRadius()
        {
            return !(m_MyRadius == 0);
        }





        /// <summary>
        /// Returns an already created bitmap image object that represents the fromt most buffered image of this control
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                if (m_mybmp == null)
                {
                    // After disposal this returns null instead of rebuilding the image.
                    if (m_bDisposed) return m_mybmp;

                    //Create image
                    Rectangle rect = new Rectangle(0, 0, Width, Height);
                    // The image is created here only on CE; off CE it exists only after a paint,
                    // so this can return null.
                    if (Environment.OSVersion.Platform == PlatformID.WinCE)
                        DrawBackgroundCE(rect, m_BackColor, m_borderColor);
                }

                return m_mybmp;
            }
        }
        internal void SetCachedBitmap(Bitmap newBackground)
        {
        }



        /// <summary>
        /// Returns an image that should represents the background of this panel.
        /// If this panel contains controls they should draw on this background so the
        /// entire visual experience of the control+other controls will be as expected.
        /// </summary>
        public Bitmap OffscreenImage
        {
            get
            {
                if (m_mybmp == null)
                {
                    if (m_bDisposed) return m_mybmp;

                    //Create image..
                    Rectangle rect = new Rectangle(0, 0, Width, Height);
                    if (Environment.OSVersion.Platform == PlatformID.WinCE)
                        DrawBackgroundCE(rect, m_BackColor, m_borderColor);

                }
                return m_mybmp;
            }
        }



        #endregion Properties


        private void aParentControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The parent's image changed, so the cached background is stale. The event is
            // forwarded so nested children also refresh. While the parent image is being read
            // for this panel's own drawing, the cache is left in place.
            if (!m_bReadingParent)
            {
                DisposeImages();
                this.Refresh();
            }
            OnPropertyChanged(e);
        }


        #region IDisposable Members

        ~TPanelVista()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (m_bDisposed == false)
            {

                if (disposing == true)
                {
                    if (m_GPath != null)
                    {
                        m_GPath.Release();
                    }
                    
                    // m_BackColor must be non-null here; a null GradientBackground makes this line
                    // throw.
                    m_BackColor.PropertyChanged -= new PropertyChangedEventHandler(m_BackColor_PropertyChanged);
                   
                    DisposeImages();

                    base.Dispose(true);
                }

                m_bDisposed = true;

            }
        }

        #endregion IDisposable Members


        #region Draw Stuff

        private void CreateStandardInkColor()
        {
            m_BackColor = new InkColor();
            m_BackColor.Color1 = Color.FromArgb(97, 97, 97);

            m_BackColor.Color2 = Color.Empty;
            m_BackColor.Color3 = Color.Empty;
            m_BackColor.Color4 = Color.FromArgb(32, 32, 32);

            m_BackColor.PropertyChanged += new PropertyChangedEventHandler(m_BackColor_PropertyChanged);
        }

        void m_BackColor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // The InkColor may change on another thread, so both steps are queued in order on
                // the UI thread.
                BeginInvoke(new Invoke(DisposeImages));
                BeginInvoke(new Invoke(Invalidate));
            }
            else
            {
                DisposeImages();
                Invalidate();
            }
        }


        protected override void OnResize(EventArgs e)
        {
            DisposeImages();
            base.OnResize(e);
        }


        protected override void OnPaintBackground(PaintEventArgs e)
        {

            if (m_bDisposed == true)
                return;

            Rectangle rect = new Rectangle(0, 0, Width, Height);
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                DrawBackgroundCE(e.Graphics, rect, m_BackColor, m_borderColor);
            else
                DrawBackground(e.Graphics, rect, m_BackColor, m_borderColor);

        }


        /// <summary>
        /// Create a background image and draw the background
        /// </summary>
        private void DrawBackground(Graphics gr, Rectangle rect, InkColor iColor, Color borderColor)
        {
            //First time this function is executed we should create the bitmap image.

            if (m_mybmp == null)
            {
                // Drawn into a local first: reading the parent's image can make the parent notify,
                // which drops and redraws this cache while it is being drawn.
                Bitmap bitmap = new Bitmap(rect.Width, rect.Height);

                using (Graphics tmpGr = Graphics.FromImage(bitmap))
                {
                    // The rectangle is one pixel smaller so the rounded border's right and bottom
                    // edges stay inside the bitmap.
                    Rectangle newRect = new Rectangle(0, 0, rect.Width - 1, rect.Height - 1);
                    DrawBackNativeCall(tmpGr, new Point(0, 0));
                    DrawBackgroundInternal(tmpGr, newRect, iColor, borderColor);
                }
                m_mybmp = bitmap;
            }

            //Finally draw the bitmap image on the control
            DrawBackNativeCall(gr, new Point(0, 0));

            if (m_Opacity >= 250)
                gr.DrawImage(m_mybmp, rect.X, rect.Y);
            else
                GdiHelper.DrawAlphaBitmapPlatform(gr, m_mybmp, m_Opacity, rect.X, rect.Y);
        }


        /// <summary>
        /// Creates the background image if needed and draws it
        /// </summary>
        private void DrawBackgroundCE(Graphics gr, Rectangle rect, InkColor iColor, Color borderColor)
        {
            DrawBackgroundCE(rect, iColor, borderColor);
            gr.DrawImage(m_mybmp, rect.X, rect.Y);
        }

        private void DrawBackgroundCE(Rectangle rect, InkColor iColor, Color borderColor)
        {
            //First time this function is executed we should create the bitmap image.
            if (m_mybmp == null)
            {
                m_mybmp = new Bitmap(rect.Width, rect.Height);

                //This is a workaround for CE5.0 we should first draw the entire control
                //on one bitmap and then another one with caching opacity on it.
                //This saves paint time since we don't need to redraw
                //buttons etc everytime the window is reshowed...
                Bitmap btempControlImage = new Bitmap(rect.Width, rect.Height);

                using (Graphics tmpGr = Graphics.FromImage(btempControlImage))
                {
                    Rectangle newRect = new Rectangle(0, 0, rect.Width - 1, rect.Height - 1);
                    DrawBackNativeCall(tmpGr, new Point(0, 0));
                    DrawBackgroundInternal(tmpGr, newRect, iColor, borderColor);
                }

                // The parent background is baked into m_mybmp, so on CE the cached image already
                // holds the blended result and is drawn without alpha.
                using (Graphics tmpGr = Graphics.FromImage(m_mybmp))
                {
                    if (m_Opacity >= 250)
                        tmpGr.DrawImage(btempControlImage, 0, 0);
                    else
                    {
                        DrawBackNativeCall(tmpGr, new Point(0, 0));
                        GdiHelper.DrawAlphaBitmapPlatform(tmpGr, btempControlImage, m_Opacity, 0, 0);
                    }
                }

                btempControlImage.Dispose();
            }
        }

        private void DrawBackNativeCall(Graphics gr, Point startPoint)
        {
            IControlBackground ctrl = Parent as IControlBackground;

            bool wasReading = m_bReadingParent;
            m_bReadingParent = true;
            try
            {
                if (ctrl == null || ctrl.OffscreenImage == null)
                {
                    // Parent must be non-null here; painting a panel that has no parent throws.
                    gr.Clear(Parent.BackColor);
                }
                else
                {
                    // The panel's Bounds, given in parent coordinates, pick the matching patch of
                    // the parent's buffered image.
                    Rectangle ctrlClientRect = Bounds;
                    ctrlClientRect.X = Bounds.X;
                    ctrlClientRect.Y = Bounds.Y;

                    gr.DrawImage(ctrl.OffscreenImage, startPoint.X, startPoint.Y, ctrlClientRect, GraphicsUnit.Pixel);
                }
            }
            finally
            {
                m_bReadingParent = wasReading;
            }
        }

        private void DrawBackgroundInternal(Graphics gr, Rectangle rect, InkColor iColor, Color borderColor)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                m_GPath.SetRenderMode(SmoothingMode.AntiAlias);

            m_GPath.DrawInkStroke(gr, rect, m_MyRadius, iColor, borderColor);
        }

        #endregion Draw Stuff
    }
}
