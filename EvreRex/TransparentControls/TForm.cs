/*
 * Paints the form's background from a cached bitmap holding BackColor and an optional background
 * image, which is either stretched over the client area or drawn at its own pixel size. Setters
 * that change how the background looks release the cache and invalidate, so the next paint
 * rebuilds it through EnsureOffscreenImage. OnResize recomputes the stretch target and drops the
 * cache, because the bitmap is sized to the form. Several properties, and rebuilding the cache,
 * raise PropertyChanged. Both Dispose entry points release the cached bitmap and its Graphics.
 */
namespace EvreRex.TransparentControls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    /// <summary>
    /// New <see cref="Form"/> class, with <see cref="INotifyPropertyChanged"/> and double buffer.
    /// </summary>
    public class TForm : Form, INotifyPropertyChanged, IDisposable, IControlBackground
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TForm() : base() { }

        /// <summary>
        /// Backing delegate for the explicit PropertyChanged accessors, which combine and remove
        /// handlers while holding a lock on this.
        /// </summary>
        private PropertyChangedEventHandler propertyChangedHandler;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // The lock makes each read-combine-write of the delegate atomic, so two threads
                // subscribing at once cannot overwrite each other's handler.
                System.Threading.Monitor.Enter(this);
                try
                {
                    propertyChangedHandler = (PropertyChangedEventHandler)System.Delegate.Combine(propertyChangedHandler, value);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    propertyChangedHandler = (PropertyChangedEventHandler)System.Delegate.Remove(propertyChangedHandler, value);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers this does nothing; otherwise the form is passed as sender.
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Defaults to true, so ShouldSerializeStretchBackground writes the value only when it is
        /// false.
        /// </summary>
        private bool stretchBackground = true;
        /// <summary>
        /// Gets or sets whether the background image should be streched or keep at center.
        /// </summary>
        public bool StretchBackground
        {
            get
            {
                return this.stretchBackground;
            }
            set
            {
                // Assigning the current value does nothing, so no rebuild or notification happens.
                if (this.stretchBackground != value)
                {
                    this.stretchBackground = value;
                    this.ReleaseOffscreenImage();
                    this.Invalidate();
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
                }
            }
        }
        protected virtual bool ShouldSerializeStretchBackground()
        {
            return ! this.stretchBackground;
        }

        /// <summary>
        /// The cached bitmap is cleared with BackColor when it is built, so a color change has to
        /// drop it or the old color stays on screen.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                this.ReleaseOffscreenImage();
                this.Invalidate();
            }
        }

        private bool enableDoubleBuffering = true;
        public bool EnableDoubleBuffering
        {
            get
            {
                return this.enableDoubleBuffering;
            }
            set
            {
                // This setter neither invalidates nor releases the cache; the new mode takes
                // effect on the next OnPaintBackground.
                if (this.enableDoubleBuffering != value)
                {
                    this.enableDoubleBuffering = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EnableDoubleBuffering"));
                }
            }
        }

        private Bitmap backgroundImage;
        public Bitmap BackgroundImage
        {
            get
            {
                return this.backgroundImage;
            }
            set
            {
                // There is no equality check, so assigning the same image again still rebuilds the
                // cache and raises the notification.
                this.backgroundImage = value;
                this.UpdateImageRectangle();
                this.OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
            }
        }
        private void UpdateImageRectangle()
        {
            // Sets the source rectangle to the whole image, e.g. 100 by 50 pixels gives (0, 0,
            // 100, 50). When the image is null the old rectangle stays, but PaintBackgroundTo
            // returns before using it.
            if (this.backgroundImage != null)
            {
                this.imageRectangle = new Rectangle(0, 0, this.backgroundImage.Width, this.backgroundImage.Height);
            }
            this.ReleaseOffscreenImage();
            this.Invalidate();
        }

        private Bitmap offscreenImage;
        /// <summary>
        /// Gets a buffered image for faster background drawing.
        /// </summary>
        public Bitmap OffscreenImage
        {
            get
            {
                // Reading this property can allocate the cache and raise an "OffscreenImage"
                // notification.
                if (this.offscreenImage == null)
                {
                    this.EnsureOffscreenImage();
                }
                return this.offscreenImage;
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TForm()
        {
            // Passing false only marks the form disposed; the finalizer does not touch the bitmap
            // or Graphics.
            this.DisposeCore (false);
        }

        /// <summary>
        /// Releases the unmanaged resources.
        /// </summary>
        public new void Dispose()
        {
            // TForm lists IDisposable again, so calls through IDisposable reach this method, while
            // calls through a Form or Component reference go to the base Dispose and on to the
            // Dispose(bool) override.
            this.DisposeCore (true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the cached background when the form is disposed through the base path.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ReleaseOffscreenImage nulls what it disposes, so running it here and again from
                // DisposeCore is harmless.
                this.ReleaseOffscreenImage();
            }
            base.Dispose(disposing);
        }

        private bool isDisposed = false;
        /// <summary>
        /// Destructor and Dispose.
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeCore (bool disposing)
        {
            // The flag stops a second DisposeCore call; base.Dispose(true) also runs the
            // Dispose(bool) override.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    this.ReleaseOffscreenImage();
                    base.Dispose(true);
                }
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// imageRectangle is the source area in the image; formRectangle is the stretch target and
        /// is only set in OnResize.
        /// </summary>
        private Rectangle imageRectangle;
        private Rectangle formRectangle;
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With buffering on, the cached bitmap is copied at (0, 0). With it off, the
            // background is repainted directly on every paint.
            if (this.enableDoubleBuffering)
            {
                this.EnsureOffscreenImage();
                e.Graphics.DrawImage (this.offscreenImage, 0, 0);
            }
            else
            {
                this.PaintBackgroundTo (e.Graphics);
            }
        }

        private Graphics offscreenGraphics;
        /// <summary>
        /// Buffers the background for faster painting.
        /// </summary>
        private void EnsureOffscreenImage()
        {
            if (this.offscreenImage == null)
            {
                // The bitmap uses the form's Width and Height, while formRectangle uses
                // ClientSize. The Graphics is kept with the bitmap so both are released together.
                this.offscreenImage = new Bitmap(this.Width, this.Height);
                this.offscreenGraphics = Graphics.FromImage(this.offscreenImage);
                this.PaintBackgroundTo (this.offscreenGraphics);
                this.OnPropertyChanged(new PropertyChangedEventArgs("OffscreenImage"));
            }
        }

        private void PaintBackgroundTo (Graphics graphics)
        {
            // Clearing first fills any area the image does not cover with BackColor.
            graphics.Clear (this.BackColor);

            if ((this.backgroundImage == null) || (graphics == null))
                return;

            if (this.stretchBackground)
            {
                graphics.DrawImage (this.backgroundImage, this.formRectangle, this.imageRectangle, GraphicsUnit.Pixel);
            }
            else
            {
                // Source and destination are the same rectangle, so the image is drawn unscaled
                // from the top-left corner and anything beyond the form is clipped.
                graphics.DrawImage (this.backgroundImage, this.imageRectangle, this.imageRectangle, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Disposes the unmanaged graphics.
        /// </summary>
        private void ReleaseOffscreenImage()
        {
            // Both fields are reset to null so the next EnsureOffscreenImage builds a fresh
            // bitmap.
            if (this.offscreenImage != null)
            {
                this.offscreenImage.Dispose();
                this.offscreenImage = null;
            }
            if (this.offscreenGraphics != null)
            {
                this.offscreenGraphics.Dispose();
                this.offscreenGraphics = null;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // The cache and formRectangle are updated before base.OnResize, so Resize handlers
            // that read OffscreenImage get a bitmap built at the new size.
            this.ReleaseOffscreenImage();

            // The stretch target follows the client area size, e.g. 240 by 294 gives (0, 0, 240,
            // 294).
            this.formRectangle = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);

            base.OnResize(e);
        }
    }
}
