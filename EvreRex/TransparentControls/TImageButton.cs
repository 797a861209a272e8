namespace EvreRex.TransparentControls
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.IO;
  using System.Reflection;

  /// <summary>
  /// Transparent ImageButton for .NET CF2.
  /// </summary>
  public class TImageButton : TButtonBase
  {
    public TImageButton()
      : base()
    {
    }

    /// <summary>
    /// Occurs when the control is pressed.
    /// </summary>
    public event EventHandler Pressed;

    private void OnPressed()
    {
      if (this.Pressed != null)
      {
        this.Pressed(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the name of the sound resource (PocketPC only).
    /// </summary>
    public string SoundResx
    {
      get
      {
        return this.soundResourceName;
      }
      set
      {
        this.soundResourceName = value;
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
          // The resource must be embedded in the assembly that sets this property; on other
          // platforms no stream is loaded.
          this.soundStream = Assembly.GetCallingAssembly().GetManifestResourceStream(this.soundResourceName);
        }
      }
    }

    protected virtual bool ShouldSerializeSoundResx()
    {
      return ((this.soundResourceName != null) && (this.soundResourceName.Length > 0));
    }

    /// <summary>
    /// Gets or sets the duration of vibration on pocketpc.
    /// </summary>
    public int VibratePeriod
    {
      get
      {
        return this.vibrationMs;
      }
      set
      {
        this.vibrationMs = value;
      }
    }

    protected virtual bool ShouldSerializeVibratePeriod()
    {
      return (this.vibrationMs != 0);
    }

    // IMAGES | FILES

    /// <summary>
    /// Gets or sets the name of the image file of the button.
    /// </summary>
    public virtual string ImageFileNormal
    {
      get
      {
        return this.imageFileNormal;
      }
      set
      {
        this.imageFileNormal = value;
        // An empty or null name disposes and clears the normal skin; with no skin set, null stops
        // at the check below.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetNormalSkin() != null)
          {
            this.GetNormalSkin().Dispose();
            this.SetNormalSkin (null);
            return;
          }
        }
        if ((this.imageFileNormal != null) && (this.imageFileNormal.Length > 0) && (! this.IsDesignMode))
        {
          // File names are relative to the folder holding this library's assembly.
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetNormalSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileNormal()
    {
      return ((this.imageFileNormal != null) && (! System.String.Empty.Equals(this.imageFileNormal)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the button when the button is pressed.
    /// </summary>
    public virtual string ImageFilePressed
    {
      get
      {
        return this.imageFilePressed;
      }
      set
      {
        this.imageFilePressed = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetPressedSkin() != null)
          {
            this.GetPressedSkin().Dispose();
            this.SetPressedSkin (null);
            return;
          }
        }
        if ((this.imageFilePressed != null) && (this.imageFilePressed.Length > 0) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetPressedSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFilePressed()
    {
      return ((this.imageFilePressed != null) && (! System.String.Empty.Equals(this.imageFilePressed)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the icon.
    /// </summary>
    public virtual string ImageFileIcon
    {
      get
      {
        return this.imageFileIcon;
      }
      set
      {
        this.imageFileIcon = value;
        // The icon skin is drawn inside the button at IconPosition.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetIconSkin() != null)
          {
            this.GetIconSkin().Dispose();
            this.SetIconSkin (null);
            return;
          }
        }
        if ((this.imageFileIcon != null) && (this.imageFileIcon.Length > 0) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetIconSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileIcon()
    {
      return ((this.imageFileIcon != null) && (! System.String.Empty.Equals(this.imageFileIcon)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the disabled button.
    /// </summary>
    public virtual string ImageFileDisabled
    {
      get
      {
        return this.imageFileDisabled;
      }
      set
      {
        this.imageFileDisabled = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetDisabledSkin() != null)
          {
            this.GetDisabledSkin().Dispose();
            this.SetDisabledSkin (null);
            return;
          }
        }
        if ((this.imageFileDisabled != null) && (this.imageFileDisabled.Length > 0) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetDisabledSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileDisabled()
    {
      return ((this.imageFileDisabled != null) && (! System.String.Empty.Equals(this.imageFileDisabled)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the button when the control has input focus.
    /// </summary>
    public virtual string ImageFileFocused
    {
      get
      {
        return this.imageFileFocused;
      }
      set
      {
        this.imageFileFocused = value;
        if ((value == null) || (value.Length == 0))
        {
          // Unlike the other file setters, clearing this one also redoes layout and paint at once.
          if (this.GetHoverSkin() != null)
          {
            this.GetHoverSkin().Dispose();
            this.SetHoverSkin (null);
            this.InvalidateLayout();
            this.Invalidate();
            return;
          }
        }
        if ((this.imageFileFocused != null) && (this.imageFileFocused.Length > 0) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetHoverSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileFocused()
    {
      return ((this.imageFileFocused != null) && (! System.String.Empty.Equals(this.imageFileFocused)));
    }

    // .RESX FILE LOADER - NORMAL

    /// <summary>
    /// Gets or sets the name of the embedded resource of the button.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxNormalFromAssembly"/> method instead.
    /// </remarks>
    public virtual string ImageResxNormal
    {
      get
      {
        return this.imageResxNormal;
      }
      set
      {
        this.imageResxNormal = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetNormalSkin() != null)
          {
            this.GetNormalSkin().Dispose();
            this.SetNormalSkin (null);
            // Clearing the normal resource also redoes layout and paint at once.
            this.InvalidateLayout();
            this.Invalidate();
            return;
          }
        }
        if (! this.IsDesignMode)
        {
          if (value != null)
          {
            try
            {
              // The calling assembly is whichever assembly assigned the property; resources in
              // another project need the FromAssembly method.
              Assembly assembly = Assembly.GetCallingAssembly();
              this.SetNormalSkin (StyledImage.FromResource (assembly, this.imageResxNormal));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    protected virtual bool ShouldSerializeImageResxNormal()
    {
      return ((this.imageResxNormal != null) && (! System.String.Empty.Equals(this.imageResxNormal)));
    }

    /// <summary>
    /// Resource loader for the NORMAL state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxNormalFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxNormal";

      // Loads into the existing normal skin object held by the base class.
      TButtonBase.LoadSkin(this.GetNormalSkin(), anAssembly, aResourceName, propertyName);
    }

    // .RESX FILE LOADER - PRESSED

    /// <summary>
    /// Gets or sets the name of the embedded resource of the button when the button is pressed.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxPressedFromAssembly"/> method instead.
    /// </remarks>
    public virtual string ImageResxPressed
    {
      get
      {
        return this.imageResxPressed;
      }
      set
      {
        this.imageResxPressed = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetPressedSkin() != null)
          {
            this.GetPressedSkin().Dispose();
            this.SetPressedSkin (null);
            return;
          }
        }
        if (! this.IsDesignMode)
        {
          if (value != null)
          {
            try
            {
              Assembly assembly = Assembly.GetCallingAssembly();
              this.SetPressedSkin (StyledImage.FromResource (assembly, this.imageResxPressed));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    /// <summary>
    /// Resource loader for the PRESSED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxPressedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxPressed";

      TButtonBase.LoadSkin(this.GetPressedSkin(), anAssembly, aResourceName, propertyName);
    }

    protected virtual bool ShouldSerializeImageResxPressed()
    {
      return ((this.imageResxPressed != null) && (! System.String.Empty.Equals(this.imageResxPressed)));
    }

    /// <summary>
    /// Gets or sets the name of the embedded resource of the disabled button.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxDisabledFromAssembly"/> method instead.
    /// </remarks>
    public virtual string ImageResxDisabled
    {
      get
      {
        return this.imageResxDisabled;
      }
      set
      {
        this.imageResxDisabled = value;

        if ((value == null) || (value.Length == 0))
        {
          if (this.GetDisabledSkin() != null)
          {
            this.GetDisabledSkin().Dispose();
            this.SetDisabledSkin (null);
            return;
          }
        }
        if (! this.IsDesignMode)
        {
          if (value != null)
          {
            try
            {
              Assembly assembly = Assembly.GetCallingAssembly();
              this.SetDisabledSkin (StyledImage.FromResource (assembly, this.imageResxDisabled));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    protected virtual bool ShouldSerializeImageResxDisabled()
    {
      return ((this.imageResxDisabled != null) && (! System.String.Empty.Equals(this.imageResxDisabled)));
    }

    /// <summary>
    /// Resource loader for the DISABLED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxDisabledFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxDisabled";

      TButtonBase.LoadSkin(this.GetDisabledSkin(), anAssembly, aResourceName, propertyName);
    }

    /// <summary>
    /// Gets or sets the name of the embedded resource of the button when the control has input focus.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxFocusedFromAssembly"/> method instead.
    /// </remarks>
    public virtual string ImageResxFocused
    {
      get
      {
        return this.imageResxFocused;
      }
      set
      {
        this.imageResxFocused = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetHoverSkin() != null)
          {
            this.GetHoverSkin().Dispose();
            this.SetHoverSkin (null);
            return;
          }
        }
        if (! this.IsDesignMode)
        {
          if (value != null)
          {

            try
            {
              Assembly assembly = Assembly.GetCallingAssembly();
              this.SetHoverSkin (StyledImage.FromResource (assembly, this.imageResxFocused));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    protected virtual bool ShouldSerializeImageResxFocused()
    {
      return ((this.imageResxFocused != null) && (! System.String.Empty.Equals(this.imageResxFocused)));
    }

    /// <summary>
    /// Resource loader for the FOCUSED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxFocusedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxFocused";

      TButtonBase.LoadSkin(this.GetHoverSkin(), anAssembly, aResourceName, propertyName);
    }

    /// <summary>
    /// Gets or sets the name of the embedded resource of the image on the icon area.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxIconFromAssembly"/> method instead.
    /// </remarks>
    public virtual string ImageResxIcon
    {
      get
      {
        return this.imageResxIcon;
      }
      set
      {
        this.imageResxIcon = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetIconSkin() != null)
          {
            this.GetIconSkin().Dispose();
            this.SetIconSkin (null);
            return;
          }
        }
        if (! this.IsDesignMode)
        {
          if (value != null)
          {
            try
            {
              Assembly assembly = Assembly.GetCallingAssembly();
              this.SetIconSkin (StyledImage.FromResource (assembly, this.imageResxIcon));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    protected virtual bool ShouldSerializeImageResxIcon()
    {
      return ((this.imageResxIcon != null) && (! System.String.Empty.Equals(this.imageResxIcon)));
    }

    /// <summary>
    /// Resource loader for the icon image. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxIconFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxIcon";

      TButtonBase.LoadSkin(this.GetIconSkin(), anAssembly, aResourceName, propertyName);
    }

    /// <summary>
    /// Gets or sets the normal button image at Design Mode.
    /// </summary>
    public virtual Bitmap ImageDesignerNormal
    {
      get
      {
        return this.normalImage;
      }
      set
      {
        // Stored at run time too; a repaint is asked for only while the designer is active.
        this.normalImage = value;
        if (! this.IsDesignMode)
          return; // ignore, designer not active

        this.Invalidate();
      }
    }
    protected virtual bool ShouldSerializeImageDesignerNormal()
    {
      return ! (this.normalImage == null);
    }

    // normal pressed disabled icon

    /// <summary>
    /// Gets the pressed button image at Design Mode.
    /// </summary>
    internal virtual Bitmap GetDesignerPressedImage()
    {
      return this.pressedImage;
    }

    /// <summary>
    /// Sets the pressed button image at Design Mode.
    /// </summary>
    internal virtual void SetDesignerPressedImage(Bitmap image)
    {
      this.pressedImage = image;
      if (! this.IsDesignMode)
        return; // ignore, designer not active

      this.Invalidate();
    }

    protected virtual bool ShouldSerializeImageDesignerPressed()
    {
      return ! (this.pressedImage == null);
    }

    /// <summary>
    /// Gets or sets the icon image at Design Mode.
    /// </summary>
    public virtual Bitmap ImageDesignerIcon
    {
      get
      {
        return this.desktopIcon;
      }
      set
      {
        this.desktopIcon = value;
        if (! this.IsDesignMode)
          return; // ignore, designer not active

        this.Invalidate();
      }
    }

    protected virtual bool ShouldSerializeImageDesignerIcon()
    {
      return ! (this.desktopIcon == null);
    }

    /// <summary>
    /// Gets the disabled button image at Design Mode.
    /// </summary>
    internal virtual Bitmap GetDesignerDisabledImage()
    {
      return this.disabledImage;
    }

    /// <summary>
    /// Sets the disabled button image at Design Mode.
    /// </summary>
    internal virtual void SetDesignerDisabledImage(Bitmap image)
    {
      this.disabledImage = image;
      if (! this.IsDesignMode)
        return; // ignore, designer not active

      this.Invalidate();
    }

    protected virtual bool ShouldSerializeImageDesignerDisabled()
    {
      return ! (this.disabledImage == null);
    }

    /// <summary>
    /// Gets or sets the icon position if icon is available.
    /// </summary>
    public Point IconPosition
    {
      get
      {
        return this.iconOffset;
      }
      set
      {
        this.iconOffset = value;
        this.InvalidateLayout();
        this.Invalidate();
      }
    }

    protected virtual bool ShouldSerializeIconPosition()
    {
      // The default offset is (2, 2), so only other positions are written by the designer.
      return (this.iconOffset.X != 2) || (this.iconOffset.Y != 2);
    }

    /// <summary>
    /// Gets or sets the top and bottom margins.
    /// </summary>
    [Obsolete]
    public int TextMarginTopBottom
    {
      get
      {
        return this.textPadding;
      }
      set
      {
        // Changes relayout only when the value differs, so repeated assignments cost nothing.
        if (this.textPadding != value)
        {
          this.textPadding = value;
          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }
    protected virtual bool ShouldSerializeTextMarginTopBottom()
    {
      return (this.textPadding != 0);
    }

    /// <summary>
    /// Gets or sets the left and right text margins.
    /// </summary>
    [Obsolete]
    public int TextMarginLeftRight
    {
      get
      {
        return this.iconPadding;
      }
      set
      {
        if (this.iconPadding != value)
        {
          this.iconPadding = value;
          this.InvalidateLayout();
          this.Invalidate();
        }
      }
    }
    protected virtual bool ShouldSerializeTextMarginLeftRight()
    {
      return (this.iconPadding != 0);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      // Capturing the mouse keeps move and up events coming while the finger slides off the
      // button.
      this.Capture = true;
      this.isPressed = true;
      // Pressed fires on touch down, before release, and fires even if the release is then
      // outside.
      this.OnPressed();
      this.isHovered = true;

      this.InvalidateLayout();
      this.Invalidate();
      base.OnMouseDown (e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      // The pressed look follows the pointer: leaving the control shows it released, returning
      // shows it pressed again.
      bool pressed = this.ContainsClientPoint(e.X, e.Y);

      // Nothing is repainted while the pointer stays on the same side of the edge.
      if (pressed == this.isHovered)
        return; // unchanged

      this.isHovered = pressed;

      this.InvalidateLayout();
      this.Invalidate();
      base.OnMouseMove (e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      // State is reset before the position check so a release outside still restores the normal
      // look.
      this.Capture = false;
      this.isPressed = false;
      this.isHovered = false;

      this.InvalidateLayout();
      this.Invalidate();

      // A release outside the control gives no vibration or sound and is not passed to the base
      // class.
      if (!this.ContainsClientPoint(e.X, e.Y))
        return; // cursor outside

      this.Vibrate();

      if (this.soundStream != null)
      {
        this.PlaySound (this.soundStream);
        // Rewound after playing so every valid release plays the full sound.
        this.soundStream.Position = 0L;
      }

      base.OnMouseUp(e);

    }

    protected override void OnGotFocus(EventArgs e)
    {
      // Focus swaps between the focused and normal skins, so layout is redone.
      this.InvalidateLayout();
      this.Invalidate();

      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      this.InvalidateLayout();
      this.Invalidate();

      base.OnLostFocus(e);
    }

  }

}
