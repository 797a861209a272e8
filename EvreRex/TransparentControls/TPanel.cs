using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// TPanel is a Vista panel control that supports 2 modes:
    /// * Direct graphics (EnableDoubleBuffering=false)
    /// * Buffered graphics (EnableDoubleBuffering=true)
    /// If you enable the usage of a background image, you can also
    /// stretch the image to the panel's size.
    /// </summary>
    public class TPanel : Panel, INotifyPropertyChanged, IControlBackground
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Child controls such as TLabel subscribe to this event to learn when the panel's buffered
        /// image changes.
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, e);
            }
        }

        #endregion


        #region Private members


        Bitmap m_BmpOffscreen;                      // holds the backbuffer
        Bitmap m_BmpBackground;                     // holds the panel background image
        Graphics m_GrOffscreen;                     // Graphics instance that belongs to the backbuffer
        Rectangle m_RectBgDst;                      // Determines where to draw the background image
        Rectangle m_RectBgSrc;                      // Determines which part of the background image to draw
        bool m_StretchBackground = true;            // Determines whether to stretch the background image
        /// <summary>
        /// When this is false, OffscreenImage still builds a buffer on request for children, but
        /// painting ignores it.
        /// </summary>
        bool m_DoubleBufferingEnabled = true;       // Determines whether to use buffered or direct graphics

        #endregion


        #region Public methods


        public TPanel()
        {
            // Empty
        }

        #endregion


        #region Properties

        /// <summary>
        /// Specifies whether the background image gets stretched or not.
        /// </summary>
        public bool StretchBackground
        {
            get { return this.m_StretchBackground; }
            set
            {
                if (m_StretchBackground != value)
                {
                    m_StretchBackground = value;
                    DisposeOffscreen();
                    this.Invalidate();
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
                }
            }
        }

        /// <summary>
        /// Specifies whether to use buffered or direct graphics
        /// </summary>
        public bool EnableDoubleBuffering
        {
            get { return this.m_DoubleBufferingEnabled; }
            set
            {
                // The buffer is left alone here, so switching back reuses whatever image was
                // cached.
                if (this.m_DoubleBufferingEnabled != value)
                {
                    this.m_DoubleBufferingEnabled = value;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("EnableDoubleBuffering"));
                }
            }
        }

        /// <summary>
        /// The panel's background image
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return this.m_BmpBackground;
            }
            set
            {
                this.m_BmpBackground = value;

                OnBackgroundPropertyChanged();

                this.OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
            }
        }


        private void OnBackgroundPropertyChanged()
        {
            if (this.m_BmpBackground != null)
            {
                // The source rectangle always covers the whole image. m_RectBgDst is set only in
                // OnResize, so stretching uses the last known size.
                this.m_RectBgSrc = new Rectangle(0, 0, this.m_BmpBackground.Width, this.m_BmpBackground.Height);
            }

            // Setting a null image keeps the old source rectangle, which is harmless because
            // DrawDirect skips a null image.
            DisposeOffscreen();
            this.Invalidate();
        }


        /// <summary>
        /// Retrieves the actual GDI+ bitmap object that is used to cache the entire graphics.
        /// </summary>
        public Bitmap OffscreenImage
        {
            // This is built lazily so child controls can ask for the parent image before the panel
            // has painted.
            get
            {
                if (this.m_BmpOffscreen == null)
                    CheckCreateOffscreenGraphics();

                return this.m_BmpOffscreen;
            }
        }


        #endregion


        /// <summary>
        /// Are special rendering methods for cached GDI+ bitmaps.
        /// Specifies how the image will be painted on the form.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (m_DoubleBufferingEnabled)
            {
                // Draw buffered graphics
                CheckCreateOffscreenGraphics();
                // The cached buffer is blitted as is; any change that affects the look must call
                // DisposeOffscreen first.
                e.Graphics.DrawImage(this.m_BmpOffscreen, 0, 0);
            }
            else
            {
                // Direct graphics access
                DrawDirect(e.Graphics);
            }


        }


        private void CheckCreateOffscreenGraphics()
        {
            if (this.m_BmpOffscreen == null)
            {
                this.m_BmpOffscreen = new Bitmap(this.Width, this.Height);
                this.m_GrOffscreen = Graphics.FromImage(this.m_BmpOffscreen);
                DrawDirect(this.m_GrOffscreen);

                // Children are notified after every rebuild so they can drop their own caches,
                // which copied pixels from the old buffer.
                OnPropertyChanged(new PropertyChangedEventArgs("OffscreenImage"));
            }


        }


        private void DrawDirect(Graphics gr)
        {
            gr.Clear(BackColor);

            if (this.m_BmpBackground != null && gr != null)
            {
                if (m_StretchBackground)
                    gr.DrawImage(this.m_BmpBackground, m_RectBgDst, m_RectBgSrc, GraphicsUnit.Pixel);
                else
                    gr.DrawImage(this.m_BmpBackground, m_RectBgSrc, m_RectBgSrc, GraphicsUnit.Pixel);
            }

        }

        /// <summary>
        /// Updates some internals of the panel (eg. the 'stretch rectangle' for background)
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The destination rectangle must be updated before base.OnResize raises Resize, so any
            // handler that repaints sees the new size.
            DisposeOffscreen();
            m_RectBgDst = new Rectangle(0, 0, Width, Height);


            base.OnResize(e);
        }


        protected override void OnBackColorChanged(EventArgs e)
        {
            DisposeOffscreen();
            base.OnBackColorChanged(e);
        }


        #region Offscreen Bitmap


        private void DisposeOffscreen()
        {
            if (m_BmpOffscreen != null)
            {
                m_BmpOffscreen.Dispose();
                m_BmpOffscreen = null;
            }
            if (m_GrOffscreen != null)
            {
                m_GrOffscreen.Dispose();
                m_GrOffscreen = null;
            }


        }

        #endregion


    }
}
