/*
 * Draws a paged strip of tools on a double-buffered surface and turns pointer input into page
 * turns and selections. The strip's length, less border and rounded ends, is cut into ToolsPerPage
 * equal slots, and leftover pixels go one each to the first slots; DrawHorizontal, DrawVertical
 * and GetToolIdx all repeat this layout. The background is a gradient or plain fill plus an
 * outline whose shape follows Dock and Radius, blended in by Opacity. A release after a long drag
 * animates a page turn by stepping moveSelection and refreshing, while a short one selects the
 * tool under the pointer. Setting SelectedToolIndex repaints at once, and Draw calls AdjustTool,
 * which checks the index and sets the flag the setter reads to decide whether
 * SelectedToolIndexChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ShapePainter = PanelRenderer;
using GradientStops = ItemCollection;
using GradientStop = IndexedColor;


namespace EvreRex.ToolBar
{
    public class ToolBar : DoubleBufferingControl
    {
        /// <summary>
        /// Fields are created before any property setter runs, because most setters call
        /// ReDrawForeground or ReDrawBackground. The PropertyChanged subscriptions come after the
        /// defaults are set, so the first gradient color assignments do not go through the redraw
        /// handlers.
        /// </summary>
        public ToolBar()
        {
            radius = 0;
            ContinuousScroll = false;
            // The DPI factor is AutoScaleDimensions divided by 96, so 144 gives 1.5. It is stored
            // in Margins so that OnMouseUp, the page animation and separator drawing can convert
            // between pixels and unscaled units.
            Margins.SetSharedScale(GetCurrentScale());
            tools = new ToolCollection();
            images = new TImageCollection();
            gradientBackground = new InkColor();
            gradientBackgroundFocused = new InkColor();

            // Both gradient sets start from the same four static grey stops. They are separate
            // objects, so the focused look can be changed without touching the normal one.
            gradientBackground.Color1 = color1;
            gradientBackground.Color2 = color2;
            gradientBackground.Color3 = color3;
            gradientBackground.Color4 = color4;

            gradientBackgroundFocused.Color1 = color1;
            gradientBackgroundFocused.Color2 = color2;
            gradientBackgroundFocused.Color3 = color3;
            gradientBackgroundFocused.Color4 = color4;

            cursor = new CursorSettings();
            DisplayCursor = true;
            minMouseMove = 50;
            ShowToolsSeparators = true;
            ToolsSeparatorColor = toolsSeparatorColor1;
            ToolsPerPage = 4;
            // -1 means no tool is selected, which ShouldSerializeSelectedToolIndex treats as the
            // default.
            SelectedToolIndex = -1;
            ActivePage = 0;
            disposed = false;
            UseGradientBackground = true;
            BorderColor = borderColor;
            BorderColorFocused = borderColorFocused;
            Width = 150;
            Height = 40;

            BackgroundFillDirection = GradientFillDirection.TopToBottom;
            // 75 percent is the value ShouldSerializeOpacity treats as the default; the setter
            // keeps the value within 0 to 100.
            Opacity = 75;
            Orientation = Orientation.Horizontal;

            // Changes inside the tool, image and cursor objects only invalidate the foreground,
            // while a change in either gradient invalidates the background.
            tools.PropertyChanged += new PropertyChangedEventHandler(tools_PropertyChanged);
            images.PropertyChanged += new PropertyChangedEventHandler(tools_PropertyChanged);
            cursor.PropertyChanged += new PropertyChangedEventHandler(tools_PropertyChanged);
            gradientBackground.PropertyChanged += new PropertyChangedEventHandler(gradientBackground_PropertyChanged);
            gradientBackgroundFocused.PropertyChanged
                += new PropertyChangedEventHandler(gradientBackground_PropertyChanged);

            // The painter is made last and released once in Dispose; every drawing helper below
            // uses this one instance.
            this.painter = new ShapePainter();
        }

        /// <summary>
        /// Drag distance, in unscaled units, above which a release turns the page instead of
        /// selecting a tool; the setter keeps it at 10 or more.
        /// </summary>
        private int minMouseMove;
        /// <summary>
        /// Client coordinates of the last press, compared with the release point in OnMouseUp.
        /// </summary>
        private Point lastMouseDownLocation;
        private TImageCollection images;
        private ToolCollection tools;
        /// <summary>
        /// Corner radius in pixels; it both rounds the outline and shortens the length given to
        /// tool slots.
        /// </summary>
        private int radius = 0;
        /// <summary>
        /// Percent, 0 to 100, which DrawBackground turns into an alpha of 0 to 255.
        /// </summary>
        private byte opacity;
        private bool disposed;
        private Color borderColor = borderColor1;
        private Color borderColorFocused = borderColorFocused1;
        private Color toolsSeparatorColor;
        private CursorSettings cursor;
        private InkColor gradientBackground;
        private InkColor gradientBackgroundFocused;
        private GradientFillDirection backgroundFillDirection;
        /// <summary>
        /// Index currently shown as selected. AdjustTool may put it back to preSlectedIndex, the
        /// last accepted index, when the new value is out of range or names a disabled tool.
        /// </summary>
        private int selectedIndex;
        private int preSlectedIndex;
        /// <summary>
        /// Page shown; it can hold an out-of-range value until the next Draw clamps or wraps it.
        /// </summary>
        private int page;
        private bool useGradientBackground;
        private Orientation orientation;
        private int toolsPerPage;
        /// <summary>
        /// Pixel offset of the strip during a page animation, positive toward the next page and
        /// negative toward the previous one; it is 0 when idle.
        /// </summary>
        private int moveSelection;
        /// <summary>
        /// AdjustTool sets this during the repaint, and the SelectedToolIndex setter reads it to
        /// decide whether the change is reported.
        /// </summary>
        private bool proceedSelectionChanged = true;
        /// <summary>
        /// While true, further index changes keep the saved previous index instead of overwriting
        /// it.
        /// </summary>
        private bool suspendSelectionChecking;
        private bool displayCursor;
        /// <summary>
        /// Armed on press and cleared on release, so a release is acted on only after a press on
        /// this control.
        /// </summary>
        private bool proceedToolBarSeparator;
        private bool useToolbarSeparators;
        private ShapePainter painter;
        private bool continuousScroll;
        /// <summary>
        /// Default gradient stops and colors; the Reset and ShouldSerialize methods compare against
        /// the same static values.
        /// </summary>
        private static Color color1 = Color.FromArgb(149, 149, 149);
        private static Color color2 = Color.FromArgb(90, 90, 90);
        private static Color color3 = Color.FromArgb(72, 72, 72);
        private static Color color4 = Color.FromArgb(36, 36, 36);

        private static Color borderColor1 = Color.White;
        private static Color borderColorFocused1 = Color.White;
        private static Color toolsSeparatorColor1 = Color.Black;

        /// <summary>
        /// Values below 10 are raised to 10; for example, 5 is stored as 10.
        /// </summary>
        public int MinMouseMove
        {
            get { return minMouseMove; }
            set
            {
                if (value < 10)
                {
                    minMouseMove = 10;
                }
                else
                {
                    minMouseMove = value;
                }
            }
        }

        #region Properties

        public CursorSettings Cursor
        {
            get { return cursor; }
            set { cursor = value; }
        }

        /// <summary>
        /// Always true, so the designer always writes the cursor settings.
        /// </summary>
        protected virtual bool ShouldSerializeCursor()
        {
            return true;
        }

        public bool ShowToolsSeparators
        {
            get { return useToolbarSeparators; }
            set
            {
                useToolbarSeparators = value;
                ReDrawForeground();
            }
        }

        public Color ToolsSeparatorColor
        {
            get { return toolsSeparatorColor; }
            set
            {
                toolsSeparatorColor = value;
                ReDrawForeground();
            }
        }

        /// <summary>
        /// There is no range check here; Draw brings the page back into range on the next paint and
        /// wraps it when ContinuousScroll is on.
        /// </summary>
        public int ActivePage
        {
            get { return page; }
            set
            {
                page = value;
                ReDrawForeground();
            }
        }

        public bool UseGradientBackground
        {
            get { return useGradientBackground; }
            set
            {
                useGradientBackground = value;
                ReDrawBackground();
            }
        }

        public bool DisplayCursor
        {
            get { return displayCursor; }
            set
            {
                displayCursor = value;
                ReDrawForeground();
            }
        }

        public ToolCollection Tools
        {
            get { return tools; }
        }

        /// <summary>
        /// Setting the current value returns without a redraw. A value over 100, such as 150, is
        /// stored as 100.
        /// </summary>
        public byte Opacity
        {
            get { return opacity; }
            set
            {
                if (value == opacity) return; else
                {
                    if (value > (byte)100)
                    {
                        opacity = (byte)100;
                    }
                    else if (value < (byte)0)
                    {
                        opacity = (byte)0;
                    }
                    else
                    {
                        opacity = value;
                    }
                    ReDrawBackground();
                }
            }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                ReDrawBackground();
            }
        }

        public InkColor GradientBackground
        {
            get { return gradientBackground; }
        }

        public GradientFillDirection BackgroundFillDirection
        {
            get { return backgroundFillDirection; }
            set
            {
                backgroundFillDirection = value;
                ReDrawBackground();
            }
        }

        /// <summary>
        /// The new index is stored and the control is repainted at once. Draw calls AdjustTool,
        /// which may reject the index and, through proceedSelectionChanged, decides whether
        /// SelectedToolIndexChanged is raised after Refresh returns.
        /// </summary>
        public int SelectedToolIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                {
                    return;
                }
                else
                {
                    // Only the first of a chain of unfinished changes records the previous index,
                    // so a rejected value can be rolled back to the last accepted one.
                    if (!suspendSelectionChecking)
                    {
                        preSlectedIndex = selectedIndex;
                    }
                    suspendSelectionChecking = true;
                    selectedIndex = value;
                    DirtyForeground = true;
                    this.Refresh();
                    // The flag is cleared after raising the event, so later repaints without a new
                    // index do not report again.
                    if (proceedSelectionChanged)
                    {
                        OnSelectedToolIndexChanged(new EventArgs());
                        proceedSelectionChanged = false;
                        suspendSelectionChecking = false;
                    }
                }
            }
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                ReDrawBackground();
            }
        }

        /// <summary>
        /// Values below 1 become 1, which keeps the divisions in Draw, GetToolIdx and the draw
        /// methods defined.
        /// </summary>
        public int ToolsPerPage
        {
            get { return toolsPerPage; }
            set
            {
                if (value < 1)
                {
                    toolsPerPage = 1;
                }
                else
                {
                    toolsPerPage = value;
                }

                // The self-assignment runs the ActivePage setter for its redraw; Draw, not this
                // setter, brings the page number into range.
                ActivePage = ActivePage;

                ReDrawForeground();
            }
        }

        public Color BorderColorFocused
        {
            get { return borderColorFocused; }
            set
            {
                borderColorFocused = value;
                ReDrawBackground();
            }
        }

        public InkColor GradientBackgroundFocused
        {
            get { return gradientBackgroundFocused; }
        }

        public TImageCollection Images
        {
            get { return images; }
        }

        /// <summary>
        /// Redraws only when the value actually changes.
        /// </summary>
        public int Radius
        {
            get { return radius; }
            set
            {
                if (radius != value)
                {
                    radius = value;
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// There is no redraw here; the wrap behaviour takes effect at the next paint.
        /// </summary>
        public bool ContinuousScroll
        {
            get { return continuousScroll; }
            set
            {
                if (continuousScroll != value)
                {
                    continuousScroll = value;
                }
            }
        }
        #endregion

        #region SelectedToolIndexChanged
        /// <summary>
        /// Backing delegate for the explicit add and remove accessors.
        /// </summary>
        private EventHandler eventSelectedToolIndexChanged;
        public event EventHandler SelectedToolIndexChanged
        {
            add { eventSelectedToolIndexChanged += value; }
            remove { eventSelectedToolIndexChanged -= value; }
        }

        protected virtual void OnSelectedToolIndexChanged(EventArgs e)
        {
            if (eventSelectedToolIndexChanged != null)
                eventSelectedToolIndexChanged(this, e);
        }

        /// <summary>
        /// Raised when a release without a drag lands on the tool that is already selected.
        /// </summary>
        public event EventHandler SelectedToolPressedAgain;
        protected virtual void OnSelectedToolPressedAgain(EventArgs e)
        {
            if (SelectedToolPressedAgain != null)
                SelectedToolPressedAgain(this, e);
        }
        #endregion

        #region Control overrides
        /// <summary>
        /// The focused state uses a different gradient and border color, so the background is
        /// redrawn whenever focus is gained or lost.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            ReDrawBackground();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            ReDrawBackground();
        }

        /// <summary>
        /// At 100 the background is painted straight onto the buffer, and at 0 only the base
        /// background stays. In between, the base and toolbar backgrounds are painted into a
        /// temporary bitmap of the client size, which is blended on at an alpha of opacity times
        /// 2.55, truncated; 75 gives 191.
        /// </summary>
        protected override void DrawBackground(Graphics gxOff)
        {
            base.DrawBackground(gxOff);
            if (Opacity == 100)
            {
                PaintBackground(gxOff);
            }
            else if (Opacity == 0)
            {
                return;
            }
            else
            {
                Size thisSize = this.ClientSize;
                Bitmap doubleBufferBitmap = new Bitmap(thisSize.Width, this.ClientSize.Height);
                Graphics doubleBufferGx = Graphics.FromImage(doubleBufferBitmap);
                try
                {
                    base.DrawBackground(doubleBufferGx);
                    PaintBackground(doubleBufferGx);
                    GdiHelper.DrawAlphaBitmapPlatform(gxOff, doubleBufferBitmap, (byte)(opacity * 2.55f), 0, 0);
                }
                finally
                {
                    // The bitmap and its Graphics are disposed even if painting throws.
                    if (doubleBufferGx != null) doubleBufferGx.Dispose();
                    doubleBufferBitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds the last page index, clamps or wraps the current page, checks the selection, then
        /// draws the tools shifted by the animation offset.
        /// </summary>
        protected override void Draw(Graphics gxOff)
        {
            int idx;
            // Last page index: with 8 tools at 4 per page the count divides evenly and idx is 1,
            // while with 9 tools idx is 2. With no tools idx is -1.
            if (Tools.Count == (Tools.Count / ToolsPerPage) * ToolsPerPage)
            {
                idx = Tools.Count / ToolsPerPage - 1;
            }
            else
            {
                idx = Tools.Count / ToolsPerPage;
            }
            // A page before the first wraps to the last page only when ContinuousScroll is on.
            if (page < 0)
            {
                if (ContinuousScroll)
                {
                    page = idx;
                }
                else
                {
                    page = 0;
                }
            }
            // A page past the last wraps to 0 when ContinuousScroll is on. Otherwise it becomes
            // Count / ToolsPerPage, which is the last page when the count does not divide evenly
            // and one page too far when it does; the step after AdjustTool corrects that case.
            if (page > idx)
            {
                if (ContinuousScroll)
                {
                    page = 0;
                }
                else
                {
                    page = Tools.Count / ToolsPerPage;
                }
            }
            // The selection is checked here, during the repaint that the SelectedToolIndex setter
            // starts.
            AdjustTool();

            // For example, with 8 tools at 4 per page, page 2 goes back to page 1. Page 0 is never
            // reduced, so an empty toolbar stays on page 0.
            if (Tools.Count % ToolsPerPage == 0
                && Tools.Count / ToolsPerPage == page
                && page != 0)
            {
                page--;
            }
            if (Orientation == Orientation.Vertical)
            {
                DrawVertical(gxOff, moveSelection);
            }
            else
            {
                DrawHorizontal(gxOff, moveSelection);
            }
        }

        /// <summary>
        /// painter.Release is called only once, even if Dispose runs again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposed)
            {
                painter.Release();
            }
            disposed = true;
        }

        /// <summary>
        /// Arms release handling and remembers where the press started.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.lastMouseDownLocation = new Point(e.X, e.Y);
            proceedToolBarSeparator = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int dif;
            if (Orientation == Orientation.Horizontal)
            {
                // dif is the press position minus the release position, divided by the shared
                // scale, so it is positive for a drag left or up. At scale 2, pressing at X 300
                // and releasing at 150 gives 75.
                dif = (int)((lastMouseDownLocation.X - e.X) / Margins.GetSharedScale().Width);
            }
            else
            {
                dif = (int)((lastMouseDownLocation.Y - e.Y) / Margins.GetSharedScale().Height);
            }

            int size;
            int tmp;
            if (proceedToolBarSeparator)
            {
                // The threshold is MinMouseMove in unscaled units. With the default 50, a drag of
                // more than 50 units turns the page.
                if (Math.Abs(dif) > MinMouseMove)
                {
                    // The animation distance is the full control length along the tool axis.
                    if (Orientation == Orientation.Horizontal)
                    {
                        size = this.Width;
                    }
                    else
                    {
                        size = this.Height;
                    }
                    // A drag toward the start shows the next page; a drag toward the end shows the
                    // previous one.
                    if (dif > 0)
                    {
                        pageFadeEffectNext(10, size);
                    }
                    else
                    {
                        pageFadeEffectPrevious(10, size);
                    }
                }
                else
                {
                    // A short move counts as a tap, and -1 means the point hit no tool. Tapping
                    // the selected tool raises SelectedToolPressedAgain instead of setting the
                    // index again.
                    tmp = GetToolIdx(new Point(e.X, e.Y));
                    if (tmp != -1)
                    {
                        if (SelectedToolIndex == tmp)
                        {
                            OnSelectedToolPressedAgain(EventArgs.Empty);
                        }
                        else
                        {
                            SelectedToolIndex = tmp;
                        }
                    }
                }
                // Disarmed, so another release without a new press does nothing.
                proceedToolBarSeparator = false;
            }
        }

        #endregion

        #region Drawing helpers

        private int GetToolIdx(Point p)
        {
            int size;
            int tmp;
            int wid;
            int r;
            int pos;
            int start = 0;
            // The layout mirrors DrawHorizontal and DrawVertical, including the rounded ends and
            // the remainder pixels given to the first slots.
            if (Orientation == Orientation.Horizontal)
            {
                // wid is one border pixel scaled by DPI. The usable length r loses one Radius when
                // docked Left or Right (Top or Bottom in the vertical case), none when filling,
                // and two Radius otherwise.
                wid = (int)Math.Round(GetRowBordHeight(Border.Left));
                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                {
                    r = this.Width - wid - Radius;
                }
                else if (Dock == DockStyle.Fill)
                {
                    r = this.Width - wid;
                }
                else
                {
                    r = this.Width - wid - (2 * Radius);
                }
                pos = p.X;
            }
            else
            {
                wid = (int)Math.Round(GetRowBordHeight(Border.Top));
                if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                {
                    r = this.Height - wid - Radius;
                }
                else if (Dock == DockStyle.Fill)
                {
                    r = this.Height - wid;
                }
                else
                {
                    r = this.Height - wid - (2 * Radius);
                }
                pos = p.Y;
            }
            // Slots start after the leading rounded end, except when docked Left or filling.
            if (Dock != DockStyle.Left && Dock != DockStyle.Fill)
            {
                start = Radius;
            }
            // ToolsPerPage is kept at least 1, so the division is defined.
            size = r / ToolsPerPage;
            // The first num slots get one extra pixel. For r 103 and 4 per page, size is 25 and
            // num is 3, so slots 0 to 2 are 26 pixels wide and cover 0 to 77. A position of 80
            // lands in slot 3 + (80 - 78) / 25 = 3.
            int num = r % ToolsPerPage;
            pos -= start;
            // Positions before the start or beyond the usable length miss every slot.
            if (pos < 0 || pos >= r)
            {
                return -1;
            }
            if (pos < num * (size + 1))
            {
                tmp = pos / (size + 1);
            }
            else
            {
                tmp = num + (pos - num * (size + 1)) / size;
            }
            // The slot becomes a tool index on the active page. A slot with no tool behind it, on
            // a part-filled last page, returns -1. No animation offset is applied in this hit
            // test.
            if (tmp + ActivePage * ToolsPerPage >= Tools.Count)
            {
                return -1;
            }
            return tmp + ActivePage * ToolsPerPage;
        }

        /// <summary>
        /// Without the gradient, the buffer is cleared to BackColor and no border is drawn.
        /// Otherwise the fill and then the outline are painted, each with the focused or normal
        /// colors.
        /// </summary>
        private void PaintBackground(Graphics e)
        {
            if (UseGradientBackground == false)
            {
                e.Clear(this.BackColor);
                return;
            }
            // The fill uses default smoothing; the outline is antialiased only on Windows CE.
            painter.SetSmoothingMode(SmoothingMode.Default);
            if (this.Focused)
            {
                doPaintBackground(e, GradientBackgroundFocused);
            }
            else
            {
                doPaintBackground(e, GradientBackground);
            }
            if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                painter.SetSmoothingMode(SmoothingMode.AntiAlias);
            }
            else
            {
                painter.SetSmoothingMode(SmoothingMode.Default);
            }
            if (this.Focused)
            {
                doPaintBackgroundOverlay(e, BorderColorFocused, Radius);
            }
            else
            {
                doPaintBackgroundOverlay(e, BorderColor, Radius);
            }
        }

        private void doPaintBackground(Graphics e, InkColor gcolor)
        {
            GradientPainter.DitherMode fillDirection;
            // LeftToRight selects horizontal dithering; every other direction is drawn vertically.
            if (BackgroundFillDirection == GradientFillDirection.LeftToRight)
            {
                fillDirection = GradientPainter.DitherMode.Horizontal;
            }
            else
            {
                fillDirection = GradientPainter.DitherMode.Vertical;
            }
            // pw is 1 when the active border color is neither Transparent nor Empty, and the fill
            // rectangle shrinks by it on the docks that use it.
            int pw = 0;
            if (this.Focused)
            {
                if ((BorderColorFocused != Color.Transparent) && (BorderColorFocused != Color.Empty))
                {
                    pw = 1;
                }
            }
            else if ((BorderColor != Color.Transparent) && (BorderColor != Color.Empty))
            {
                pw = 1;
            }
            // Each dock style picks its own painter fill. Fill covers the whole control with no
            // radius, Bottom keeps the full height, and Right keeps the full size.
            switch (Dock)
            {
                case DockStyle.None:
                    painter.FillGradientEllipse(e, new Rectangle(0, 0, this.Width - pw, this.Height - pw),
                        Radius, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
                case DockStyle.Fill:
                    painter.FillGradientEllipse(e, new Rectangle(0, 0, this.Width, this.Height),
                        0f, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
                case DockStyle.Bottom:
                    painter.FillGradientRect(e, new Rectangle(0, 0, this.Width - pw, this.Height),
                        Radius, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
                case DockStyle.Top:
                    painter.FillGradientRectDirected(e, new Rectangle(0, 0, this.Width - pw, this.Height - pw),
                        Radius, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
                case DockStyle.Right:
                    painter.FillGradientRectBlended(e, new Rectangle(0, 0, this.Width, this.Height),
                        Radius, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
                case DockStyle.Left:
                    painter.FillGradientRoundRect(e, new Rectangle(0, 0, this.Width - pw, this.Height - pw),
                        Radius, gcolor, Color.Transparent, 1f, fillDirection);
                    break;
            }

        }

        private void doPaintBackgroundOverlay(Graphics e, Color col, int radius)
        {
            // wlen, the outline width, is one pixel scaled by the vertical DPI factor: 1 at 96 DPI
            // and 2 at 192. A free toolbar gets a closed rounded rectangle, a filling one gets no
            // outline, and a docked one gets an open polyline from GetLeftPoint that leaves the
            // docked edge undrawn.
            int wlen = (int)(GetCurrentScale().Height * 1f);
            Rectangle r;
            Point[] pts;
            switch (Dock)
            {
                case DockStyle.None:
                    // The rectangle is shrunk by half the line width, rounded up, so the stroke
                    // stays inside the control.
                    r = new Rectangle(0, 0,
                        this.Width - (int)Math.Ceiling(wlen / 2f),
                        this.Height - (int)Math.Ceiling(wlen / 2f));
                    painter.FillRectangle(e, r, Radius, col, wlen);
                    break;
                case DockStyle.Fill:
                    break;
                case DockStyle.Bottom:
                    r = new Rectangle((int)Math.Floor((float)(wlen / 2)),
                         (int)Math.Floor((float)(wlen / 2)),
                         this.Width - wlen,
                         this.Height - wlen);
                    // The radius is capped at half the height here, and at half the width for Left
                    // and Right, so the two corner arcs cannot overlap.
                    if (radius * 2 > this.Height)
                    {
                        pts = GetLeftPoint(r, Dock, this.Height / 2);
                    }
                    else
                    {
                        pts = GetLeftPoint(r, Dock, radius);
                    }
                    painter.DrawPolyline(e, pts, col, wlen);
                    break;
                case DockStyle.Top:
                    r = new Rectangle((int)Math.Floor((float)(wlen / 2)),
                         0,
                         this.Width - (int)Math.Ceiling(wlen / 2f),
                         this.Height - (int)Math.Ceiling(wlen / 2f));

                    if (radius * 2 > this.Height)
                    {
                        pts = GetLeftPoint(r, Dock, this.Height / 2);
                    }
                    else
                    {
                        pts = GetLeftPoint(r, Dock, radius);
                    }
                    painter.DrawPolyline(e, pts, col, wlen);
                    break;
                case DockStyle.Right:
                    r = new Rectangle((int)Math.Floor((float)(wlen / 2)),
                         (int)Math.Floor((float)(wlen / 2)),
                         this.Width,
                         this.Height - wlen);
                    if (radius * 2 > this.Width)
                    {
                        pts = GetLeftPoint(r, Dock, this.Width / 2);
                    }
                    else
                    {
                        pts = GetLeftPoint(r, Dock, radius);
                    }
                    painter.DrawPolyline(e, pts, col, wlen);
                    break;
                case DockStyle.Left:
                    r = new Rectangle((int)Math.Floor((float)(0)),
                         (int)Math.Floor((float)(wlen / 2)),
                         this.Width - wlen,
                         this.Height - wlen);
                    if (radius * 2 > this.Width)
                    {
                        pts = GetLeftPoint(r, Dock, this.Width / 2);
                    }
                    else
                    {
                        pts = GetLeftPoint(r, Dock, radius);
                    }
                    painter.DrawPolyline(e, pts, col, wlen);
                    break;
            }
        }

        /// <summary>
        /// Lists outline points for a docked toolbar: a straight run from the docked edge, a
        /// quarter circle, the far side, a second quarter circle and a run back to the docked edge.
        /// Arc points use an x offset wd and a height of sqrt(r2 * r2 - wd * wd), rounded. With r2
        /// 3 and wd -3 the point is at r.X, r.Y + 3; with wd 0 it is at r.X + 3, r.Y.
        /// </summary>
        private Point[] GetLeftPoint(Rectangle r, DockStyle rel, int radius)
        {
            List<Point> points = new List<Point>();
            int r2 = radius;
            int nx, ny;
            switch (Dock)
            {
                // Bottom dock: the bottom edge stays open and both rounded corners are on top.
                case DockStyle.Bottom:
                    points.Add(new Point(r.Left, r.Bottom));
                    points.Add(new Point(r.Left, r.Top + r2));
                    for (int wd = -r2; wd <= 0; wd++)
                    {
                        nx = (r.X + wd) + r2;
                        ny = r.Y + r2 - (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Left + r2, r.Top));
                    points.Add(new Point(r.Right - r2, r.Top));
                    for (int wd = 0; wd <= r2; wd++)
                    {
                        nx = r.Right - r2 + wd;
                        ny = r.Y + r2 - (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Right, r.Top + r2));
                    points.Add(new Point(r.Right, r.Bottom));
                    break;
                // Top dock: the top edge is open, so the arcs are on the bottom corners and bend
                // downward.
                case DockStyle.Top:
                    points.Add(new Point(r.Left, r.Top));
                    points.Add(new Point(r.Left, r.Bottom - r2));
                    for (int wd = -r2; wd <= 0; wd++)
                    {
                        nx = (r.X + wd) + r2;
                        ny = r.Bottom - r2 + (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Left + r2, r.Bottom));
                    points.Add(new Point(r.Right - r2, r.Bottom));
                    for (int wd = 0; wd <= r2; wd++)
                    {
                        nx = r.Right - r2 + wd;
                        ny = r.Bottom - r2 + (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Right, r.Bottom - r2));
                    points.Add(new Point(r.Right, r.Top));
                    break;
                // Left dock: the left edge is open and the arcs round the two right corners, top
                // first.
                case DockStyle.Left:
                    points.Add(new Point(r.Left, r.Top));
                    points.Add(new Point(r.Right - r2, r.Top));
                    for (int wd = 0; wd <= r2; wd++)
                    {
                        nx = r.Right - r2 + wd;
                        ny = r.Y + r2 - (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));

                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Right, r.Top + r2));
                    points.Add(new Point(r.Right, r.Bottom - r2));
                    for (int wd = r2; wd >= 0; wd--)
                    {
                        nx = r.Right - r2 + wd;
                        ny = r.Bottom - r2 + (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Right - r2, r.Bottom));
                    points.Add(new Point(r.Left, r.Bottom));
                    break;
                // Right dock: the right edge is open and the arcs round the two left corners, top
                // first.
                case DockStyle.Right:
                    points.Add(new Point(r.Right, r.Top));
                    points.Add(new Point(r.Left + r2, r.Top));
                    for (int wd = 0; wd >= -r2; wd--)
                    {
                        nx = (r.X + wd) + r2;
                        ny = r.Y + r2 - (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Left, r.Top + r2));
                    points.Add(new Point(r.Left, r.Bottom - r2));
                    for (int wd = -r2; wd <= 0; wd++)
                    {
                        nx = (r.X + wd) + r2;
                        ny = r.Bottom - r2 + (int)Math.Round(Math.Sqrt((r2 * r2 - wd * wd)));
                        points.Add(new Point(nx, ny));
                    }
                    points.Add(new Point(r.Left + r2, r.Bottom));
                    points.Add(new Point(r.Right, r.Bottom));
                    break;
                // Docks without an open edge get no point list.
                default:
                    return null;
            }
            return points.ToArray();
        }

        /// <summary>
        /// Builds a stop list from an InkColor: Color1 at 0, Color2 at 49 and Color3 at 50 when
        /// they are not Empty, and Color4 at 100. The two middle stops make a sharp step at the
        /// centre. The mode is first set to TopToBottom and then replaced by the cast
        /// BackgroundFillDirection.
        /// </summary>
        private GradientStops BuildGradientAngle(InkColor clr)
        {
            GradientStops result = new GradientStops();
            result.Mode = (EvreRex.MessageBox.GradientFillDirection)GradientFillDirection.TopToBottom;
            result.Add(new GradientStop(0, clr.Color1));
            Color tmp = clr.Color2;
            if (!tmp.Equals(Color.Empty))
            {
                result.Add(new GradientStop(49, clr.Color2));
            }
            if (!clr.Color3.Equals(Color.Empty))
            {
                result.Add(new GradientStop(50, clr.Color3));
            }
            result.Add(new GradientStop(100, clr.Color4));
            result.Mode = (EvreRex.MessageBox.GradientFillDirection)BackgroundFillDirection;
            return result;
        }

        /// <summary>
        /// One border pixel scaled by DPI: Top and Bottom use the vertical factor, Left and Right
        /// the horizontal one, and any other value gives 0.
        /// </summary>
        private float GetRowBordHeight(Border b)
        {
            SizeF dpi = GetCurrentScale();
            if (b == Border.Top || b == Border.Bottom)
            {
                return 1f * dpi.Height;
            }
            else if (b == Border.Left || b == Border.Right)
            {
                return 1f * dpi.Width;
            }
            return 0f;
        }

        /// <summary>
        /// Scale relative to 96 DPI; for example, 120 gives 1.25.
        /// </summary>
        private SizeF GetCurrentScale()
        {
            SizeF src = this.CurrentAutoScaleDimensions;
            return new SizeF(src.Width / 96, this.CurrentAutoScaleDimensions.Height / 96);
        }

        private void gradientBackground_PropertyChanged(object sender, EventArgs e)
        {
            ReDrawBackground();
        }

        private void tools_PropertyChanged(object sender, EventArgs e)
        {
            ReDrawForeground();
        }

        /// <summary>
        /// Walks slots from the top of the active page, shifted up by yOffset, to the end of the
        /// usable length. It draws the tool for each slot, the cursor under the selected one and a
        /// separator at each slot's top.
        /// </summary>
        private void DrawVertical(Graphics e, int yOffset)
        {
            int h;
            int r;
            int num;
            int i;
            int y;
            Rectangle r2;
            r2 = new Rectangle();

            int wid;
            wid = (int)Math.Round(GetRowBordHeight(Border.Top));
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                r = this.Height - wid - Radius;
            }
            else if (Dock == DockStyle.Fill)
            {
                r = this.Height - wid;
            }
            else
            {
                r = this.Height - wid - (2 * Radius);
            }
            // Height per slot, with num leftover pixels handed out one each to the first slots, as
            // in GetToolIdx.
            h = r / ToolsPerPage;
            num = r % ToolsPerPage;

            i = ActivePage * ToolsPerPage;
            ToolRenderer renderer = new ToolRenderer(GetCurrentScale());
            renderer.SetImages(Images);
            y = -yOffset;
            // The slots end past the usable length by the same rounded end that shifts their start.
            int end = r;
            if (Dock != DockStyle.Left && Dock != DockStyle.Fill)
            {
                y = y + Radius;
                end += Radius;
            }
            // A negative offset slides the strip down, so drawing starts earlier to bring in the
            // previous page. With h 25 and yOffset -50, i moves back 3 and y starts at 50 + 25 *
            // (-3) = -25.
            if (yOffset < 0)
            {
                i += yOffset / h - 1;
                y = -yOffset + h * (yOffset / h - 1);
            }
            r2.Width = this.Width - wid;
            int tmp = i;
            while (y < end)
            {
                r2.X = 0;
                r2.Y = y;
                if (num > 0)
                {
                    r2.Height = h + 1;
                    y = y + h + 1;
                }
                else
                {
                    r2.Height = h;
                    y = y + h;
                }
                num--;

                // Indexes inside the tool list draw directly; the selected one gets the cursor
                // first, so the icon lands on top.
                if (tmp < Tools.Count && tmp >= 0)
                {
                    if (tmp == SelectedToolIndex)
                    {
                        if (DisplayCursor)
                        {
                            renderer.DrawCursor(e, painter, r2, Cursor);
                            renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                        }
                        else
                        {
                            renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                        }
                    }
                    else
                    {
                        renderer.DrawIcon(e, r2, false, false, Tools[tmp]);
                    }
                }
                else if (ContinuousScroll)
                {
                    // Outside the list, ContinuousScroll wraps the index over the count rounded up
                    // to whole pages. With 6 tools at 4 per page, ccp is 8: -1 becomes 7, which is
                    // past the tools and leaves a blank slot, and 8 becomes 0. The wrapped tmp
                    // keeps counting from there.
                    int ccp;
                    if (Tools.Count == (Tools.Count / ToolsPerPage) * ToolsPerPage)
                    {
                        ccp = (Tools.Count / ToolsPerPage) * ToolsPerPage;
                    }
                    else
                    {
                        ccp = ((Tools.Count / ToolsPerPage) + 1) * ToolsPerPage;
                    }
                    if (tmp < 0)
                    {
                        tmp = ccp + tmp;
                    }
                    if (tmp >= ccp)
                    {
                        tmp = 0;
                    }
                    if (tmp < Tools.Count && tmp >= 0)
                    {
                        if (tmp == SelectedToolIndex)
                        {
                            if (DisplayCursor)
                            {
                                renderer.DrawCursor(e, painter, r2, Cursor);
                                renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                            }
                            else
                            {
                                renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                            }
                        }
                        else
                        {
                            renderer.DrawIcon(e, r2, false, false, Tools[tmp]);
                        }
                    }
                }
                // A separator is drawn on a slot's top edge once that edge lies below the border
                // and the slot is not the first one drawn. It is inset one scaled unit from the
                // left.
                if (r2.Y > wid && tmp != i)
                {
                    DrawCutter(e, new Point(r2.X + (int)Math.Round(Margins.GetSharedScale().Height), r2.Y),
                        new Point(r2.X + this.Width - (int)Math.Round(Margins.GetSharedScale().Height) * 2, r2.Y));
                }
                tmp++;
            }
        }

        /// <summary>
        /// Same walk as DrawVertical, along X: slots of width w, num of them one pixel wider,
        /// shifted left by xOffset, with a separator on each slot's left edge.
        /// </summary>
        private void DrawHorizontal(Graphics e, int xOffset)
        {
            int w;
            int r;
            int num;
            int i;
            int x;
            Rectangle r2;
            r2 = new Rectangle();
            int wid;
            wid = (int)Math.Round(GetRowBordHeight(Border.Left));
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            {
                r = this.Width - wid - Radius;
            }
            else if (Dock == DockStyle.Fill)
            {
                r = this.Width - wid;
            }
            else
            {
                r = this.Width - wid - (2 * Radius);
            }
            w = r / ToolsPerPage;
            num = r % ToolsPerPage;
            i = ActivePage * ToolsPerPage;
            ToolRenderer renderer = new ToolRenderer(GetCurrentScale());
            renderer.SetImages(Images);
            x = -xOffset;
            // The slots end past the usable length by the same rounded end that shifts their start.
            int end = r;
            if (Dock != DockStyle.Left && Dock != DockStyle.Fill)
            {
                x += Radius;
                end += Radius;
            }
            // With w 30 and xOffset -60, i moves back 3 and x starts at 60 + 30 * (-3) = -30, so
            // the previous page's last tools slide in from the left.
            if (xOffset < 0)
            {
                i += xOffset / w - 1;
                x = -xOffset + w * (xOffset / w - 1);
            }
            r2.Height = this.Height - wid;
            int tmp = i;
            while (x < end)
            {
                r2.Y = 0;
                r2.X = x;
                if (num > 0)
                {
                    r2.Width = w + 1;
                    x = x + w + 1;
                }
                else
                {
                    r2.Width = w;
                    x = x + w;
                }
                num--;

                if (tmp < Tools.Count && tmp >= 0)
                {
                    if (tmp == SelectedToolIndex)
                    {
                        if (DisplayCursor)
                        {
                            renderer.DrawCursor(e, painter, r2, Cursor);
                            renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                        }
                        else
                        {
                            renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                        }
                    }
                    else
                    {
                        renderer.DrawIcon(e, r2, false, false, Tools[tmp]);
                    }
                }
                else if (ContinuousScroll && Tools.Count != 0)
                {
                    // The wrap is skipped when there are no tools; otherwise ccp is the count
                    // rounded up to whole pages, as in DrawVertical.
                    int ccp;
                    if (Tools.Count == (Tools.Count / ToolsPerPage) * ToolsPerPage)
                    {
                        ccp = (Tools.Count / ToolsPerPage) * ToolsPerPage;
                    }
                    else
                    {
                        ccp = ((Tools.Count / ToolsPerPage) + 1) * ToolsPerPage;
                    }
                    if (tmp < 0)
                    {
                        tmp = ccp + tmp;
                    }
                    if (tmp >= ccp)
                    {
                        tmp = 0;
                    }
                    if (tmp < Tools.Count && tmp >= 0)
                    {
                        if (tmp == SelectedToolIndex)
                        {
                            if (DisplayCursor)
                            {
                                renderer.DrawCursor(e, painter, r2, Cursor);
                                renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                            }
                            else
                            {
                                renderer.DrawIcon(e, r2, true, true, Tools[tmp]);
                            }
                        }
                        else
                        {
                            renderer.DrawIcon(e, r2, false, false, Tools[tmp]);
                        }
                    }
                }
                // The separator runs along the slot's left edge, from one scaled unit below the
                // top to two above the bottom.
                if (r2.X > wid && tmp != i)
                {
                    DrawCutter(e, new Point(r2.X, r2.Y + (int)Math.Round(Margins.GetSharedScale().Height)),
                        new Point(r2.X, r2.Y + this.Height - (int)Math.Round(Margins.GetSharedScale().Height) * 2));
                }
                tmp++;
            }
        }

        /// <summary>
        /// flag is the number of steps, and the step mo is the length divided by flag, times the
        /// shared scale. For width 150, 10 steps and scale 1, mo is 15 and the strip is drawn at
        /// offsets 0, 15 ... 135. Refresh paints each step immediately, and the page changes only
        /// after the last step, with the offset back at 0.
        /// </summary>
        private void pageFadeEffectNext(int flag, int wid)
        {
            int mo = wid / flag;
            if (Orientation == Orientation.Horizontal)
            {
                mo = (int)(mo * Margins.GetSharedScale().Width);
            }
            else
            {
                mo = (int)(mo * Margins.GetSharedScale().Height);
            }
            moveSelection = 0;
            while (moveSelection < wid)
            {
                DirtyForeground = true;
                this.Refresh();
                moveSelection = moveSelection + mo;
            }
            moveSelection = 0;
            ActivePage = ActivePage + 1;
        }

        /// <summary>
        /// Mirrors the forward animation with negative offsets, which DrawHorizontal and
        /// DrawVertical turn into the previous page sliding in. It then moves one page back, and
        /// Draw wraps or clamps the result.
        /// </summary>
        private void pageFadeEffectPrevious(int flag, int wid)
        {
            int mo = wid / flag;
            if (Orientation == Orientation.Horizontal)
            {
                mo = (int)(mo * Margins.GetSharedScale().Width);
            }
            else
            {
                mo = (int)(mo * Margins.GetSharedScale().Height);
            }
            moveSelection = 0;
            while (Math.Abs(moveSelection) < wid)
            {
                DirtyForeground = true;
                this.Refresh();
                moveSelection = moveSelection - mo;
            }
            moveSelection = 0;
            ActivePage = ActivePage - 1;
        }

        private void DrawCutter(Graphics e, Point p1, Point p2)
        {
            // The pen is one scaled unit wide along the tool axis. Nothing is drawn when
            // separators are off, but the pen is still disposed.
            Pen pen1;
            if (Orientation == Orientation.Horizontal)
            {
                pen1 = new Pen(ToolsSeparatorColor, Margins.GetSharedScale().Width);
            }
            else
            {
                pen1 = new Pen(ToolsSeparatorColor, Margins.GetSharedScale().Height);
            }
            if (ShowToolsSeparators)
            {
                e.DrawLine(pen1, p1.X, p1.Y, p2.X, p2.Y);
            }
            pen1.Dispose();
            pen1 = null;
        }

        /// <summary>
        /// Checks the index set through SelectedToolIndex against the tool list. An unchanged index
        /// is not reported. An index past the end, such as 7 with 5 tools, or one naming a disabled
        /// tool goes back to the previous index without a report. Any negative index becomes -1 and
        /// is accepted as a deselection.
        /// </summary>
        private void AdjustTool()
        {
            if (selectedIndex == preSlectedIndex)
            {
                proceedSelectionChanged = false;
                return;
            }
            if (selectedIndex >= Tools.Count)
            {
                selectedIndex = preSlectedIndex;
                proceedSelectionChanged = false;
                return;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = -1;
            }

            if (Tools.Count > selectedIndex && selectedIndex >= 0)
            {
            }
            else if (selectedIndex >= Tools.Count)
            {
                selectedIndex = -1;
            }
            if (selectedIndex > -1 && !Tools[selectedIndex].Enabled)
            {
                selectedIndex = preSlectedIndex;
                proceedSelectionChanged = false;
                suspendSelectionChecking = false;
            }
            else
            {
                suspendSelectionChecking = false;
                proceedSelectionChanged = true;
            }
        }
        #endregion
        #region Serialize Judgement
        /// <summary>
        /// Each of these checks compares a property with the value the constructor sets, so the
        /// designer writes only changed values.
        /// </summary>
        protected virtual bool ShouldSerializeActivePage()
        {
            return ActivePage != 0;
        }
        protected virtual bool ShouldSerializeBackgroundFillDirection()
        {
            return (BackgroundFillDirection != GradientFillDirection.TopToBottom);
        }
        protected virtual bool ShouldSerializeBorderColor()
        {
            return (BorderColor != borderColor1);
        }
        protected virtual bool ShouldSerializeBorderColorFocused()
        {
            return (BorderColorFocused != borderColorFocused1);
        }
        protected virtual bool ShouldSerializeOpacity()
        {
            return (Opacity != 75);
        }

        protected virtual bool ShouldSerializeOrientation()
        {
            return (Orientation != Orientation.Horizontal);
        }

        protected virtual bool ShouldSerializeSelectedToolIndex()
        {
            return (SelectedToolIndex != -1);
        }

        protected virtual bool ShouldSerializeRadius()
        {
            return (Radius != 0);
        }

        protected virtual bool ShouldSerializeContinuousScroll()
        {
            return ContinuousScroll;
        }

        protected virtual bool ShouldSerializeShowToolsSeparators()
        {
            return !ShowToolsSeparators;
        }

        protected virtual bool ShouldSerializeToolsPerPage()
        {
            return (ToolsPerPage != 4);
        }

        protected virtual bool ShouldSerializeToolsSeparatorColor()
        {
            return (ToolsSeparatorColor != toolsSeparatorColor1);
        }

        protected virtual bool ShouldSerializeUseGradientBackground()
        {
            return !UseGradientBackground;
        }

        protected virtual bool ShouldSerializeDisplayCursor()
        {
            return !DisplayCursor;
        }

        /// <summary>
        /// Bottom is treated as the default dock, so only other dock styles are written.
        /// </summary>
        protected virtual bool ShouldSerializeDock()
        {
            return (this.Dock != DockStyle.Bottom);
        }

        #endregion

        #region Reset
        /// <summary>
        /// The Reset methods restore the same static defaults through the setters, which also
        /// redraw.
        /// </summary>
        protected virtual void ResetBackgroundFillDirection()
        {
            BackgroundFillDirection = GradientFillDirection.TopToBottom;
        }
        protected virtual void ResetBorderColor()
        {
            BorderColor = borderColor1;
        }
        protected virtual void ResetBorderColorFocused()
        {
            BorderColorFocused = borderColorFocused1;
        }
        protected virtual void ResetOrientation()
        {
            Orientation = Orientation.Horizontal;
        }
        protected virtual void ResetToolsSeparatorColor()
        {
            ToolsSeparatorColor = toolsSeparatorColor1;
        }
        #endregion
    }
}
