/*
 * Base control that paints through two cached bitmaps: a background layer filled with the parent's
 * colour or part of the parent's BackgroundImage, and a copy of that layer on which a subclass
 * draws its foreground in Draw. The DirtyBackground and DirtyForeground flags decide which layers
 * OnPaint rebuilds. ReDrawBackground and ReDrawForeground set these flags and invalidate. A resize
 * drops both bitmaps so they are rebuilt at the new size. When the parent raises PropertyChanged
 * for BackgroundImage, the background is redrawn. In the designer, painting goes straight to the
 * screen without buffers.
 */
using System; 
using System.Windows.Forms; 
using System.Drawing; 
using System.ComponentModel;

namespace EvreRex.SearchBox
{
    [DesignTimeVisible(false)]
    public abstract class DoubleBufferingControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Background layer at client size, created lazily in OnPaint and dropped on resize.
        /// </summary>
        private Bitmap m_BmpMem = null; // 저장용 비트맵
        /// <summary>
        /// Copy of m_BmpMem with the foreground drawn on it; this is the bitmap that reaches the
        /// screen.
        /// </summary>
        protected Bitmap m_BmpOffscreen = null;
        protected bool DirtyBackground;
        protected bool DirtyForeground;
        bool m_bDoubleBuffering = true;
        /// <summary>
        /// False between an Invalidate and the next finished OnPaint, so further ReDraw calls in
        /// that gap only set flags instead of invalidating again.
        /// </summary>
        private bool mayRedraw = true;

        #region Constructor
        public DoubleBufferingControl()
        {
            InitializeComponent();

            m_bDoubleBuffering = true;
            m_BmpMem = null;
            DirtyBackground = true;
            DirtyForeground = true;
        }
        #endregion

        #region Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }

        #endregion

        #region Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The bitmaps are disposed only when disposing is true, together with the
                // components container.
                if (m_BmpOffscreen != null)
                {
                    m_BmpOffscreen.Dispose();
                    m_BmpOffscreen = null;
                }

                if (m_BmpMem != null)
                {
                    m_BmpMem.Dispose();
                    m_BmpMem = null;
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Paint Member
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Do nothing.
            // Suppress flickering
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Once the control is seen in design mode it paints directly for the rest of its life,
            // since the flag is never set back.
            if ((this.Site != null) && this.Site.DesignMode)
            {
                m_bDoubleBuffering = false;
            }

            if (m_bDoubleBuffering == true)
            {
                if (m_BmpMem == null)
                {
                    // Allocated at the current client size; a zero width or height makes the
                    // Bitmap constructor throw.
                    m_BmpMem = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                }
                if (DirtyBackground)
                {
                    using (Graphics gxOff = Graphics.FromImage(m_BmpMem))
                    {
                        DrawBackground(gxOff);
                    }
                }
                if (DirtyForeground)
                {
                    // The previous foreground layer is replaced by a fresh copy of the background,
                    // so earlier foreground drawing does not pile up.
                    if (m_BmpOffscreen != null) m_BmpOffscreen.Dispose();
                    m_BmpOffscreen = (Bitmap)m_BmpMem.Clone();
                    using (Graphics gxOff2 = Graphics.FromImage(m_BmpOffscreen))
                    {
                        Draw(gxOff2);
                        // Cleared only after Draw returns, so a Draw that throws leaves the
                        // foreground dirty for the next paint.
                        DirtyForeground = false;
                    }
                }

                e.Graphics.DrawImage(m_BmpOffscreen, 0, 0);
            }
            else
            {
                // Forced true so the base DrawBackground really clears on every direct paint.
                this.DirtyBackground = true;
                this.DrawBackground(e.Graphics);
                this.Draw(e.Graphics);
            }
            base.OnPaint(e);
            // Re-arms ReDrawBackground and ReDrawForeground so the next request invalidates again.
            mayRedraw = true;
        }

        protected virtual void DrawBackground(Graphics gxOff)
        {
            if (DirtyBackground)
            {
                // Looks the interface up by name; if it is not found or the parent does not
                // implement it, the parent's BackColor is used.
                Type TypeBitmapSupporter = System.Type.GetType("EvreRex.SearchBox.IBitmapSupporter");
                if (TypeBitmapSupporter == null || !TypeBitmapSupporter.IsInstanceOfType(this.Parent))
                {
                    gxOff.Clear(this.Parent.BackColor);
                }
                else
                {
                    DrawBackgroundImageOnOffscreen(TypeBitmapSupporter, gxOff);
                }
                DirtyBackground = false;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            //Subscribe PropertyChanged if this control's parent is INotifyPropertyChanged
            if (this.Parent is INotifyPropertyChanged)
            {
                INotifyPropertyChanged ParentInterface = this.Parent as INotifyPropertyChanged;
                // Subscribes each time the control gets a parent that raises PropertyChanged.
                ParentInterface.PropertyChanged += new PropertyChangedEventHandler(OnParentPropertyChanged);
            }
        }

        private void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Repaint background if the name of changed property is "BackgroundImage"
            if (e.PropertyName.Equals("BackgroundImage"))
            {
                ReDrawBackground();
            }
        }

        protected virtual void Draw(Graphics gxOff)
        {
        }

        protected void ReDrawBackground()
        {
            DirtyBackground = true;
            // The foreground is marked too, because its layer is a copy of the background and must
            // be rebuilt on top of the new one.
            DirtyForeground = true;

            if (mayRedraw)
            {
                this.Invalidate(); // Default function from base class. Invalidate entire elements.
                mayRedraw = false;
            }
        }

        protected void ReDrawForeground()
        {
            DirtyForeground = true;

            if (mayRedraw)
            {
                this.Invalidate(); // Default function from base class. Invalidate entire elements.
                mayRedraw = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Both bitmaps have the old size, so they are dropped and OnPaint allocates new ones
            // at the new client size.
            if (m_BmpOffscreen != null)
            {
                m_BmpOffscreen.Dispose();
                m_BmpOffscreen = null;
            }

            if (m_BmpMem != null)
            {
                m_BmpMem.Dispose();
                m_BmpMem = null;
            }

            DirtyBackground = true;
            DirtyForeground = true;

            base.OnResize(e);
        }

        #endregion

        private void DrawBackgroundImageOnOffscreen(Type TypeBitmapSupporter, Graphics gxOff)
        {
            System.Reflection.PropertyInfo prop = TypeBitmapSupporter.GetProperty("BackgroundImage");
            if (prop != null)
            {
                // Copies the part of the parent's image lying under this control: at Location (20,
                // 30) with client size 100 by 40, source (20, 30, 100, 40) goes to (0, 0, 100,
                // 40).
                System.Drawing.Bitmap ParentBackgroundImage = (Bitmap)prop.GetValue(this.Parent, null);
                Rectangle clipBounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                Rectangle srcRect = clipBounds;
                srcRect.Location = this.Location;
                gxOff.DrawImage(ParentBackgroundImage, clipBounds, srcRect, GraphicsUnit.Pixel);
            }
            else
            {
                throw new System.MissingMethodException("The Parent Class of this control has no property of 'BackgroundImage.");
            }
        }
    }
}
