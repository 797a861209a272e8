using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using System.Security;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Resources;
using ColorSettings = EvreRex.ToolBar.InkColor;

namespace EvreRex.MessageBox {
	/// <summary>
	/// Provides a Windows CE version of a Message box.
	/// </summary>
	public class MessageBox 
        : System.Windows.Forms.UserControl, ISupportInitialize {
	    #region [ Private Variables ]

        private static Color kTitleForeColor = Color.White;
        private static Color kPressedColor = Color.FromArgb(215, 222, 240);
        private static Color kBorderTop = Color.FromArgb(141, 147, 163);
        private static Color kBorderBottom = Color.FromArgb(59, 77, 115);
        private static Color kButtonTop = Color.FromArgb(176, 184, 197);
        private static Color kButtonTopLine = Color.FromArgb(115, 126, 156);
        private static Color kButtonBottomLine = Color.FromArgb(81, 92, 122);
        private static Color kButtonBottom = Color.FromArgb(99, 110, 138);
        private static Color kSeparator = Color.FromArgb(145, 154, 175);
        private static Color kSeparatorBottomLine = Color.FromArgb(61, 72, 102);
        private static Color kSeparatorBottom = Color.FromArgb(33, 47, 81);
        private static Color kSeparatorLine = Color.FromArgb(45, 57, 90);
        private static Font kTitleFont = new Font("Tahoma", 10, FontStyle.Bold);
        private static Font kButtonsFont = new Font("Tahoma", 8, FontStyle.Regular);
        private static Color kBackColor = Color.FromArgb(24, 45, 88);
        private static Color kForeColor = Color.White;
        private static Color kFontButtonsColor = Color.White;
        private static string[] kButtons = new string[] { "OK", "Cancel" };

        private Color _BorderColor = Color.FromArgb(185, 191, 203);
        // The control bitmap before degrade process.
        private Bitmap _BackBoard;
        // The bitmap from the parent before degrade process.
        private Bitmap _BackBoardClone;
        private bool _AutoSize;
        private SizeF _SizeScale;
        private string _Text = ResourceStrings.GetString(1450932277);
        // Holds the index of the clicked button.
        private int _ClickedButtonIndex;
        private int _TitleHeight;
        private int _TextBoardTopMargin;
        private Color _ButtonsColor;
        private Font _ButtonsFont;
        private RectangleF[] _ButtonRecs;
        private Color _BorderTopInnerColor;
        private Color _BorderBottomInnerColor;
        private string _Title;
        private string[] _Buttons;
        private int _PressedButton;
        private byte _Transparency;
        private float _FilletSize;
        private float _BorderFilletSize;
        private Color _BorderLineColor;
        private StringAlignment _TitleAligment;
        // Title font.
        private Font _TitleFont;
        // Controls the title oollor.
        private Color _TitleColor;
        // Holds the control size to know if a resize was made.
        private Size _ControlSize;
        private PanelRenderer _Renderer;
        // Holds the event that is fired when the messagebox is hidden.
        private EventHandler _Dismissed;
        private ResourceManager _ResManager;

        #endregion

        #region [ Constructor ]

        public MessageBox() {
            AutoScaleMode = AutoScaleMode.Dpi;
            Visible = false;

            // The DPI scale is captured once at construction, so button height and spacing stay at
            // this scale for the life of the control.
            _SizeScale = new SizeF(Scale.Width, Scale.Height);
	        _PressedButton = 0;
	        _Transparency = 204;
	        _FilletSize = 10f;
	        _BorderFilletSize = 3f;
	        _BorderLineColor = _BorderColor;
            _TitleAligment = StringAlignment.Center;
	        _TitleFont = new Font(kTitleFont.Name, kTitleFont.Size, kTitleFont.Style);
            _TitleColor = kTitleForeColor;
            BackColor = kBackColor;
            // Buttons must be set before ArrangeButtons can build _ButtonRecs. DrawButtons,
            // DrawTexts and click hit-testing all index into that array.
            Buttons = kButtons;
            _BorderTopInnerColor = kBorderTop;
            _BorderBottomInnerColor = kBorderBottom;
            _ButtonsFont = new Font(
                kButtonsFont.Name,
                kButtonsFont.Size,
                kButtonsFont.Style
            );
            _ButtonsColor = kFontButtonsColor;
            _Title = string.Empty;
            Text = string.Empty;
            _AutoSize = false;
            ForeColor = kForeColor;
            // This repeats the 204 alpha (80 %) set above.
            _Transparency = 204;

            _Renderer = new PanelRenderer();
            _ResManager = new ResourceManager(
                "EvreRex.MessageBox.MessageBoxWinCE20.Resources",
                Assembly.GetExecutingAssembly()
            );
        }

        #endregion

        #region [ Events ]

        /// <summary>
        /// Occurs when the current MessageBox is hidden.
        /// </summary>
        public event EventHandler Dismissed {
            add { _Dismissed += value; }
            remove { _Dismissed -= value; }
        }
        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the Buttons of the MessageBox.
        /// </summary>
        public string[] Buttons {
            get { return _Buttons; }
            set {
                // The check compares references, so an array that is changed in place and assigned
                // again is not re-laid out.
                if (_Buttons != value) {
                    _Buttons = value;
                    InvalidateBackBoard();
                    ArrangeButtons();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of fillets.
        /// </summary>
        [Obsolete("This property is obsolete. Please use Radius property instead.")]
        public float FilletSize {
            get { return _FilletSize; }
            set {
                if (_FilletSize != value) {
                    _FilletSize = value;
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border fillet size.
        /// </summary>
        public float Radius {
            get { return _FilletSize; }
            set {
                if (_FilletSize != value) {
                    _FilletSize = value;
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current title.
        /// </summary>
        public string Title {
            get { return _Title; }
            set {
                if (_Title != value) {
                    _Title = value;
                    UpdateTitleSize();
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current transparency.
        /// </summary>
        /// <remarks>
        /// Transparency can be between 0 and 100. Values out of range are
        /// silently ignored.
        ///  
        /// Now, use Opacity property.
        /// </remarks>
        [Obsolete("This property is obsolete. Please use Opacity property instead.")]
        public byte Transparency {
            get {
                // Converts the stored 0..255 alpha to a 0..100 percentage, e.g. 204 / 255 * 100 =
                // 80.
                return (byte) System.Math.Round(_Transparency / 255.0 * 100.0);
            }
            set {
                // A byte is never below zero, so only values above 100 are dropped here, and the
                // stored value stays as it was.
                if ((value < 0) || (value > 100)) return;
            
                // Maps the 0..100 percentage onto the 0..255 alpha that drawing uses, e.g. 80 /
                // 100 * 255 = 204. Because of the rounding, a value set and then read back can
                // come out one point different.
                _Transparency = (byte) System.Math.Round(value / 100.0 * 255.0);
                InvalidateBackBoard();
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the MessageBox.
        /// </summary>
        /// <remarks>
        /// Opacity can be between 0 and 100. Values out of range are
        /// silently ignored.
        /// </remarks>
        public byte Opacity {
            get {
                // Converts the stored alpha back to a percentage, e.g. 204 becomes 80.
                return (byte) System.Math.Round(_Transparency / 255.0 * 100.0);
            }
            set {
                if ((value < 0) || (value > 100)) return;

                // Same 0..100 to 0..255 mapping as Transparency; both properties share
                // _Transparency, so setting either one changes both.
                _Transparency = (byte) System.Math.Round(value / 100.0 * 255.0);
                InvalidateBackBoard();
            }
        }

        /// <summary>
        /// Gets or sets the title font.
        /// </summary>
        public Font TitleFont {
            get { return _TitleFont; }
            set {
                if (_TitleFont != value) {
                    // The font being replaced is disposed, so the control owns whatever font it
                    // holds. A font passed in here must not be disposed or reused by the caller
                    // afterwards.
                    _TitleFont.Dispose();
                    _TitleFont = value;
                    UpdateTitleSize();
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Overrides the BackColor property of the control.
        /// </summary>
        public override Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                if (base.BackColor != value) {
                    base.BackColor = value;
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Overrides the Text property of the control.
        /// </summary>
        public override string Text {
            get {
                return _Text;
            }
            set {
                if (_Text != value) {
                    _Text = value;
                    // Auto size runs before the surface is released, so the next paint uses the
                    // new Size and the new text together.
                    if (AutoSize == true) {
                        AdjustAutoSize();
                    }
                    InvalidateBackBoard();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font of the buttons.
        /// </summary>
        public Font FontButtons {
            get { return _ButtonsFont; }
            set {
                // Unlike TitleFont, the previous font is not disposed here, and the new one is
                // stored even when it is the same instance.
                _ButtonsFont = value;
                InvalidateBackBoard();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether control's elements are resized
        // to appear the entirety of the text in a single line, i.e. it automatically 
		// resizes itself.
        /// </summary>
        public bool AutoSize {
            get { return _AutoSize; }
            set {
                if (value != _AutoSize) {
                    // AdjustAutoSize is called before _AutoSize is set to true. It does not read
                    // the flag, so it resizes immediately while the flag still reads false.
                    if (value == true) {
                        AdjustAutoSize();
                    }
                    _AutoSize = value;
                }
            }
        }

		protected virtual bool ShouldSerializeText() {
			return true;
		}

        /// <summary>
        /// Gets the clicked button index.
        /// </summary>
        public int ClickedButtonIndex { 
            get { return _ClickedButtonIndex; }
        }

        #endregion

		#region [ Methods ]

        /// <summary>
        /// Shows the message box at the center of its parent.
        /// </summary>
        public void Show() {
            // The position is centred in the parent's client area, so the control has to be added
            // to a form first.
            if (Parent == null) {
                throw new InvalidOperationException(
                    _ResManager.GetString("AddControlMessageBox")
                );
            }

            Rectangle clientSize = Parent.ClientRectangle;
            Point location = new Point();
            // Centres the box; e.g. client width 240 and box width 200 give X = 20. If the box is
            // wider than the client area, X becomes negative.
            location.X = (int)System.Math.Round(
                (clientSize.Width - Width) / 2.0f
            );
            location.Y = (int)System.Math.Round(
                (clientSize.Height - Height) / 2.0f
            );

            Show(location);
        }

        /// <summary>
        /// Shows the Message box at the specified location.
        /// </summary>
        /// <param name="aLocation">The location of the MessageBox</param>
        public void Show(Point aLocation) {
            // Full screen mode is only left when the form stored in Parent.Tag is maximised. Hide
            // always calls EnterFullScreen, whatever the state was before.
            if (Parent.Tag is Form) {
                Form myParentForm = Parent.Tag as Form;
                if (myParentForm.WindowState == FormWindowState.Maximized) {
                    WindowController.ExitFullScreen();
                }
            }

            Location = aLocation;
            // Brought to the front before it becomes visible, so the first paint draws it above
            // its sibling controls.
            BringToFront();
            Visible = true;
            // Focus is needed for Return and the arrow keys to reach OnKeyDown.
            Focus();
        }

        /// <summary>
        /// Hides the current MessageBox.
        /// </summary>
        public void Hide() {
            // Hidden first, so the parent repaints the area. The captured background is then
            // dropped, and the next Show captures the screen again at the new position.
            Visible = false;
            // Releases the captured background.
            ReleaseBackBoard(CacheFlags.Background);
            // Sends the control to back of the z-order.
            SendToBack();
            WindowController.EnterFullScreen();

            // Raise event.
            OnDismissed(EventArgs.Empty);
        }

        public void BeginInit() {
            // Nothing to do.
        }

        public void EndInit() {
            // Initialisation can change the size, title and buttons, so both cached bitmaps are
            // discarded and the layout is rebuilt.
            ReleaseBackBoard(CacheFlags.All);
            UpdateTitleSize();
            ArrangeButtons();
            if (AutoSize == true) {
                AdjustAutoSize();
            }
        }

		protected virtual bool ShouldSerializeTitleFont() {
			// This compares references, so any font the control holds is serialised, including the
			// copy made in the constructor.
			return _TitleFont != kTitleFont;
		}

        private void TranslateByOwner() {
            _Renderer.Release();
        }

        protected virtual bool ShouldSerializeAutoSize() {
			return _AutoSize;
		}

		protected virtual bool ShouldSerializeBackColor() {
			return BackColor != kBackColor;
		}

		#region [ Events handlers ]

		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus (e);
			// While shown, the box takes focus back so the dialog stays modal for key input.
			if (Visible == true) {
				Focus();
			}
		}

		protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            Size controlSize = Size;
            // The layout is rebuilt only when the size really changes, because a move or a
            // repeated resize event would otherwise throw away the cached bitmaps.
            if (_ControlSize != controlSize) {
                ReleaseBackBoard(CacheFlags.All);
                UpdateTitleSize();
                ArrangeButtons();
                _ControlSize = controlSize;
            } 
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing) {
                ReleaseBackBoard(CacheFlags.All);
                _TitleFont.Dispose();
                _ButtonsFont.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            // The captured background has to exist before RenderBackBoard, because DrawCorners
            // copies the rounded corners out of it.
            RecreateBackBoard();
            RenderBackBoard();

            // On Windows CE the surface is alpha-blended over a copy of the captured screen, and
            // the copy is used so the capture can be reused on later paints. On other platforms
            // the surface is drawn opaque.
            if (Environment.OSVersion.Platform == PlatformID.WinCE) {
                Bitmap srcCopy = (Bitmap)_BackBoardClone.Clone();
                using (Graphics g = Graphics.FromImage(srcCopy)) {
                    GdiHelper.DrawAlphaBitmapPlatform(
                        g, _BackBoard, _Transparency, 0, 0
                    );
                }

                e.Graphics.DrawImage(srcCopy, 0, 0);

                srcCopy.Dispose();
            } else {
                e.Graphics.DrawImage(_BackBoard, 0, 0);
            }
        }

        /// <summary>
        /// Left empty so the default background fill does not flicker under the surface, which
        /// covers every pixel.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            // The background is part of the rendered back board.
        }

        protected override void OnClick(EventArgs e) {
            base.OnClick (e);
            // The mouse position is converted to client coordinates so it can be tested against
            // the button rectangles, which are stored in control coordinates.
            int clickedButtonIndex = GetPressedButton(
                PointToClient(Control.MousePosition)
            );

            // A tap outside every button does nothing; the box stays open.
            if (clickedButtonIndex >= 0) {
                _ClickedButtonIndex = clickedButtonIndex;
                if (_PressedButton != clickedButtonIndex) {
                    _PressedButton = clickedButtonIndex;
                    ReleaseBackBoard(CacheFlags.Surface);
                }
                Hide();
            }
        }

        protected virtual void OnDismissed(EventArgs e) {
            if (_Dismissed != null) {
                _Dismissed(this, e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            switch (e.KeyCode) {
                case Keys.Return:
                    // Return accepts whichever button is highlighted at the moment.
                    _ClickedButtonIndex = _PressedButton;
                    Hide();
                    break;
                case Keys.Left:
                    --_PressedButton;
                    // Left wraps from the first button to the last one.
                    if (_PressedButton < 0) {
                        _PressedButton = Buttons.Length - 1; 
                    }
                    InvalidateBackBoard();
                    break;
                case Keys.Right:
                    ++_PressedButton;
                    // Right wraps from the last button back to the first; e.g. with 2 buttons,
                    // index 1 + 1 = 2, and 2 % 2 = 0.
                    _PressedButton %= Buttons.Length;
                    InvalidateBackBoard();
                    break;
            }
        }

        protected override void OnParentChanged(EventArgs e) {
            if (Parent == null) return;
            
            // Only a Form can be the parent. The control disposes itself before throwing, so the
            // instance cannot be used after that.
            if (!(Parent is Form)) {
                Dispose(true); 
                throw new NotSupportedException(
                    ResourceStrings.GetString(1450932341)
                );
            }

            // A new parent means the captured screen area no longer matches what is behind the
            // control.
            ReleaseBackBoard(CacheFlags.Background);
        }

		#endregion

		#region [ Other Methods ]

        private void RecreateBackBoard() {
            if (_BackBoardClone == null) {
                if (Environment.OSVersion.Platform == 
                    PlatformID.WinCE) {
                    Rectangle rectangle = new Rectangle(
                        Left, Top, Width, Height
                    );

                    // The screen is captured under the control's bounds in the parent's
                    // coordinates. This is what the corners and the alpha blending show through.
                    _BackBoardClone = ScreenCapture.CaptureRegion(
                        Parent.Handle, rectangle
                    );
                } else {
                    _BackBoardClone = new Bitmap(Width, Height);
                    using (Graphics g = Graphics.FromImage(_BackBoardClone)) {
                        // On other platforms there is nothing to capture, so the parent's back
                        // colour stands in for what lies behind.
                        g.Clear(Parent.BackColor);
                    }
                }
            }
        }

        private int GetPressedButton(Point clickedButtonIndex) {
            for (int index = 0; index < _Buttons.Length; index++) {
                // The first rectangle that contains the point wins.
                if (Contains(_ButtonRecs[index], clickedButtonIndex) == true) {
                    // OK, a button was was clicked.
                    return index;
                }
            }
            // No button was pressed.
            return -1;
        }

        private void ReleaseBackBoard(CacheFlags releaseKind) {
            if (
                (releaseKind & CacheFlags.Surface) != 0 
                && _BackBoard != null
            ) {
                _BackBoard.Dispose();
                _BackBoard = null;
            }

            if (
                (releaseKind & CacheFlags.Background) != 0 
                && _BackBoardClone != null
            ) {
                _BackBoardClone.Dispose();
                _BackBoardClone = null;
            }
        }

        /// <summary>
        /// Releases the rendered surface and repaints the control when visible.
        /// </summary>
        private void InvalidateBackBoard() {
            ReleaseBackBoard(CacheFlags.Surface);
            if (Visible) {
                Invalidate();
            }
        }

        /// <summary>
        /// Renders in _BackBoard.
        /// </summary>
        private void RenderBackBoard() {
            if (_BackBoard == null) {
                _BackBoard = new Bitmap(Width, Height);
            }

            // Order matters: the corners copied from the background come first, then the panels
            // and buttons through the HDC, then the texts on top.
            using (Graphics g = Graphics.FromImage(_BackBoard)) {
                DrawCorners(g);

                System.IntPtr hDC = g.GetHdc();
                {
                    using (Graphics gTemp = Graphics.FromHdc(hDC)) {
                        DrawContent(gTemp);
                    }
                }
                // The HDC must be released before the managed Graphics is used again in DrawTexts.
                g.ReleaseHdc(hDC);

                DrawTexts(g);
            }
        }

        /// <summary>
        /// Draws the image in four parts, optimizing time taken to refill the 
        /// solid part.
        /// </summary>
        /// <param name="g">Graphic surface</param>
        private void DrawCorners(Graphics g) {			
            // Each corner square is twice the radius; e.g. a radius of 10 gives 20 × 20 pixel
            // squares copied from the background.
            int sizeFilletSize = (int)(2.0f * Radius);
            int borderLineRadius = (int)System.Math.Round(_BorderFilletSize);
            Rectangle rectangle = new Rectangle(
                0,
                0,
                sizeFilletSize,
                sizeFilletSize
            );

            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
            // Moves the square top-left, then top-right, then bottom-right, then bottom-left, so
            // all four corners show the background.
            rectangle.Offset(Width - sizeFilletSize, 0);
            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
            rectangle.Offset(0, Height - sizeFilletSize);
            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
            rectangle.Offset(sizeFilletSize - Width, 0);
            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);

            // The thin top and bottom strips between the corners also show the background, so the
            // border line has the background beneath it.
            rectangle = new Rectangle(
                sizeFilletSize,
                0,
                Width - 2 * sizeFilletSize,
                borderLineRadius
            );

            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
            rectangle.Offset(0, Height - borderLineRadius);
            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);

            rectangle = new Rectangle(
                0,
                sizeFilletSize,
                borderLineRadius,
                Height - 2 * sizeFilletSize
            );

            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
            rectangle.Offset(Width - borderLineRadius, 0);
            g.DrawImage(_BackBoardClone, rectangle, rectangle, GraphicsUnit.Pixel);
        }

        private void DrawTexts(Graphics g) {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;

            // Buttons
            using (SolidBrush buttonBrush = new SolidBrush(_ButtonsColor)) {
                // A copy of the font is drawn with, so the font the user assigned is never
                // disposed here.
                using (Font buttonFont = new Font(
                    _ButtonsFont.Name, 
                    _ButtonsFont.Size, 
                    _ButtonsFont.Style)
                ) {
                    for (int index = 0; index < _ButtonRecs.Length; index++) {
                        g.DrawString(
                            _Buttons[index], 
                            buttonFont,                 
                            buttonBrush,
                            _ButtonRecs[index], 
                            stringFormat
                        );
                    }
                }
            }

            // Title
            if (_Title != string.Empty) {
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = _TitleAligment;

                using (SolidBrush titleBrush = new SolidBrush(_TitleColor)) {
                    using (Font titleFont = new Font(
                        _TitleFont.Name, _TitleFont.Size, _TitleFont.Style)
                    ) {
                        g.DrawString(_Title, titleFont, 
                            titleBrush, TitleTextRectangle, stringFormat);
                    }
                }
            }

            // Description
            if (Text != string.Empty) {
                stringFormat.LineAlignment = StringAlignment.Near;
                stringFormat.Alignment = _TitleAligment;

                using (SolidBrush textBrush = new SolidBrush(ForeColor)) {
                    // The text is wrapped to the description width, so AutoSize and manual sizes
                    // both word-wrap.
                    string[] lines = TextWrapper.WrapLines(
                        g, Font, Text, (int)System.Math.Round(
                            DescriptionRectangle.Width
                        )
                    );

                    SizeF size = new SizeF(0, 0);
                    float maxWidth = 0;
                    float maxHeight = 0;
                    for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
                        size = g.MeasureString(lines[lineIndex], Font);
                        if (maxWidth < size.Width) {
                            maxWidth = size.Width;
                        }
                        if (maxHeight < size.Height) {
                            maxHeight = size.Height;
                        }
                    }

                    // The block height is the tallest line times the line count; e.g. 3 lines at
                    // 14 pixels give 42.
                    SizeF textSize = new SizeF(
                        maxWidth, maxHeight * lines.Length
                    );

                    Rectangle lineRect = new Rectangle();
                    lineRect.X = (int)System.Math.Round(DescriptionRectangle.X);
                    lineRect.Y = (int)System.Math.Round(DescriptionRectangle.Y);
                    // LineAlignment was set to Near just above, so only the Near case runs. The
                    // text always starts at the top of the description area.
                    switch (stringFormat.LineAlignment) {
                        case StringAlignment.Near:
                            break;
                        case StringAlignment.Center:
                            lineRect.Y += (int)(
                                (DescriptionRectangle.Height - textSize.Height) / 2);
                            break;
                        case StringAlignment.Far:
                            lineRect.Y += (int)(
                                DescriptionRectangle.Height - textSize.Height);
                            break;
                    }

                    lineRect.Width = (int)System.Math.Round(DescriptionRectangle.Width);
                    lineRect.Height = (int)maxHeight;

                    using (Region textRegion = 
                        new Region(new Rectangle(
                            (int)System.Math.Round(DescriptionRectangle.X), 
                            (int)System.Math.Round(DescriptionRectangle.Y),
                            (int)System.Math.Round(DescriptionRectangle.Width),
                            (int)System.Math.Round(DescriptionRectangle.Height)
                        ))
                    ) {
                        // Clipping keeps lines that overflow the description area off the buttons.
                        g.Clip = textRegion;

                        lineRect.Height = (int)(maxHeight);
                        for (int i = 0; i < lines.Length; i++) {

                            g.DrawString(lines[i], Font, textBrush, 
                                lineRect, stringFormat);

                            lineRect.Y += (int)maxHeight;
                        }
                        g.ResetClip();
                    }
                }
            }
        }


        /// <summary>
        /// Draws the background, the border and the buttons of the MessageBox.
        /// </summary>
        /// <param name="g">Graphic surface</param>
        private void DrawContent(Graphics g) {
            if (Environment.OSVersion.Platform != PlatformID.WinCE) {
                // Other platforms use HighQuality smoothing and Windows CE uses HighSpeed.
                _Renderer.SetSmoothingMode(SmoothingMode.HighQuality);
            } else {
                _Renderer.SetSmoothingMode(SmoothingMode.HighSpeed);
            }

            // Half the border thickness, so the border stroke is centred on the inset rectangle.
            float borderLineSize = _BorderFilletSize / 2.0f;

            ColorSettings outerLocation = new ColorSettings();
            outerLocation.Color1 = _BorderTopInnerColor;  // Lighter in top.
            outerLocation.Color2 = Color.Empty;
            outerLocation.Color3 = Color.Empty;
            outerLocation.Color4 = _BorderBottomInnerColor;   // Darker in bottom.

            ColorSettings innerLocation = new ColorSettings();
            innerLocation.Color1 = BackColor;
            innerLocation.Color2 = Color.Empty;
            innerLocation.Color3 = Color.Empty;
            innerLocation.Color4 = BackColor;

            // Draw title background.
            _Renderer.FillGradientRect(
                g, 
                new Rectangle(
                    2, 
                    2, 
                    (int)(Width - 3f),
                    (int)(0.2f * Height - 3f)
                ), 
                _FilletSize, 
                outerLocation, 
                Color.Transparent, 
                1f, 
                GradientPainter.DitherMode.Upper
            );

            // Draw message background.
            _Renderer.FillGradientRectDirected(
                g, 
                new Rectangle(
                    2, 
                    TitleBandHeight, 
                    (int)(Width - 3f),
                    (int)(Height - 0.2f * Height + 1f)
                ),
                10f,
                innerLocation, 
                Color.Transparent, 
                1f, 
                GradientPainter.DitherMode.Upper
            );

            // Draw round base.
            _Renderer.FillRectangle(
                g, 
                new Rectangle(
                    (int)borderLineSize,
                    (int)borderLineSize,
                    (int)(Width - _BorderFilletSize),
                    (int)(Height - _BorderFilletSize)
                ),
                _FilletSize,
                _BorderLineColor,
                _BorderFilletSize
            );

            // Paint buttons.
            DrawButtons(g);
        }

        /// <summary>
        /// Draws the button backgrounds, highlighting the pressed one.
        /// </summary>
        /// <param name="g">Graphic surface</param>
        private void DrawButtons(Graphics g) {
            // The button radius and border scale with height, and the border is never thinner than
            // 1 pixel.
            float radius = Height * 0.02f;
            float borderSize = Height * 0.005f;
            if (borderSize < 1f) {
                borderSize = 1f;
            }

            ColorSettings releasedColors = new ColorSettings();
            releasedColors.Color1 = kSeparator;
            releasedColors.Color2 = kSeparatorBottomLine;
            releasedColors.Color3 = kSeparatorBottom;
            releasedColors.Color4 = kSeparatorLine;

            ColorSettings pressedColors = new ColorSettings();
            pressedColors.Color1 = kButtonTop;
            pressedColors.Color2 = kButtonTopLine;
            pressedColors.Color3 = kButtonBottomLine;
            pressedColors.Color4 = kButtonBottom;

            for (int index = 0; index < _ButtonRecs.Length; index++) {
                Rectangle buttonRect = new Rectangle(
                    (int)_ButtonRecs[index].X,
                    (int)_ButtonRecs[index].Y,
                    (int)_ButtonRecs[index].Width,
                    ButtonHeight
                );

                ColorSettings colors = (_PressedButton != index)
                    ? releasedColors
                    : pressedColors;

                _Renderer.FillGradientEllipse(
                    g,
                    buttonRect,
                    radius,
                    colors,
                    kPressedColor,
                    borderSize,
                    GradientPainter.DitherMode.Upper
                );
            }
        }

        private void ArrangeButtons() {
            if (_Buttons == null) {
                return;
            }

            _ButtonRecs = new RectangleF[_Buttons.Length];

            // 5 % of the inner width is used as the gap; e.g. width 200 with a border of 3 gives
            // 0.05 × 194 = 9.7.
            float clearEdges = 0.05f * (Width - 2f * _BorderFilletSize);
            // The width is shared equally after the gaps; e.g. (194 - 9.7) / 2 - 9.7 = 82.45 for 2
            // buttons. An empty array divides by zero and gives an infinite width, but the loop
            // then runs zero times.
            float buttonWidth = (Width - 2f * _BorderFilletSize - clearEdges) 
                / _ButtonRecs.Length - clearEdges;
            float buttonHeight = ButtonHeight;
            float padding = _BorderFilletSize;
            // The buttons sit at 95 % of the inner height, measured at their bottom edge.
            float buttonPosY = _BorderFilletSize 
                + (Height - 2f * _BorderFilletSize) * 0.95f - buttonHeight;
            for (int index = 0; index < _ButtonRecs.Length; index++) {
                // The gap comes before each button, so the first button starts one gap in from the
                // border.
                padding += clearEdges;
                _ButtonRecs[index].X = padding;
                _ButtonRecs[index].Y = buttonPosY;
                _ButtonRecs[index].Width = buttonWidth;
                _ButtonRecs[index].Height = buttonHeight;
                padding += buttonWidth;
            }
        }

        private void UpdateTitleSize() {
            // An empty or null title measures as zero, which leaves no title height.
            _TitleHeight = (int)MeasureString(Title, TitleFont).Height;

            // Message board margin.
            _TextBoardTopMargin = (int)(0.2f * Width + _TitleHeight / 2);
        }

        /// <summary>
        /// Gets the rectangle in where the title was represented.
        /// </summary>
        private RectangleF TitleTextRectangle {
            get {
                return new RectangleF(
                    3f + 0.05f * Width,
                    0.2f * Height - 3f - _TitleHeight / 2,
                    Width - 6f - 0.1f * Width,
                    _TitleHeight
                );
            }
        }

        private int InnerSpace {
            // 8 pixels at 96 DPI, scaled to the current DPI.
            get { return (int)System.Math.Round(8 * _SizeScale.Width); }
        }

        /// <summary>
        /// Calculates the rectangle in where the text was represented.
        /// </summary>
        private RectangleF DescriptionRectangle {
            get {
                return new RectangleF(
                    3f + 0.05f * Width,
                    TitleFiller + 3f,
                    Width - 6f - 0.1f * Width,
                    Height - 0.05f * Height - 30f - 0.01f * Height 
                        - 0.07f * Height - TitleFiller - 6f
                );
            }
        }

        /// <summary>
        /// Calculate the height of buttons.
        /// </summary>
        private int ButtonHeight {
            // 30 pixels at 96 DPI; e.g. 192 DPI gives 60.
            get { return (int)System.Math.Round(30 * _SizeScale.Height); }
        }

        /// <summary>
        /// Calculates the title bar height.
        /// </summary>
        private int TitleBandHeight {
            // The title band covers the top 20 % of the height minus 3; e.g. a height of 200 gives
            // 37.
            get { return (int)System.Math.Round(Height * 0.2f - 3f); }
        }

        /// <summary>
        /// Gets the title height.
        /// </summary>
        private int TitleTextHeight {
            get { return _TitleHeight; }
        }

        /// <summary>
        /// Calculates the distance between the title band and the text band.
        /// </summary>
        private int TitleFiller {
            get { return TitleBandHeight + TitleTextHeight / 2; }
        }

        private int VBorder {
            get { return (int)System.Math.Round(150 * _SizeScale.Height); }
        }

        private int BorderWeight {
            get { return (int)System.Math.Round(150 * _SizeScale.Width); }
        }

        private SizeF StretchingSpaceRatio(Size desiredSize) {
            return new SizeF {
                Width = desiredSize.Width * 0.85f 
                    - 6f - 2 * desiredSize.Width 
                    * 0.85f * 0.05f - InnerSpace,
                Height = desiredSize.Height * 0.9f 
                    - (3f - TitleFiller 
                    - 0.07f * desiredSize.Height - 0.01f * desiredSize.Height 
                    - 30f - 0.05f * desiredSize.Height)
            };
        }

        /// <summary>
        /// Calculates the control size for the given parent size.
        /// </summary>
        private Size ControlSizeRatio(
            Size desiredSize, int heightFiller
        ) {
            return new Size {
                Width = (int)System.Math.Round(System.Math.Ceiling(6f 
                + 106 * _ButtonRecs.Length * _SizeScale.Height
                + 8 * (_Buttons.Length - 1) + 0.1f * desiredSize.Width)),
                Height = (int)System.Math.Round(System.Math.Ceiling(3f 
                + TitleFiller + heightFiller + 0.07f * desiredSize.Height
                + 0.01f * desiredSize.Height + 30f 
                + 0.05f * desiredSize.Height))
            };
        }

        /// <summary>
        /// Calculates the scale of the text.
        /// </summary>
        private SizeF Scale {
            get {
                SizeF res = this.CurrentAutoScaleDimensions;
                // The scale is relative to 96 DPI; e.g. 192 DPI gives 2.0.
                return new SizeF(res.Width / 96.0f, this.CurrentAutoScaleDimensions.Height / 96.0f);
            }
        }

        /// <summary>
        /// Calculates the strings size.
        /// </summary>
        private SizeF MeasureString(string text, Font font) {
            SizeF result = new SizeF(0.0f, 0.0f);

            if (
                text == null 
                || font == null 
                || text == string.Empty
            ) {
                return result;
            }
            
            // The measurement uses this control's Graphics, so the result reflects the device DPI.
            using (Graphics g = CreateGraphics()) {
                result = g.MeasureString(text, font);
            }

            return result;
        }

        /// <summary>
        /// Calculates the size content to obtain visualization in a single line
        /// (regardless of line breaks).
        /// </summary>
        private void AdjustAutoSize() {
            // The auto size is based on the parent's size, so it is skipped until a parent exists.
            if (Parent == null) return;

            SizeF textSize = MeasureString(_Text, Font);
            Size clientSize = new Size();
            Size controlSize = new Size();

            SizeF desiredCreationSpace = StretchingSpaceRatio(Parent.Size);
            RectangleF descriptionRectangle = DescriptionRectangle;

            if (
                descriptionRectangle.Width != textSize.Width
                || DescriptionRectangle.Height != textSize.Height
            ) {
                // If the text fits on one line in the available width, the box is sized around
                // that single line. Otherwise it takes 85 % of the parent width.
                if (textSize.Width <= desiredCreationSpace.Width) {
                    clientSize.Width = (int)System.Math.Round(
                        System.Math.Ceiling((6f + textSize.Width) / 0.9f)
                    );
                    clientSize.Height = (int)((textSize.Height
                        + TitleFiller + 30f) / 0.88f + 6f);
                    controlSize = ControlSizeRatio(Parent.Size, (int)System.Math.Round(
                        System.Math.Ceiling((double)textSize.Height))
                    );
                } else {
                    // q is the number of wrapped lines estimated from the widths; e.g. 500 / 180
                    // rounds up to 3.
                    int q = (int)System.Math.Ceiling(
                        textSize.Width / desiredCreationSpace.Width
                    );
                    clientSize.Width = (int)System.Math.Round(
                        Parent.Width * 0.85f
                    );
                    clientSize.Height = (int)((textSize.Height * q
                        + TitleFiller
                        + ButtonHeight) / 0.87f + 6f);
                    controlSize = ControlSizeRatio(
                        Parent.Size,
                        (int)System.Math.Round(
                            System.Math.Ceiling(
                                textSize.Height * q
                            )
                        )
                    );
                }

                // The box is never taller than 90 % of the parent; e.g. parent height 320 caps it
                // at 288.
                if (clientSize.Height > Parent.Height * 0.9f) {
                    clientSize.Height = (int)System.Math.Round(Parent.Height * 0.9f);
                }

                // Prevents MessageBox from being desproportionated.
                if (controlSize.Height < desiredCreationSpace.Height 
                    && controlSize.Height > clientSize.Height) {
                    clientSize.Height = controlSize.Height;
                } 

                // Prevents MessageBox from being desproportionated.
                if (controlSize.Width < desiredCreationSpace.Width
                    && controlSize.Width > clientSize.Width) {
                    clientSize.Width = controlSize.Width;
                }

                // Setting Size fires OnResize, which rebuilds the title, the buttons and the
                // cached bitmaps.
                Size = clientSize;
            }
        }

        public static bool Contains(RectangleF rect, Point p) {
            // The left and top edges are inclusive and the right and bottom edges are exclusive,
            // so adjacent rectangles never both claim a point.
            return (p.X >= rect.X) && (p.X < (rect.X + rect.Width)) && 
                (p.Y >= rect.Y) && (p.Y < (rect.Y + rect.Height));
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "MessageBox";
            this.ResumeLayout(false);
        }

		#endregion

		#endregion

	}
}
