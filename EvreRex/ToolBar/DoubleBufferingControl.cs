using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Draws into cached offscreen bitmaps: the background is kept in one, and the foreground is
    /// redrawn onto a copy of it.
    /// </summary>
    [DesignTimeVisible(false)]
    public abstract class DoubleBufferingControl : UserControl
    {
        #region Class Fields

        private IContainer icoComponents;
        // the device context
        protected Bitmap m_BmpOffscreen = null;
        /// <summary>
        /// Holds the background only; m_BmpOffscreen is the background plus the foreground, and
        /// that is what goes to the screen.
        /// </summary>
        private Bitmap mbiOffscreen = null;

        protected bool DirtyBackground;
        protected bool DirtyForeground;

        private bool DbBuffering;

        // ReSharper disable once InconsistentNaming
        private bool mbRedrawBackground = true;

        #endregion Class Fields

        #region Constructors and Destructors

        public DoubleBufferingControl()
        {
            InitializeComponent();

            DbBuffering = true;
            mbiOffscreen = null;

            DirtyBackground = true;
            DirtyForeground = true;
        }

        #endregion Constructors and Destructors

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_BmpOffscreen != null)
                {
                    ((IDisposable)(m_BmpOffscreen)).Dispose();
                    m_BmpOffscreen = null;
                }

                if (mbiOffscreen != null)
                {
                    ((IDisposable)(mbiOffscreen)).Dispose();
                    mbiOffscreen = null;
                }
            }

            if (disposing && (icoComponents != null))
            {
                icoComponents.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint, which paints every pixel
        /// itself; erasing first would cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // check if we are in design mode or not
            if (this.Site != null && this.Site.DesignMode)
            {
                // always draw normally when in designer
                DbBuffering = false;
            }

            // Once turned off by design mode, buffering stays off for the life of this instance.
            if (DbBuffering)
            {
                // If no offscreen buffer, create one.
                if (mbiOffscreen == null)
                {
                    // The buffer is sized from ClientSize when it is created; OnResize clears it
                    // so the next paint builds it again at the new size.
                    mbiOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                }

                // draw the background
                if (DirtyBackground)
                {
                    using (Graphics gxOff = Graphics.FromImage(mbiOffscreen))
                    {
                        DrawBackground(gxOff);

                        // since the work of drawing the background at runtime is done, we don't need to do it the next time
                        DirtyBackground = false;
                    }
                }

                // draw the rest of the control if we need it
                if (DirtyForeground)
                {
                    // The previous composite is disposed before it is replaced, because each
                    // foreground redraw allocates a new clone.
                    if (m_BmpOffscreen != null)
                    {
                        m_BmpOffscreen.Dispose();
                    }

                    // clone the background
                    m_BmpOffscreen = (Bitmap)mbiOffscreen.Clone();

                    // draw on the cloned image
                    using (Graphics gxOff = Graphics.FromImage(m_BmpOffscreen))
                    {
                        Draw(gxOff);

                        // since the work of drawing the controls at runtime is done, we don't need to do it the next time
                        DirtyForeground = false;
                    }
                }

                // Transfer offscreen to window
                e.Graphics.DrawImage(m_BmpOffscreen, 0, 0);
            }
            else
            {
                // Marked dirty so that a buffered paint coming later redraws the background
                // instead of using a stale cached copy.
                DirtyBackground = true;

                // Directly draw without the buffer
                DrawBackground(e.Graphics);
                Draw(e.Graphics);
            }

            // After this, the next ReDrawBackground or ReDrawForeground calls Invalidate once;
            // further calls before the next paint only set the dirty flags.
            base.OnPaint(e);

            // make sure the drawings are invalidated after a Parent's refresh of the control
            mbRedrawBackground = true;
        }

        // this function assumes that every control has a parent in the 'EvreRex.ToolBar' NameSpace
        protected virtual void DrawBackground(System.Drawing.Graphics gxOff)
        {
            // The type is looked up by name, so this works only while ToolBar sits in the same
            // assembly and namespace.
            Type myToolType = Type.GetType(@"EvreRex.ToolBar.ToolBar");

            if (myToolType == null || !myToolType.IsInstanceOfType(Parent))
            {
                // Throws if Parent is null, because Parent.BackColor is read with no null check.
                gxOff.Clear(Parent.BackColor);
            }
            else
            {
                DrawBackground(myToolType, gxOff);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // attach to the ToolBar's NotifyPropertyChanged event in order to be notified when background changed
            if (this.Parent is INotifyPropertyChanged)
            {
                var parentToolBar = this.Parent as INotifyPropertyChanged;
                // The handler is never removed, so a control moved from one parent to another
                // stays subscribed to the old parent as well.
                parentToolBar.PropertyChanged += HandlePropertyChanged;
            }
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Throws if a change is raised with a null PropertyName.
            if (e.PropertyName.Equals("BackgroundImage"))
            {
               // When we catch the event, we need to redraw the background
               ReDrawBackground(); 
            }
        }

        protected virtual void Draw(System.Drawing.Graphics gxOff)
        {
        }

        protected void ReDrawBackground()
        {
            DirtyBackground = true;
            DirtyForeground = true;

            // Calls after the first one only set the dirty flags, so a burst of changes leads to a
            // single Invalidate until OnPaint runs.
            if (mbRedrawBackground)
            {
                this.Invalidate();
                mbRedrawBackground = false;
            }
        }

        protected void ReDrawForeground()
        {
            DirtyForeground = true;

            if (mbRedrawBackground)
            {
                this.Invalidate();
                mbRedrawBackground = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // when resizing, dispose the background in order to re-create it next time
            if (m_BmpOffscreen != null)
            {
                m_BmpOffscreen.Dispose();
                m_BmpOffscreen = null;
            }

            if (mbiOffscreen != null)
            {
                mbiOffscreen.Dispose();
                mbiOffscreen = null;
            }

            DirtyBackground = true;
            DirtyForeground = true;

            base.OnResize(e);
        } 

        #endregion Protected Methods

        private void InitializeComponent()
        {
            this.icoComponents = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        #region Tools

        private void DrawBackground(Type toolbarType, System.Drawing.Graphics gxOff)
        {
            System.Reflection.PropertyInfo myPropertyInfo = toolbarType.GetProperty("BackgroundImage");

            // get the parent's background image if we have one
            if (myPropertyInfo != null)
            {
                Bitmap parentBitmap = myPropertyInfo.GetValue(this.Parent, null) as Bitmap;

                if (parentBitmap != null)
                {
                    // Copies the part of the parent's image that lies under this control. For
                    // example, a 40x30 control at (100,5) takes the parent pixels from (100,5) to
                    // (140,35).
                    Rectangle oSrcRectangle  = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                    Rectangle oDestRectangle = oSrcRectangle;

                    // Set the destination rectangle
                    oDestRectangle.Location = this.Location;

                    // The overload used here takes the destination rectangle first and the source
                    // rectangle second.
                    gxOff.DrawImage(parentBitmap, oSrcRectangle, oDestRectangle, GraphicsUnit.Pixel);
                }
            }
            else
            {
                // Reached only when the type has no BackgroundImage property; a property that
                // returns null simply leaves the buffer undrawn.
                throw new MissingMethodException("The ToolBar does not have a property 'BackgroundImage'!");
            }
        }

        #endregion Tools
    }
}
