using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Media;

namespace EvreRex.TransparentControls
{
  /// <summary>
  /// Provides base functionality for buttons.
  /// </summary>
  public abstract class TButtonBase : UserControl, IDisposable
  {
    /// <summary>
    /// Represents the container for composite components. 
    /// </summary>
    private IContainer _components = null; // Represents the container for composite components.
    /// <summary>
    /// Occurs when the Painted event is raised. 
    /// </summary>
    private PaintEventHandler _paintedHandler = null; // Occurs when the Painted event is raised.

    // Fields.
    private Vibrator _touchDriver = new Vibrator(); // Represents a vibration effect driver.
    internal int vibrationMs = 0; // Represents a vibration time in milliseconds.
    internal string soundResourceName = String.Empty; // Name of the embedded sound resource.
    internal Stream soundStream = null; // Sound stream.
    /// <summary>
    /// Represents the normal image. 
    /// </summary>
    internal Bitmap normalImage = null; // Represents the normal image.
    /// <summary>
    /// Represents the pressed image. 
    /// </summary>
    internal Bitmap pressedImage = null; // Represents the pressed image.
    /// <summary>
    /// Represents the icon drawn in the designer. 
    /// </summary>
    internal Bitmap desktopIcon = null; // Represents the icon drawn in the designer.
    /// <summary>
    /// Represents the disabled image. 
    /// </summary>
    internal Bitmap disabledImage = null; // Represents the disabled image.
    private Bitmap _offscreenImage = null; // Background image of the control.

    // Skins of the button states.
    private StyledImage _normalBackground = null;
    private StyledImage _downBackground = null;
    private StyledImage _iconBackground = null;
    private StyledImage _disabledBackground = null;
    private StyledImage _focusedBackground = null;
    private StyledImage _downFocusedBackground = null;

    // Resource names.
    internal string imageFileNormal = string.Empty;
    internal string imageResxNormal = string.Empty;
    internal string imageFilePressed = string.Empty;
    internal string imageResxPressed = string.Empty;
    internal string imageFileIcon = string.Empty;
    internal string imageResxIcon = string.Empty;
    internal string imageFileDisabled = string.Empty;
    internal string imageResxDisabled = string.Empty;
    internal string imageFileFocused = string.Empty;
    internal string imageResxFocused = string.Empty;
    internal string imageFileCheckedFocused = string.Empty;
    internal string backgroundResourceName = string.Empty;

    internal bool isPressed; // Indicates whether the button is pressed.
    internal bool isHovered; // Indicates whether the pointer is over the button.
    /// <summary>
    /// Indicates whether the control has not been painted yet. 
    /// </summary>
    internal bool isInitialPaint = true;
    // Private fields.
    internal bool autoScaleEnabled = true; // Indicates whether we should to scale the TButton to match the screen dpi.
    private bool _backgroundDirty; // Indicates whether the drawing buffers must be rebuilt.
    internal bool stretchImageEnabled = false; // Indicates whether we should to automatically stretch images to fit
    internal StringFormat textFormat = null; // Text format mask.
    internal Alignment imageAlignment; // Images alignment.
    internal int iconPadding;
    internal int textPadding;

    private int _textMarginLeft = 2; // Text indents.
    private int _textMarginRight = 2; // Text indents.
    private int _textMarginTop = 2; // Text indents.
    private int _textMarginBottom = 2; // Text indents.

    internal SizeF scaleFactor = new SizeF(1.0f, 1.0f); // Scale factor.
    internal Point iconOffset = new Point(2, 2); // Icon offset.
    private Graphics _canvas = null; // Graphics of the double buffer.
    private Bitmap _canvasImage = null; // Image of the double buffer.

    /// <summary>
    /// Indicates whether the control is already disposed.
    /// </summary>
    private bool _isDisposed = false; // Indicates whether the control is already disposed.

    /// <summary>
    /// Constructs new TButtonBase instance.
    /// </summary>
    public TButtonBase()
    {
      // The designer container is created only off the device, so _components stays null on
      // Windows CE, and Dispose checks for that.
      if (Environment.OSVersion.Platform != PlatformID.WinCE)
      {
        // Required for Windows Form Designer support
        this.InitializeComponent();
      }

      this.BackColor = Color.Transparent;
      this.Text = "";

      textFormat = new StringFormat();
      textFormat.Alignment = StringAlignment.Center;
      textFormat.LineAlignment = StringAlignment.Center;

      // The background is copied from the parent, so any change to a parent property that raises
      // PropertyChanged must rebuild this button's buffer.
      this.ParentChanged += (object sender, EventArgs e) =>
      {
        if (this.Parent != null)
        {
          INotifyPropertyChanged changed = this.Parent as INotifyPropertyChanged;
          if (changed != null)
          {
            changed.PropertyChanged += (object sender1, PropertyChangedEventArgs e1) =>
            {
              this._backgroundDirty = true;
              this.Invalidate();
            };
          }
        }
      };

      // The enabled state selects the disabled skin, so the cached buffer must be rebuilt when it
      // changes.
      this.EnabledChanged += (object sender, EventArgs e) =>
      {
        this._backgroundDirty = true;
        this.Invalidate();
      };
    }

    /// <summary>
    /// Clears all resources used by this instance.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls, including the one from the finalizer, do nothing
      // after the first.
      if (!_isDisposed)
      {
        if (disposing)
        {
          this.MyDispose();
        }

        if (disposing)
        {
          if (_components != null)
          {
            _components.Dispose();
          }
        }

        base.Dispose(disposing);
      }

      // The flag is set even when base.Dispose throws nothing, so the whole release runs only
      // once.
      _isDisposed = true;
    }

    private void InitializeComponent()
    {
      this._components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    }

    #region Events
    /// <summary>
    /// Occurs when the button is painted.
    /// </summary>
    public event PaintEventHandler Painted
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        _paintedHandler += value;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        _paintedHandler -= value;
      }
    }

    /// <summary>
    /// Raises the Painted event. 
    /// </summary>
    /// <param name="gr">Graphics to draw.</param>
    /// <param name="aLocation">Location of paint.</param>
    protected void OnPainted(Graphics gr, Point aLocation)
    {
      // Handlers receive a Graphics clipped to this control's rectangle at aLocation. The clip is
      // reset afterwards so later drawing on a shared surface is not limited.
      if (_paintedHandler != null)
      {
        Rectangle rect = new Rectangle(aLocation.X, aLocation.Y, this.Width, this.Height);
        using (Region region = new Region(rect))
        {
          gr.Clip = region;
          _paintedHandler(this, new PaintEventArgs(gr, rect));
          gr.ResetClip();
        }
      }
    }
    #endregion Ends Events

    #region Properties
    /// <summary>
    /// Gets the image of the TButton depending on its state.
    /// </summary>
    /// <returns>Image of the current state, or null if none has been set.</returns>
    internal virtual Bitmap GetCurrentImage()
    {
      // A disabled button without a disabled image falls through to the enabled-state choice.
      if (!this.Enabled && disabledImage != null)
      {
        return disabledImage;
      }
      else
      {
        // Being pressed alone does not show the pressed image; the pointer must also be over the
        // button.
        if (isPressed && isHovered)
        {
          return pressedImage;
        }
        else
        {
          return normalImage;
        }
      }
    }

    /// <summary>
    /// Gets the graphical background of the pressed state image.
    /// </summary>
    /// <returns>Graphical background of the pressed state image.</returns>
    internal virtual StyledImage GetPressedSkin()
    {
      return _downBackground;
    }

    /// <summary>
    /// Sets the graphical background of the pressed state image.
    /// </summary>
    /// <param name="aSource">Graphical background of the pressed state image.</param>
    internal virtual void SetPressedSkin(StyledImage aSource)
    {
      // The previous skin is disposed here, so a caller must not keep using a StyledImage after
      // replacing it. Passing null clears the skin.
      if (_downBackground != null)
      {
        _downBackground.Dispose();
        _downBackground = null;
      }

      _downBackground = aSource;
      this.InvalidateLayout();
      this.Invalidate();
    }

    /// <summary>
    /// Gets the graphical background of the hovered pressed state image.
    /// </summary>
    /// <returns>Graphical background of the hovered pressed state image.</returns>
    internal virtual StyledImage GetHoverPressedSkin()
    {
      return _downFocusedBackground;
    }

    /// <summary>
    /// Sets the graphical background of the hovered pressed state image.
    /// </summary>
    /// <param name="aSource">Graphical background of the hovered pressed state image.</param>
    internal virtual void SetHoverPressedSkin(StyledImage aSource)
    {
      if (_downFocusedBackground != null)
      {
        _downFocusedBackground.Dispose();
        _downFocusedBackground = null;
      }

      _downFocusedBackground = aSource;
      this.InvalidateLayout();

      this.Invalidate();
    }

    /// <summary>
    /// Gets the graphical icon image.
    /// </summary>
    /// <returns>Graphical icon image.</returns>
    internal virtual StyledImage GetIconSkin()
    {
      return _iconBackground;
    }

    /// <summary>
    /// Sets the graphical icon image.
    /// </summary>
    /// <param name="aSource">Graphical icon image.</param>
    internal virtual void SetIconSkin(StyledImage aSource)
    {
      if (_iconBackground != null)
      {
        _iconBackground.Dispose();
        _iconBackground = null;
      }

      _iconBackground = aSource;
      this.InvalidateLayout();

      this.Invalidate();
    }

    /// <summary>
    /// Gets the graphical background of the disabled state image.
    /// </summary>
    /// <returns>Graphical background of the disabled state image.</returns>
    internal virtual StyledImage GetDisabledSkin()
    {
      return _disabledBackground;
    }

    /// <summary>
    /// Sets the graphical background of the disabled state image.
    /// </summary>
    /// <param name="aSource">Graphical background of the disabled state image.</param>
    internal virtual void SetDisabledSkin(StyledImage aSource)
    {
      if (_disabledBackground != null)
      {
        _disabledBackground.Dispose();
        _disabledBackground = null;
      }

      _disabledBackground = aSource;
      this.InvalidateLayout();

      this.Invalidate();
    }

    /// <summary>
    /// Gets the graphical background of the hovered state image.
    /// </summary>
    /// <returns>Graphical background of the hovered state image.</returns>
    internal virtual StyledImage GetHoverSkin()
    {
      return _focusedBackground;
    }

    /// <summary>
    /// Sets the graphical background of the hovered state image.
    /// </summary>
    /// <param name="aSource">Graphical background of the hovered state image.</param>
    internal virtual void SetHoverSkin(StyledImage aSource)
    {
      if (_focusedBackground != null)
      {
        _focusedBackground.Dispose();
        _focusedBackground = null;
      }

      _focusedBackground = aSource;
      this.InvalidateLayout();

      this.Invalidate();
    }

    /// <summary>
    /// Gets the graphical background of the normal state image.
    /// </summary>
    /// <returns>Graphical background of the normal state image.</returns>
    internal virtual StyledImage GetNormalSkin()
    {
      return _normalBackground;
    }

    /// <summary>
    /// Sets the graphical background of the normal state image.
    /// </summary>
    /// <param name="aSource">Graphical background of the normal state image.</param>
    internal virtual void SetNormalSkin(StyledImage aSource)
    {
      if (_normalBackground != null)
      {
        _normalBackground.Dispose();
        _normalBackground = null;
      }

      _normalBackground = aSource;
      this.InvalidateLayout();

      this.Invalidate();
    }

    /// <summary>
    /// Indicates whether the control is running in the designer mode.
    /// </summary>
    protected bool IsDesignMode
    {
      get
      {
        // If we are in the designer of the desktop.
        // * System.Environment.OSVersion.Platform == PlatformID.Unix
        // * System.Environment.OSVersion.Platform == PlatformID.Win32S
        // * System.Environment.OSVersion.Platform == PlatformID.Win32Windows
        // * System.Environment.OSVersion.Platform == PlatformID.Win32NT
        return System.Environment.OSVersion.Platform != PlatformID.WinCE;
      }
    }

    /// <summary>
    /// Left indent of the text.
    /// </summary>
    public int TextMarginLeft
    {
      get
      {
        // The stored margin is in design pixels, and reads return it scaled. For example, 2 at a
        // factor of 1.5 reads as 3.
        return (int)(_textMarginLeft * scaleFactor.Width);
      }
      set
      {
        if (_textMarginLeft != value)
        {
          _textMarginLeft = value;

          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Right indent of the text.
    /// </summary>
    public int TextMarginRight
    {
      get
      {
        return (int)(_textMarginRight * scaleFactor.Width);
      }
      set
      {
        if (_textMarginRight != value)
        {
          _textMarginRight = value;

          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Top indent of the text.
    /// </summary>
    public int TextMarginTop
    {
      get
      {
        return (int)(_textMarginTop * scaleFactor.Height);
      }
      set
      {
        if (_textMarginTop != value)
        {
          _textMarginTop = value;

          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Bottom indent of the text.
    /// </summary>
    public int TextMarginBottom
    {
      get
      {
        return (int)(_textMarginBottom * scaleFactor.Height);
      }
      set
      {
        if (_textMarginBottom != value)
        {
          _textMarginBottom = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the image alignment inside the TButton. 
    /// </summary>
    public Alignment ImageAlignment
    {
      get
      {
        return imageAlignment;
      }
      set
      {
        if (imageAlignment != value)
        {
          imageAlignment = value;

          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the ImageAlignment property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeImageAlignment()
    {
      // Each ShouldSerialize method persists its property only when it differs from the
      // constructor default.
      return ImageAlignment != Alignment.TopLeft;
    }
    /// <summary>
    /// Gets or sets a value indicating whether the TButton should automatically support high dpi devices. 
    /// </summary>
    public bool AutoScale
    {
      get
      {
        return autoScaleEnabled;
      }
      set
      {
        autoScaleEnabled = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the AutoScale property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeAutoScale()
    {
      // AutoScale defaults to true, so only a false value is written.
      return !autoScaleEnabled;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to automatically stretch the images to the size of the button. 
    /// </summary>
    public bool StretchImage
    {
      get
      {
        return stretchImageEnabled;
      }
      set
      {
        stretchImageEnabled = value;

        this.InvalidateLayout();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the StretchImage property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeStretchImage()
    {
      return stretchImageEnabled;
    }

    /// <summary>
    /// Gets or sets the foreground color of the TButton. 
    /// </summary>
    public override Color ForeColor
    {
      get
      {
        return base.ForeColor;
      }
      set
      {
        base.ForeColor = value;

        this.InvalidateLayout();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its parent control. 
    /// </summary>
    public new Point Location
    {
      get
      {
        return base.Location;
      }
      set
      {
        // The transparent area shows the parent, so the parent must repaint when the button moves.
        base.Location = value;
        if (this.Parent != null)
        {
          this.Parent.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets which control borders are docked to its parent control and determines how a control is resized with its parent. 
    /// </summary>
    public override DockStyle Dock
    {
      get
      {
        return base.Dock;
      }
      set
      {
        base.Dock = value;
        if (this.Parent != null)
        {
          this.Parent.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets text alignment in the horizontal plane. 
    /// </summary>
    public StringAlignment TextAlignHorizontal
    {
      get
      {
        return textFormat.Alignment;
      }
      set
      {
        textFormat.Alignment = value;

        this.InvalidateLayout();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the TextAlignHorizontal property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeTextAlignHorizontal()
    {
      return textFormat.Alignment != StringAlignment.Center;
    }

    /// <summary>
    /// Gets or sets text alignment in the vertical plane. 
    /// </summary>
    public StringAlignment TextAlignVertical
    {
      get
      {
        return textFormat.LineAlignment;
      }
      set
      {
        textFormat.LineAlignment = value;

        this.InvalidateLayout();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the TextAlignVertical property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeTextAlignVertical()
    {
      return textFormat.LineAlignment != StringAlignment.Center;
    }

    /// <summary>
    /// Gets or sets the text associated with this control. 
    /// </summary>
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        if (base.Text != value)
        {
          base.Text = value;

          _backgroundDirty = true;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Text property should be persisted. 
    /// </summary>
    protected virtual bool ShouldSerializeText()
    {
      return true;
    }
    #endregion Ends Properties

    /// <summary>
    /// Releases the unmanaged resources used by the TButtonBase.
    /// </summary>
    ~TButtonBase()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// Releases all resources used by the TButtonBase.
    /// </summary>
    public new void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    public virtual void MyDispose()
    {
      if (_normalBackground != null)
      {
        _normalBackground.Dispose();
        _normalBackground = null;
      }
      if (_downBackground != null)
      {
        _downBackground.Dispose();
        _downBackground = null;
      }
      if (_iconBackground != null)
      {
        _iconBackground.Dispose();
        _iconBackground = null;
      }
      if (_disabledBackground != null)
      {
        _disabledBackground.Dispose();
        _disabledBackground = null;
      }
      if (_focusedBackground != null)
      {
        _focusedBackground.Dispose();
        _focusedBackground = null;
      }
      if (_downFocusedBackground != null)
      {
        _downFocusedBackground.Dispose();
        _downFocusedBackground = null;
      }
      if (normalImage != null)
      {
        normalImage.Dispose();
        normalImage = null;
      }
      if (pressedImage != null)
      {
        pressedImage.Dispose();
        pressedImage = null;
      }
      if (desktopIcon != null)
      {
        desktopIcon.Dispose();
        desktopIcon = null;
      }
      if (disabledImage != null)
      {
        disabledImage.Dispose();
        disabledImage = null;
      }
      if (_offscreenImage != null)
      {
        _offscreenImage.Dispose();
        _offscreenImage = null;
      }
      if (_canvasImage != null)
      {
        _canvasImage.Dispose();
        _canvasImage = null;
      }
      if (_canvas != null)
      {
        _canvas.Dispose();
        _canvas = null;
      }
    }

    /// <summary>
    /// Plays the sound assigned to the button.
    /// </summary>
    /// <remarks>This method is used internally, you do not need call this methot in your code.</remarks>
    protected void PlaySound()
    {
      // The name must match a manifest resource name in the executing assembly.
      if (soundResourceName != null && soundResourceName.Length > 0)
      {
        // Opens the embedded sound resource.
        Stream aStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(soundResourceName);
        // Plays the sound.
        SoundPlayer player = new SoundPlayer(aStream);
        player.Play();
      }
    }

    /// <summary>
    /// Plays the given sound.
    /// </summary>
    /// <remarks>This method is used internally, you do not need call this methot in your code.</remarks>
    protected void PlaySound(Stream aStream)
    {
      if (aStream != null)
      {
        // Plays the sound.
        SoundPlayer player = new SoundPlayer(aStream);
        player.Play();
      }
    }

    /// <summary>
    /// This method is used to drive the vibration effect in the TButtonBase control.
    /// </summary>
    protected void Vibrate()
    {
      // A duration of zero or less means no vibration.
      if (vibrationMs > 0)
      {
        _touchDriver.Vibrate(vibrationMs);
      }
    }

    /// <summary>
    /// Raises the System.Windows.Forms.Control.Resize event.
    /// </summary>
    /// <param name="e">An System.EventArgs that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // The cached background no longer matches the new size, so it is released together with the
      // double buffer.
      if (_offscreenImage != null)
      {
        _offscreenImage.Dispose();
        _offscreenImage = null;
      }

      this.InvalidateLayout();
    }

    /// <summary>
    /// Releases the double buffer so that it is rebuilt at the next paint.
    /// </summary>
    internal virtual void InvalidateLayout()
    {
      // The Graphics is disposed before the bitmap it draws on.
      if (_canvas != null)
      {
        _canvas.Dispose();
        _canvas = null;
      }

      if (_canvasImage != null)
      {
        _canvasImage.Dispose();
        _canvasImage = null;
      }
    }

    internal bool ContainsClientPoint(int x, int y)
    {
      bool _containsPoint = false;

      try
      {
        _containsPoint = this.ClientRectangle.Contains(x, y);
      }
      catch (Exception)
      {
        // Error to be canceled.
      }

      return _containsPoint;
    }

    /// <summary>
    /// Paints the background of the TButton.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // On the device, the state image is drawn into a cached buffer. The buffer is redrawn only
      // when it has just been recreated, so any visual change must go through InvalidateLayout or
      // _backgroundDirty before Invalidate.
      if (Environment.OSVersion.Platform == PlatformID.WinCE)
      {
        // A dirty flag (set by a text, enable or parent-property change) drops the buffer so that
        // CreateDoubleBuffering rebuilds it and redraws below.
        if (this._backgroundDirty)
        {
          InvalidateLayout();
          this._backgroundDirty = false;
        }

        if (CreateDoubleBuffering())
        {
          DrawStateImage(_canvas, new Point(0, 0));
        }

        // ... then draw the resulting buffer onto the screen.
        e.Graphics.DrawImage(_canvasImage, 0, 0);
      }
      else
      {
        base.OnPaintBackground(e);

        DrawCurrentImage(e.Graphics, new Point(0, 0));
      }
    }

    /// <summary>
    /// Paints the foreground of the TButton in case the control is already created.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    /// <summary>
    /// Creates double buffering resources in case we have not it.
    /// </summary>
    /// <returns></returns>
    private bool CreateDoubleBuffering()
    {
      // The buffer takes the control size at creation. A resize must release it, which OnResize
      // does through InvalidateLayout.
      if (this._canvasImage == null)
      {
        this._canvasImage = new Bitmap(this.Width, this.Height);
        this._canvas = Graphics.FromImage(this._canvasImage);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Draws the control in runtime to the specified offscreen surface.
    /// </summary>
    /// <param name="gr">Represents the offscreen surface.</param>
    /// <param name="aLocation">A location on the offscreen surface from where drawing will be started.</param>
    internal virtual void DrawStateImage(Graphics gr, Point aLocation)
    {
      // When auto scaling is off, the factor is forced back to 1, so any factor recorded earlier
      // by ScaleControl is ignored.
      isInitialPaint = false;
      if (!autoScaleEnabled)
      {
        scaleFactor = new SizeF(1.0f, 1.0f);
      }

      DrawBackground(gr, aLocation);

      StyledImage back = null;
      Bitmap image = null;
      // The disabled image is used only when a disabled skin exists. A disabled button without one
      // falls through to the enabled-state choice below.
      if (!this.Enabled && _disabledBackground != null)
      {
        back = _disabledBackground;
        image = disabledImage;
      }
      else
      {
        // The pressed look is shown only while the pointer is still over the button. Dragging off
        // while pressed shows the normal or focused state.
        if (isPressed && isHovered)
        {
          // If the hovered pressed state is set, show it.
          if (this.Focused && _downFocusedBackground != null)
          {
            back = _downFocusedBackground;
            image = pressedImage;
          }
          else
          {
            back = _downBackground;
            image = pressedImage;
          }
        }
        else if (this.Focused && _focusedBackground != null)
        {
          if (isPressed && _downFocusedBackground != null)
          {
            back = _downFocusedBackground;
            image = pressedImage;
          }
          else
          {
            back = _focusedBackground;
            image = normalImage;
          }
        }
        else
        {
          // Otherwise, show the normal state.
          back = _normalBackground;
          image = normalImage;
        }
      }

      int width, height;
      Rectangle imageBounds;
      if (back != null)
      {
        // If background usage is enabled, then paint it ...
        if (stretchImageEnabled)
        {
          // When stretched, the skin fills the control's bounds instead of using its own scaled
          // size.
          imageBounds = this.Bounds;
          width = imageBounds.Width;
          height = this.Bounds.Height;
        }
        else
        {
          Size imageSize = back.GetSize();
          width = (int)(imageSize.Width * scaleFactor.Width);
          Size imageSize1 = back.GetSize();
          height = (int)(imageSize1.Height * scaleFactor.Height);
        }
        imageBounds = this.GetImageRectangle(aLocation, width, height);
        back.DrawTo(gr, imageBounds);
      }
      else if (image != null)
      {
        // Ohterwise draw the specified image ....
        Size imageSize = image.Size;
        width = imageSize.Width;
        height = image.Size.Height;
        Rectangle rect1 = this.GetImageRectangle(aLocation, width, height);
        // These two lines turn the right and bottom edges from GetImageRectangle back into a width
        // and height.
        rect1.Width -= rect1.X;
        rect1.Height -= rect1.Y;

        Rectangle rect2 = new Rectangle(0, 0, image.Width, image.Height);

        ImageAttributes imageAttr = new ImageAttributes();

        // Make the color of the top-left pixel transparent.
        Color transparentColor = this.GetBackFillColor(image);
        imageAttr.SetColorKey(transparentColor, transparentColor);
        // Draws the image
        gr.DrawImage(image, rect1, rect2.X, rect2.Y, rect2.Width, rect2.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
      }

      // Drawing order is background, state skin or image, icon, caption, then Painted handlers, so
      // each layer covers the one before.
      DrawIconCF(gr, aLocation);

      DrawCaption(gr, aLocation);

      this.OnPainted(gr, aLocation);
    }

    /// <summary>
    /// Draws the control in designer to the specified offscreen surface.
    /// </summary>
    /// <param name="gr">Represents the offscreen surface.</param>
    /// <param name="aLocation">A location on the offscreen surface from where drawing will be started.</param>
    internal virtual void DrawCurrentImage(Graphics gr, Point aLocation)
    {
      isInitialPaint = false;

      if (this.GetCurrentImage() != null)
      {
        // In the designer path, the image bitmap is drawn unscaled, and the stretch case fills the
        // control's size at aLocation.
        Rectangle imageBounds = GetImageRectangle(aLocation, this.GetCurrentImage().Width, this.GetCurrentImage().Height);
        Rectangle destinationRect;
        if (stretchImageEnabled)
        {
          destinationRect = new Rectangle(aLocation.X, aLocation.Y, this.Width, this.Height);
        }
        else
        {
          destinationRect = new Rectangle(imageBounds.X, imageBounds.Y, this.GetCurrentImage().Width, this.GetCurrentImage().Height);
        }

        Rectangle sourceRect = new Rectangle(0, 0, this.GetCurrentImage().Width, this.GetCurrentImage().Height);

        gr.DrawImage(this.GetCurrentImage(), destinationRect, sourceRect, GraphicsUnit.Pixel);
      }

      DrawIconDesktop(gr, aLocation);

      this.DrawCaption(gr, aLocation);
    }

    /// <summary>
    /// Draws an icon image on to the given graphics at runtime.
    /// </summary>
    /// <param name="gr">The graphics to draw icon.</param>
    /// <param name="aLocation">The location of the graphics.</param>
    protected virtual void DrawIconCF(Graphics gr, Point aLocation)
    {
      if (_iconBackground != null)
      {
        // The icon offset is scaled with the DPI factor. For example, offset 2 at a factor of 1.5
        // gives 3 pixels.
        int x = aLocation.X + (int)(iconOffset.X * scaleFactor.Width);
        int y = aLocation.Y + (int)(iconOffset.Y * scaleFactor.Height);
        // The size argument adds x and y, following the edge-style rectangle used by
        // GetImageRectangle.
        Rectangle rect = new Rectangle(x, y, (int)(_iconBackground.GetSize().Width * scaleFactor.Width) + x, (int)(_iconBackground.GetSize().Height * scaleFactor.Height) + y);
        _iconBackground.DrawTo(gr, rect);
      }
    }

    /// <summary>
    /// Draws an icon image on to the given graphics in the designer.
    /// </summary>
    /// <param name="gr">The graphics to draw icon.</param>
    /// <param name="aLocation">The location of the graphics.</param>
    protected virtual void DrawIconDesktop(Graphics gr, Point aLocation)
    {
      if (desktopIcon != null)
      {
        int x = aLocation.X + (int)(iconOffset.X * scaleFactor.Width);
        int y = aLocation.Y + (int)(iconOffset.Y * scaleFactor.Height);
        Rectangle src = new Rectangle(0, 0, desktopIcon.Width, desktopIcon.Height);
        Rectangle dest = new Rectangle(x, y, src.Width, src.Height);
        gr.DrawImage(desktopIcon, dest, src, System.Drawing.GraphicsUnit.Pixel);
      }
    }

    /// <summary>
    /// Draws a text in button's rectangle using the current parameters.
    /// </summary>
    internal virtual void DrawCaption(Graphics gr, Point aLocation)
    {
      // An empty caption skips the wrap and measure work.
      if (!string.IsNullOrEmpty(this.Text))
      {
        Rectangle textBounds = GetTextRectangle(aLocation);
        DrawTextLines(gr, textBounds);
      }
    }

    /// <summary>
    /// Draws a text in the received rectangle using current parameters.
    /// </summary>
    internal virtual void DrawTextLines(Graphics gr, Rectangle rect)
    {
      if (Text == null || Text.Length == 0 || rect.Width <= 0)
        return;

      SolidBrush solidBrush = new SolidBrush(this.ForeColor);
      string[] subString = WrapText(gr, this.Font, Text, rect.Width);
      SizeF curTextExtent = new SizeF(0, 0);
      float strLenMax = 0;
      float strHeight = 0;
      for (int j = 0; j < subString.Length; j++)
      {
        curTextExtent = gr.MeasureString(subString[j], this.Font);
        if (strLenMax < curTextExtent.Width) strLenMax = curTextExtent.Width;
        if (strHeight < curTextExtent.Height) strHeight = curTextExtent.Height;
      }
      SizeF size = new SizeF(strLenMax, strHeight * subString.Length);
      int X = rect.X;
      int Y = rect.Y;
      // Centering is done by hand on the whole wrapped block. For example, a 40-pixel area with
      // two 14-pixel lines gives a 28-pixel block, so Y moves down by 6. Near leaves Y at the top.
      if (textFormat.LineAlignment != StringAlignment.Near)
      {
        if (textFormat.LineAlignment == StringAlignment.Center)
          Y += (int)((rect.Height - size.Height) / 2);
        else
          Y += (int)(rect.Height - size.Height);
      }
      // Every line gets the height of the tallest measured line, so all line steps are equal. The
      // clip keeps overflowing lines inside rect.
      Rectangle rc = new Rectangle(X, Y, rect.Width, (int)(strHeight));
      // Clipping ...
      Region oldRegion = new Region(rect);
      // Establish new clipping region.
      gr.Clip = oldRegion;

      // Draws a tex ...
      rc.Height = (int)strHeight;
      for (int i = 0; i < subString.Length; i++)
      {
        gr.DrawString(subString[i], this.Font, solidBrush, rc, textFormat);
        rc.Y += (int)strHeight;
      }

      gr.ResetClip();

      oldRegion.Dispose();
      oldRegion = null;
      solidBrush.Dispose();
      solidBrush = null;
    }

    /// <summary>
    /// Splits the string into substrings by an given element like "\n".
    /// </summary>
    /// <param name="str"></param>
    /// <param name="separator"></param>
    /// <returns>Array of strings.</returns>
    internal static string[] SplitString(string str, string separator)
    {
      // Empty pieces are kept. For example, "a\n\nb" split on "\n" gives ["a", "", "b"], and a
      // string without the separator gives a one-element array. str and separator must not be
      // null.
      List<string> subStrings = new List<string>();

      string workStr = str;
      int pos = workStr.IndexOf(separator);
      while (pos > -1)
      {
        subStrings.Add(workStr.Substring(0, pos));
        workStr = workStr.Remove(0, pos + separator.Length);
        pos = workStr.IndexOf(separator);
      }
      subStrings.Add(workStr);

      return subStrings.ToArray();
    }

    /// <summary>
    /// Breaks the caption at each "\n" first, then at each "\t", then by measured width. The result
    /// runs top to bottom in drawing order.
    /// </summary>
    internal static string[] WrapText(Graphics aCanvas, Font aFont, string outString, int areaWidth)
    {
      List<string> subStrings = new List<string>();

      foreach (string outStr in SplitString(outString, "\n"))
      {
        string[] substr = WrapLines(aCanvas, aFont, outStr, areaWidth);
        subStrings.AddRange(substr);
      }

      return subStrings.ToArray();
    }

    internal static string[] WrapLines(Graphics aCanvas, Font aFont, string outString, int areaWidth)
    {
      List<string> subStrings = new List<string>();

      foreach (string outStr in SplitString(outString, "\t"))
      {
        string[] substr = SplitAreaString(aCanvas, aFont, outStr, areaWidth);
        subStrings.AddRange(substr);
      }

      return subStrings.ToArray();
    }

    /// <summary>
    /// Splits string into subString by the area width.
    /// </summary>
    /// <param name="outString"></param>
    /// <param name="areaWidth"></param>
    /// <returns>Array of strings.</returns>
    private static string[] SplitAreaString(Graphics aCanvas, Font aFont, string outString, int areaWidth)
    {
      string[] returned;

      SizeF size = aCanvas.MeasureString(outString, aFont);

      if (size.Width < areaWidth)
      {
        returned = new string[] { outString };
        return returned;
      }
      // Removes all "\t" symbols.
      outString = outString.Replace("\t", " ");
      // Removes all "\r" symbols.
      outString = outString.Replace("\r", " ");
      // Removes all "\n" symbols.
      outString = outString.Replace("\n", " ");
      // Removes all "\v" symbols.
      outString = outString.Replace("\v", " ");
      // Removes all "\f" symbols.
      outString = outString.Replace("\f", " ");
      // Removes all "\0" symbols.
      outString = outString.Replace("\0", " ");

      string[] subWords = outString.Split(new string[] { " " }, StringSplitOptions.None);

      // This is only a capacity hint. For example, 40 characters in an 80-pixel area gives 0,
      // which is still valid.
      List<string> subStrings = new List<string>((outString.Length / areaWidth));

      string subStr = string.Empty;
      foreach (string outWord in subWords)
      {
        if (outWord.Length > 0)
        {
          SizeF extent = aCanvas.MeasureString(subStr + " " + outWord, aFont);

          if (extent.Width < areaWidth)
          {
            // No leading space is added before the first word of the first line.
            if (subStrings.Count == 0 && subStr.Length == 0)
              subStr = outWord;
            else
              subStr = subStr + " " + outWord;
          }
          else
          {
            if (subStr == string.Empty)
            {
              string workWord = outWord;
              SizeF extent2;
              do
              {
                string tempStr = string.Empty;
                for (int j = 0; j < workWord.Length; j++)
                {
                  SizeF extent1 = aCanvas.MeasureString(tempStr + workWord[j], aFont);
                  if (extent1.Width > areaWidth)
                    break;
                  else
                    tempStr += workWord[j];
                } // for
                // No single character fits the area. The entire input is returned as one line, and
                // any pieces gathered so far are dropped.
                if (tempStr.Length == 0)
                {
                  returned = new string[] { outString };
                  return returned;
                }
                else
                {
                  subStrings.Add(tempStr);
                  workWord = workWord.Remove(0, tempStr.Length);
                }

                extent2 = aCanvas.MeasureString(workWord, aFont);

              } while (extent2.Width > areaWidth);
              // The remainder that fits becomes the start of the next line, so later words can
              // still join it.
              subStr = workWord;
            }
            else
            {
              subStrings.Add(subStr);
              subStr = outWord;
            }
          }
        }
      } // foreach

      if (subStr != string.Empty)
      {
        subStrings.Add(subStr);
      }
      return subStrings.ToArray();

    }

    /// <summary>
    /// Retrieves an instance of Rectangle value containing bounds of the button's text.
    /// </summary>
    /// <param name="aLocation">Offset of the drawing control.</param>
    /// <returns>An instance of Rectangle type</returns>
    internal virtual Rectangle GetTextRectangle(Point aLocation)
    {
      int width = this.Width - TextMarginLeft - TextMarginRight;
      int height = this.Height - TextMarginTop - TextMarginBottom;

      Rectangle imageBounds = new Rectangle(aLocation.X + TextMarginLeft, aLocation.Y + TextMarginTop, width, height);
      return imageBounds;
    }

    /// <summary>
    /// Retrieves an instance of Rectangle value containing bounds of the button's image.
    /// </summary>
    /// <param name="aLocation">Offset of the drawing control.</param>
    /// <param name="width">Width of the image to be painted.</param>
    /// <param name="height">Height of the image to be painted.</param>
    /// <returns>An instance of Rectangle type.</returns>
    internal virtual Rectangle GetImageRectangle(Point aLocation, int width, int height)
    {
      // The returned Rectangle holds the right and bottom edges in its Width and Height, not a
      // size. Callers that need a size subtract X and Y, as DrawStateImage does.
      Rectangle imageBounds;
      int posX = 0;
      int posY = 0;

      // Determines image costraints depending on the given parameters.
      if (this.stretchImageEnabled)
      {
        imageBounds = new Rectangle(aLocation.X + posX, aLocation.Y + posY, aLocation.X + posX + width, aLocation.Y + posY + height);
        return imageBounds;
      }

      // TopLeft, and any value not listed, leave the image at offset 0,0. For example, Width 100
      // with a 60-pixel image at TopCenter gives posX = 20. A negative offset results when the
      // image is larger than the control.
      switch (this.imageAlignment)
      {
        case (Alignment.TopCenter):
          posX = (this.Width - width) / 2;
          break;
        case (Alignment.TopRight):
          posX = this.Width - width;
          break;
        case (Alignment.MiddleLeft):
          posY = (this.Height - height) / 2;
          break;
        case (Alignment.MiddleCenter):
          posX = (this.Width - width) / 2;
          posY = (this.Height - height) / 2;
          break;
        case (Alignment.MiddleRight):
          posX = this.Width - width;
          posY = (this.Height - height) / 2;
          break;
        case (Alignment.BottomLeft):
          posY = this.Height - height;
          break;
        case (Alignment.BottomCenter):
          posX = (this.Width - width) / 2;
          posY = this.Height - height;
          break;
        case (Alignment.BottomRight):
          posX = this.Width - width;
          posY = this.Height - height;
          break;
      }

      imageBounds = new Rectangle(aLocation.X + posX, aLocation.Y + posY, aLocation.X + posX + width, aLocation.Y + posY + height);
      return imageBounds;
    }

    /// <summary>
    /// Draws the background behind the button onto the offscreen surface in runtime mode.
    /// </summary>
    /// <param name="gr"></param>
    /// <param name="aLocation"></param>
    internal virtual void DrawBackground(Graphics gr, Point aLocation)
    {
      // The parent's offscreen image makes the background transparent.
      IControlBackground parentControl = this.Parent as IControlBackground;
      // The parent's offscreen image is copied from the area under this control's Bounds, so that
      // image must use the parent's client coordinates. This copy is what makes the button look
      // see-through.
      if (parentControl != null && parentControl.OffscreenImage != null)
      {
        Rectangle parentControlBounds = this.Bounds;
        Rectangle bounds = this.Bounds;
        parentControlBounds.X = Bounds.X;
        parentControlBounds.Y = this.Bounds.Y;

        gr.DrawImage(parentControl.OffscreenImage, aLocation.X, aLocation.Y, parentControlBounds, GraphicsUnit.Pixel);
      }
      else
      {
        // Without a parent image, the fill falls back to the parent's BackColor.
        if (_offscreenImage == null && this.Parent != null)
        {
          gr.Clear(this.Parent.BackColor);
        }
        else
        {
          gr.DrawImage(_offscreenImage, aLocation.X, aLocation.Y);
        }
      }
    }

    /// <summary>
    /// Processes the scaling operation on the control and all child controls.
    /// </summary>
    /// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
    /// <param name="specified">A bitwise combination of the BoundsSpecified values.</param>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      // The factor is recorded only when AutoScale is on. The base scaling of the bounds happens
      // in either case.
      if (this.autoScaleEnabled)
      {
        scaleFactor = factor;
      }

      base.ScaleControl(factor, specified);
    }

    #region Helpers
    /// <summary>
    /// Gets a color to be made transparent from the specified image.
    /// </summary>
    /// <param name="aSource"></param>
    /// <returns></returns>
    private Color GetBackFillColor(Bitmap aSource)
    {
      // Reads the pixel at 0,0, so the bitmap must be at least 1 by 1.
      return aSource.GetPixel(0, 0);
    }

    /// <summary>
    /// Loads a skin image from the resources of the given assembly.
    /// </summary>
    /// <param name="currentSkin">The skin that the image is loaded into; its old image is released.</param>
    /// <param name="resourceAssembly">The assembly holding the resource.</param>
    /// <param name="resourceId">The resource id identyfing the image.</param>
    /// <param name="failedAssignationMessage">The message shown when loading fails.</param>
    internal static void LoadSkin(StyledImage currentSkin, System.Reflection.Assembly resourceAssembly, string resourceId, string failedAssignationMessage)
    {
      // A missing assembly or an empty id leaves the skin untouched. Loading happens only on the
      // device, and a failure is reported with a message box instead of an exception.
      if (resourceAssembly == null || resourceId == null || resourceId.Length == 0)
        return;

      if (currentSkin != null)
      {
        currentSkin.Dispose();
      }

      if (System.Environment.OSVersion.Platform == System.PlatformID.WinCE)
      {
        try
        {
          currentSkin.SetImage(StyledImage.iImageFromAssembly(resourceAssembly, StyledImage.FindResourceName(resourceAssembly, resourceId)));
        }
        catch (Exception)
        {
          System.Windows.Forms.MessageBox.Show(failedAssignationMessage, "Transparency Controls", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
      }
    }
    #endregion Helpers
  }
}
