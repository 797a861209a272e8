namespace EvreRex.TransparentControls
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.IO;
  using System.Reflection;

  /// <summary>
  /// Optimized CheckBox with custom painting support.
  /// </summary>
  public class TCheckBox : TButtonBase
  {
    /// <summary>
    /// Occurs when the value of the Checked or CheckState Property changes.
    /// </summary>
    public event EventHandler CheckStateChanged;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TCheckBox()
      : base()
    {
      this.Text = "TCheckBox";
    }

    private void OnCheckStateChanged()
    {
      if (this.CheckStateChanged != null)
      {
        this.CheckStateChanged (this, EventArgs.Empty);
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
          // GetCallingAssembly resolves against the assembly that set this property, so the
          // resource must be embedded there; on other platforms the stream is left as it was and
          // no sound plays.
          this.soundStream = Assembly.GetCallingAssembly().GetManifestResourceStream(this.soundResourceName);
        }
      }
    }

    /// <summary>
    /// Returns true only for a non-empty name, so the designer writes no code for an unset sound.
    /// </summary>
    protected virtual bool ShouldSerializeSoundResx()
    {
      return ((this.soundResourceName != null) && (this.soundResourceName.Length > 0));
    }


    /// <summary>
    /// Gets or sets a value indicating whether the TCheckBox is in the checked state.
    /// </summary>
    public bool Checked
    {
      get
      {
        return this.isPressed;
      }
      set
      {
        if (this.isPressed != value)
        {
          this.isPressed = value;
          // A checked box is also drawn as hovered, keeping the checked and hover-checked skins in
          // step with the state.
          this.isHovered = this.isPressed;
          this.InvalidateLayout();
          this.Invalidate();
          // Raised only when the value actually changes, so setting the same value twice fires no
          // event.
          this.OnCheckStateChanged();
        }
      }
    }

    /// <summary>
    /// Only a checked state is serialized; unchecked is the default.
    /// </summary>
    protected virtual bool ShouldSerializeChecked()
    {
      return this.isPressed;
    }

    /// <summary>
    /// Gets or sets the duration of vibration when pressed (PocketPC only).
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
      // Zero is treated as the default and left out of designer code.
      return (this.vibrationMs != 0);
    }

    // appearance

    /// <summary>
    /// Gets or sets the name of the image file of the unchecked CheckBox.
    /// </summary>
    public string ImageFileUnchecked
    {
      get
      {
        return this.imageFileNormal;
      }
      set
      {
        this.imageFileNormal = value;
        // An empty or null name disposes the current normal skin and clears it; if no skin was
        // set, the code falls through and the load below is skipped for null.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetNormalSkin() != null)
          {
            this.GetNormalSkin().Dispose();
            this.SetNormalSkin (null);
            return;
          }
        }
        // Outside the designer the name is taken as relative to the folder of this library's
        // assembly, e.g. "ok.bmp" becomes that folder plus "\ok.bmp".
        if ((this.imageFileNormal != null) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetNormalSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileUnchecked()
    {
      return ((this.imageFileNormal != null) && (! System.String.Empty.Equals(this.imageFileNormal)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the unchecked CheckBox when the control has input focus.
    /// </summary>
    public string ImageFileUncheckedFocused
    {
      get
      {
        return this.imageFileFocused;
      }
      set
      {
        this.imageFileFocused = value;
        // Same rule as the unchecked file: empty disposes the hover skin, which draws the
        // unchecked focused state.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetHoverSkin() != null)
          {
            this.GetHoverSkin().Dispose();
            this.SetHoverSkin (null);
            return;
          }
        }
        if ((this.imageFileFocused != null) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetHoverSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileUncheckedFocused()
    {
      return ((this.imageFileFocused != null) && (! System.String.Empty.Equals(this.imageFileFocused)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the checked CheckBox.
    /// </summary>
    public string ImageFileChecked
    {
      get
      {
        return this.imageFilePressed;
      }
      set
      {
        this.imageFilePressed = value;
        // The checked state is drawn from the pressed skin, so clearing this name disposes that
        // skin.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetPressedSkin() != null)
          {
            this.GetPressedSkin().Dispose();
            this.SetPressedSkin (null);
            return;
          }
        }
        if ((this.imageFilePressed != null) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetPressedSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileChecked()
    {
      return ((this.imageFilePressed != null) && (! System.String.Empty.Equals(this.imageFilePressed)));
    }

    /// <summary>
    /// Gets or sets the name of the image file of the checked CheckBox when the control has input focus.
    /// </summary>
    public string ImageFileCheckedFocused
    {
      get
      {
        return this.imageFileCheckedFocused;
      }
      set
      {
        this.imageFileCheckedFocused = value;
        // The checked and focused state uses the hover-pressed skin; an empty name disposes it.
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetHoverPressedSkin() != null)
          {
            this.GetHoverPressedSkin().Dispose();
            this.SetHoverPressedSkin (null);
            return;
          }
        }
        if ((this.imageFileCheckedFocused != null) && (! this.IsDesignMode))
        {
          string assemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
          string pathToBitmap = assemblyPath + "\\" + value;
          this.SetHoverPressedSkin (StyledImage.FromFile (pathToBitmap));
        }
      }
    }

    protected virtual bool ShouldSerializeImageFileCheckedFocused()
    {
      return ((this.imageFileCheckedFocused != null) && (! System.String.Empty.Equals(this.imageFileCheckedFocused)));
    }

    // .RESX FILE LOADER - NORMAL

    /// <summary>
    /// Gets or sets the name of the embedded resource of the unchecked CheckBox.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxUncheckedFromAssembly"/> method instead.
    /// </remarks>
    public string ImageResxUnchecked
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
            return;
          }
        }
        // Resources are not loaded in the designer; the designer images below are used there
        // instead.
        if (! this.IsDesignMode)
        {
          if (value != null)
          {
            try
            {
              // GetCallingAssembly is the assembly whose code assigned the property, so the
              // resource must live in that project; use the FromAssembly method otherwise.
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

    protected virtual bool ShouldSerializeImageResxUnchecked()
    {
      return ((this.imageResxNormal != null) && (! System.String.Empty.Equals(this.imageResxNormal)));
    }

    /// <summary>
    /// Local resource loader for the NORMAL state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxUncheckedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxUnchecked";
      TButtonBase.LoadSkin(this.GetNormalSkin(), anAssembly, aResourceName, propertyName);
    }

    // .RESX FILE LOADER - FOCUSED

    /// <summary>
    /// Gets or sets the name of the embedded resource of the unchecked CheckBox when the control has input focus.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxUncheckedFocusedFromAssembly"/> method instead.
    /// </remarks>
    public string ImageResxUncheckedFocused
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

    protected virtual bool ShouldSerializeImageResxUncheckedFocused()
    {
      return ((this.imageResxFocused != null) && (! System.String.Empty.Equals(this.imageResxFocused)));
    }

    /// <summary>
    /// Resource loader for the FOCUSED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxUncheckedFocusedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxUncheckedFocused";
      TButtonBase.LoadSkin(this.GetHoverSkin(), anAssembly, aResourceName, propertyName);
    }

    // .RESX FILE LOADER - PRESSED

    /// <summary>
    /// Gets or sets the name of the embedded resource of the checked CheckBox.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxCheckedFromAssembly"/> method instead.
    /// </remarks>
    public string ImageResxChecked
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

    protected virtual bool ShouldSerializeImageResxChecked()
    {
      return ((this.imageResxPressed != null) && (! System.String.Empty.Equals(this.imageResxPressed)));
    }

    /// <summary>
    /// Resource loader for the PRESSED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxCheckedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxChecked";
      TButtonBase.LoadSkin(this.GetPressedSkin(), anAssembly, aResourceName, propertyName);
    }

    // .RESX FILE LOADER - PRESSED FOCUSED

    /// <summary>
    /// Gets or sets the name of the embedded resource of the checked CheckBox when the control has input focus.
    /// </summary>
    /// <remarks>
    /// If the assembly is in a separate project, use <see cref="LoadImageResxCheckedFocusedFromAssembly"/> method instead.
    /// </remarks>
    public string ImageResxCheckedFocused
    {
      get
      {
        return this.backgroundResourceName;
      }
      set
      {
        this.backgroundResourceName = value;
        if ((value == null) || (value.Length == 0))
        {
          if (this.GetHoverPressedSkin() != null)
          {
            this.GetHoverPressedSkin().Dispose();
            this.SetHoverPressedSkin (null);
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

              this.SetHoverPressedSkin (StyledImage.FromResource (assembly, this.backgroundResourceName));
            }
            catch (Exception)
            {
              System.Windows.Forms.MessageBox.Show("Add the .resx file to the project before assigning this property.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
          }
        }
      }
    }

    protected virtual bool ShouldSerializeImageResxCheckedFocused()
    {
      return ((this.backgroundResourceName != null) && (! System.String.Empty.Equals(this.backgroundResourceName)));
    }

    /// <summary>
    /// Resource loader for the FOCUSED PRESSED state. Use when the call is made from another assembly (DLL).
    /// </summary>
    public void LoadImageResxCheckedFocusedFromAssembly(Assembly anAssembly, string aResourceName)
    {
      string propertyName = "ImageResxCheckedFocused";
      TButtonBase.LoadSkin(this.GetHoverPressedSkin(), anAssembly, aResourceName, propertyName);
    }

    /// <summary>
    /// Gets or sets the unchecked CheckBox image at Design Mode.
    /// </summary>
    public Bitmap ImageUnchecked
    {
      get
      {
        return this.normalImage;
      }
      set
      {
        // The image is stored at run time too, but a repaint is requested only in the designer.
        this.normalImage = value;

        if (! this.IsDesignMode)
          return; // ignore, designer not active

        this.Invalidate();
      }
    }
    protected virtual bool ShouldSerializeImageUnchecked()
    {
      return ! (this.normalImage == null);
    }

    /// <summary>
    /// Gets or sets the checked CheckBox image at Design Mode.
    /// </summary>
    public Bitmap ImageChecked
    {
      get
      {
        return this.pressedImage;
      }
      set
      {
        this.pressedImage = value;

        if (! this.IsDesignMode)
          return; // ignore, designer not active

        this.Invalidate();
      }
    }
    protected virtual bool ShouldSerializeImageChecked()
    {
      return ! (this.pressedImage == null);
    }


    /// <summary>
    /// A press toggles the state at once; the check does not wait for the release, so leaving the
    /// control before lifting does not undo it.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      this.isPressed = ! this.isPressed; // invert
      this.isHovered = this.isPressed;

      // The event fires before the repaint is requested, so handlers see the new Checked value.
      this.OnCheckStateChanged();

      this.InvalidateLayout();
      this.Invalidate();

      // Taking focus makes the focused skins apply after a tap.
      this.Focus();
      base.OnMouseDown (e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Moves without the left button are dropped and not passed to the base class.
      if (e.Button != MouseButtons.Left)
        return;

      base.OnMouseMove (e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      // Feedback happens on release only, not on the press that toggled the state.
      this.Vibrate ();

      if (this.soundStream != null)
      {
        this.PlaySound (this.soundStream);
        // The stream is rewound after playing so the next tap plays the sound from its start.
        this.soundStream.Position = 0L;
      }

      base.OnMouseUp (e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      // Focus changes swap between focused and unfocused skins, so layout and paint are redone.
      this.InvalidateLayout();
      this.Invalidate();

      base.OnGotFocus (e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      this.InvalidateLayout();
      this.Invalidate();

      base.OnLostFocus (e);
    }

  }
}
