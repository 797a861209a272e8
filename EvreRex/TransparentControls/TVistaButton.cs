/*
 * Rounded gradient button built on TButtonBase. Property setters store colours, gradients, icon,
 * opacity and margins, and drop any cached drawing that depends on them so the next paint rebuilds
 * it. Painting picks one visual state (disabled, pressed while still over the button, focused or
 * normal) from Enabled, isPressed, isHovered and focus, then draws background, rounded border,
 * icon and caption in that order. On Windows CE each state keeps its own border bitmap in an
 * imageBorder field, and InvalidateLayout disposes all of them. The mouse handlers drive isPressed
 * and isHovered under capture: Pressed fires on touch-down, while vibration and sound happen only
 * on a release inside the button.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using RoundedButtonPainter = RectangleRenderer;

namespace EvreRex.TransparentControls
{
	/// <summary>
	/// Rounded gradient button; each visual state caches a pre-rendered border bitmap that is
	/// rebuilt after any layout or colour change.
	/// </summary>
	public class TVistaButton : TButtonBase
	{

		#region public methods

		public TVistaButton()
		{
			this.Size = new System.Drawing.Size(120,30);
			this.TextAlignHorizontal = StringAlignment.Center;
			this.Text = "VistaButton";

			painter = new RoundedButtonPainter();

			// InitColor runs last and overwrites the four border colour field initializers with
			// the borderColor* defaults, so those defaults are what the ShouldSerialize methods
			// compare against.
			InitColor();
		}

		/// <summary>
		/// Backing delegate for the Pressed event, kept private so only CallPressed raises it.
		/// </summary>
		private EventHandler invPressed;
		public event EventHandler Pressed
		{
			add{invPressed+=value;}
			remove{invPressed-=value;}
		}

		/// <summary>
		/// Raises Pressed with empty arguments when anyone is subscribed; OnMouseDown is its only
		/// caller here.
		/// </summary>
		private void CallPressed()
		{
			if (invPressed != null) 
				invPressed(this, EventArgs.Empty);
		}

		/// <summary>
		/// When false, DrawStateImage never picks the focused gradient or border. The setter does
		/// not repaint, so a change shows on the next paint.
		/// </summary>
		public bool FocusIndicationEnabled
		{
			get{return focusIndicationEnabled;}
			set{focusIndicationEnabled = value;}
		}
		protected virtual bool ShouldSerializeFocusIndicationEnabled()
		{
			// Serialized only when turned off, since true is the default.
			if (focusIndicationEnabled == false) return true;
			return false;
		}

		/// <summary>
		/// Stored in vibrationMs for Vibrate, which OnMouseUp calls on a release inside the button;
		/// 0 is treated as the unset value.
		/// </summary>
		public int VibratePeriod
		{
			get{return vibrationMs;}
			set
			{
				vibrationMs = value;
			}
		}
		protected virtual bool ShouldSerializeVibratePeriod()
		{
			if (vibrationMs == 0) return false;
			else return true;
		}

		/// <summary>
		/// The stream comes from the calling assembly, and OnMouseUp reuses it for every tap. On
		/// other platforms the setter only records the name and leaves any earlier stream in place.
		/// </summary>
		public string SoundResx
		{
			get{return soundResourceName;}
			set
			{
				soundResourceName = value;
				if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
					soundStream = Assembly.GetCallingAssembly().GetManifestResourceStream(soundResourceName);
			}
		}
		protected virtual bool ShouldSerializeSoundResx()
		{
			if(soundResourceName != null && soundResourceName.Length > 0) return true;
			else return false;
		}

		/// <summary>
		/// Hides the base Size, so only callers that go through a TVistaButton reference also
		/// repaint the parent. Other resizes still reach OnResize, which drops the caches.
		/// </summary>
		public new Size Size
		{
			get{return base.Size;}
			set
			{
				base.Size = value;
				InvalidateLayout();
				// The parent is repainted too, because the button is see-through and the uncovered
				// area must be redrawn.
				if (this.Visible == true && this.Parent != null) this.Parent.Invalidate();
			}
		}

		/// <summary>
		/// Byte range 0 to 255; DrawBorder draws 250 to 255 directly and lower values blended.
		/// Setting the same value again does nothing.
		/// </summary>
		public byte Opacity
		{
			get{return opacity;}
			set
			{
				if (opacity != value)
				{
					opacity = value;
					InvalidateLayout();
					this.Invalidate();
				}

			}
		}
		protected virtual bool ShouldSerializeOpacity()
		{
			// 100 is the default; the draw path treats 250 and above as fully opaque, so 100 still
			// blends.
			if (opacity == 100) return false;
			else return true;
		}

		/// <summary>
		/// Unlike Opacity, this always drops the caches and repaints, even when the value is
		/// unchanged.
		/// </summary>
		public float Radius
		{
			get{return radius;}
			set
			{
				radius = value;
				InvalidateLayout();
				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeRadius()
		{
			if (radius == 8.0f) return false;
			else return true;
		}

		public Color BorderColor
		{
			get{return borderColor;}
			set
			{

				borderColor = value;
				// Only the matching cached bitmap is dropped; the next paint rebuilds it with the
				// new colour.
				if (imageBorderNormal != null)
				{
					imageBorderNormal.Dispose();
					imageBorderNormal = null;
				}
				this.Invalidate();
			}
		}
		/// <summary>
		/// Compares against borderColornormal, the value InitColor assigns, not the DarkSlateGray
		/// field initializer.
		/// </summary>
		protected virtual bool ShouldSerializeBorderColor()
		{
			if (borderColornormal.Equals(borderColor))
				return false;

			return true;
		}

		/// <summary>
		/// Drops only the focused border cache, since only that bitmap carries this colour.
		/// </summary>
		public Color BorderColorFocused
		{
			get{return borderColorFocused;}
			set
			{
				borderColorFocused = value;
				if (imageBorderFocused != null)
				{
					imageBorderFocused.Dispose();
					imageBorderFocused = null;
				}
				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeBorderColorFocused()
		{
			if (borderColorFocus.Equals(borderColorFocused))
				return false;

			return true;
		}

		public Color BorderColorPressed
		{
			get{return borderColorPressed;}
			set
			{
				borderColorPressed = value;
				// Pressed and disabled setters do not call Invalidate, so the change shows on the
				// next repaint.
				if (imageBorderPressed != null)
				{
					imageBorderPressed.Dispose();
					imageBorderPressed = null;
				}
			}
		}
		protected virtual bool ShouldSerializeBorderColorPressed()
		{
			if (borderColorPress.Equals(borderColorPressed))
				return false;

			return true;
		}
		public void ResetBorderColorPressed()
		{
			// Resets to the same colour the borderColorPress default holds.
			borderColorPressed = Color.FromArgb(28, 81, 157);
		}

		public Color BorderColorDisabled
		{
			get{return borderColorDisabled;}
			set
			{
				borderColorDisabled = value;
				if (imageBorderDisabled != null)
				{
					imageBorderDisabled.Dispose();
					imageBorderDisabled = null;
				}
			}
		}
		protected virtual bool ShouldSerializeBorderColorDisabled()
		{
			if (borderColorDis.Equals(borderColorDisabled))
				return false;

			return true;
		}

		/// <summary>
		/// Replaces the whole gradient object and drops only the normal border cache; edits to the
		/// colours of the old object go through GradientBackground_PropertyChanged instead.
		/// </summary>
		public InkColor GradientBackground
		{
			get{return gradientBackground;}
			set
			{
				gradientBackground = value;
				if (imageBorderNormal != null)
				{
					imageBorderNormal.Dispose();
					imageBorderNormal = null;
				}
				this.Invalidate();
			}
		}
		/// <summary>
		/// Serialized whenever the object exists; the disabled and focused versions also treat an
		/// all-empty InkColor as unset.
		/// </summary>
		protected virtual bool ShouldSerializeGradientBackground()
		{
			if (gradientBackground == null)
				return false;

			return true;
		}

		public InkColor GradientBackgroundPressed
		{
			get{return gradientBackgroundPressed;}
			set
			{
				gradientBackgroundPressed = value;
				if (imageBorderPressed != null)
				{
					imageBorderPressed.Dispose();
					imageBorderPressed = null;
				}
			}
		}
		protected virtual bool ShouldSerializeGradientBackgroundPressed()
		{
			if (gradientBackgroundPressed == null)
				return false;

			return true;
		}

		/// <summary>
		/// Like BorderColorDisabled, this setter does not repaint.
		/// </summary>
		public InkColor GradientBackgroundDisabled
		{
			get{return gradientBackgroundDisabled;}
			set
			{
				gradientBackgroundDisabled = value;
				if (imageBorderDisabled != null)
				{
					imageBorderDisabled.Dispose();
					imageBorderDisabled = null;
				}
			}
		}
		protected virtual bool ShouldSerializeGradientBackgroundDisabled()
		{
			if (gradientBackgroundDisabled == null)
				return false;

			Color c1 = gradientBackgroundDisabled.Color1;
			Color c2 = gradientBackgroundDisabled.Color2;
			Color c3 = gradientBackgroundDisabled.Color3;
			Color c4 = gradientBackgroundDisabled.Color4;
			// An InkColor with all four colours empty counts as unset and is not serialized.
			if (c1 == Color.Empty && 
				c2 == Color.Empty &&
				c3 == Color.Empty &&
				c4 == Color.Empty)
				return false;

			return true;
		}

		public InkColor GradientBackgroundFocused
		{
			get{return gradientBackgroundFocused;}
			set
			{
				gradientBackgroundFocused = value;
				if (imageBorderFocused != null)
				{
					imageBorderFocused.Dispose();
					imageBorderFocused = null;
				}
			}
		}
		/// <summary>
		/// An all-empty focused gradient is never serialized; at paint time, empty first and last
		/// colours already fall back to the normal gradient.
		/// </summary>
		protected virtual bool ShouldSerializeGradientBackgroundFocused()
		{
			if (gradientBackgroundFocused == null)
				return false;

			Color c1 = gradientBackgroundFocused.Color1;
			Color c2 = gradientBackgroundFocused.Color2;
			Color c3 = gradientBackgroundFocused.Color3;
			Color c4 = gradientBackgroundFocused.Color4;
			if (c1 == Color.Empty && 
				c2 == Color.Empty &&
				c3 == Color.Empty &&
				c4 == Color.Empty)
				return false;

			return true;
		}

		/// <summary>
		/// Shares the icon skin with ImageResxIcon, so whichever of the two was set last decides
		/// the icon. A null or empty name disposes an existing skin and stops. Otherwise the file
		/// is loaded from the directory of the executing assembly's CodeBase, except in design
		/// mode.
		/// </summary>
		public virtual string ImageFileIcon
		{
			get{return imageFileIcon;}
			set
			{
				imageFileIcon = value;
				if (value == null || value.Length == 0)
				{
					if (GetIconSkin() != null)
					{
						GetIconSkin().Dispose();
						SetIconSkin(null);
						return;
					}
				}

				if (imageFileIcon != null && !this.IsDesignMode)
				{
					string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
					string path = dir + @"\" + value;
					SetIconSkin(StyledImage.FromFile(path));
				}
			}
		}
		protected virtual bool ShouldSerializeImageFileIcon()
		{
			if (imageFileIcon != null && !imageFileIcon.Equals(string.Empty)) return true;
			else return false;
		}

		/// <summary>
		/// Loads from the calling assembly's embedded resources. If loading fails, a message box is
		/// shown and the previous icon skin stays.
		/// </summary>
		public virtual string ImageResxIcon
		{
			get{return imageResxIcon;}
			set
			{
				imageResxIcon = value;
				if (value == null || value.Length == 0)
				{
					if (GetIconSkin() != null)
					{
						GetIconSkin().Dispose();
						SetIconSkin(null);
						return;
					}
				}

				if (!this.IsDesignMode && value != null)
				{
					try
					{
						Assembly assem = System.Reflection.Assembly.GetCallingAssembly();
						SetIconSkin(StyledImage.FromResource(assem, imageResxIcon));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show("Die Image kann nicht geladen werden.\nBitte stellen Sie sicher, dass die Image\nals eingebettete Ressource die *.resx Datei mit\nder Buildaktion \"Eingebettete Ressource\" aufgenommen wurde.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
					}
				}
			}
		}
		protected virtual bool ShouldSerializeImageResxIcon()
		{
			if(imageResxIcon != null && !imageResxIcon.Equals(string.Empty)) return true;
			else return false;
		}
		/// <summary>
		/// Fills the current icon skin object, which is null when no icon has been loaded yet.
		/// </summary>
		public void LoadImageResxIconFromAssembly(Assembly anAssembly, string aResourceName)
		{
			// Passes "TBitmapButton" as the class name to LoadSkin, unlike the radio button.
			string className = "TBitmapButton";
			TButtonBase.LoadSkin(GetIconSkin(), anAssembly, aResourceName, className);
		}

		public Size IconSize
		{
			get
			{
				// Reports 0 x 0 when no icon skin is loaded.
				if (GetIconSkin() == null) return new Size(0, 0);
				else return GetIconSkin().GetSize();
			}
		}
		/// <summary>
		/// Stored only; at run time nothing repaints, and in design mode it triggers a repaint.
		/// </summary>
		public virtual Bitmap ImageDesignerIcon
		{
			get{return desktopIcon;}
			set
			{
				desktopIcon = value;
				if (!this.IsDesignMode) return;

				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeImageDesignerIcon()
		{
			if (desktopIcon == null) return false;
			else return true;
		}


		/// <summary>
		/// Moving the icon changes the layout, so the caches are dropped before the repaint.
		/// </summary>
		public Point IconPosition
		{
			get{return iconOffset;}
			set
			{
				iconOffset = value;
				InvalidateLayout();
				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeIconPosition()
		{
			// (2, 2) is the default icon offset and is not serialized.
			if (iconOffset == new Point(2, 2)) return false;
			else return true;
		}

		/// <summary>
		/// Stored in textPadding; a repeated value skips the rebuild.
		/// </summary>
		public int TextMarginTopBottom
		{
			get{return textPadding;}
			set
			{
				if (textPadding != value)
				{
					textPadding = value;
					InvalidateLayout();
					this.Invalidate();
				}
			}
		}
		protected virtual bool ShouldSerializeTextMarginTopBottom()
		{
			if (textPadding == 0) return false;
			else return true;
		}

		/// <summary>
		/// Stored in iconPadding despite the property name.
		/// </summary>
		public int TextMarginLeftRight
		{
			get{return iconPadding;}
			set
			{
				if (iconPadding != value)
				{
					iconPadding = value;
					InvalidateLayout();
					this.Invalidate();
				}
			}
		}
		protected virtual bool ShouldSerializeTextMarginLeftRight()
		{
			if (iconPadding == 0) return false;
			else return true;
		}
		#endregion

		#region miscellaneous

		/// <summary>
		/// Builds four independent InkColor objects so each state can be edited separately. The
		/// normal and focused gradients start with identical colours, so focus shows only through
		/// the border colour until one of them is changed.
		/// </summary>
		private void InitColor()
		{
			borderColor = borderColornormal;
			borderColorFocused = borderColorFocus;
			borderColorPressed = borderColorPress;
			borderColorDisabled = borderColorDis;

			gradientBackground = new InkColor();
			gradientBackground.Color1 = Color.FromArgb(177, 216, 233);
			gradientBackground.Color2 = Color.FromArgb(57, 99, 175);
			gradientBackground.Color3 = Color.FromArgb(0, 64, 128);
			gradientBackground.Color4 = Color.FromArgb(57, 99, 175);
			// All four gradients share one handler so any colour edit drops the cached borders and
			// repaints.
			gradientBackground.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_PropertyChanged);

			gradientBackgroundPressed = new InkColor();
			gradientBackgroundPressed.Color1 = Color.FromArgb(57, 99, 175);
			gradientBackgroundPressed.Color2 = Color.FromArgb(0, 64, 128);
			gradientBackgroundPressed.Color3 = Color.FromArgb(57, 99, 175);
			gradientBackgroundPressed.Color4 = Color.FromArgb(177, 216, 233);
			gradientBackgroundPressed.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_PropertyChanged);

			gradientBackgroundDisabled = new InkColor();
			gradientBackgroundDisabled.Color1 = Color.FromArgb(200, 200, 200);
			gradientBackgroundDisabled.Color2 = Color.FromArgb(150, 150, 150);
			gradientBackgroundDisabled.Color3 = Color.FromArgb(100, 100, 100);
			gradientBackgroundDisabled.Color4 = Color.FromArgb(150, 150, 150);
			gradientBackgroundDisabled.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_PropertyChanged);

			gradientBackgroundFocused = new InkColor();
			gradientBackgroundFocused.Color1 = Color.FromArgb(177, 216, 233);
			gradientBackgroundFocused.Color2 = Color.FromArgb(57, 99, 175);
			gradientBackgroundFocused.Color3 = Color.FromArgb(0, 64, 128);
			gradientBackgroundFocused.Color4 = Color.FromArgb(57, 99, 175);
			gradientBackgroundFocused.PropertyChanged += new PropertyChangedEventHandler(GradientBackground_PropertyChanged);
		}
		

		/// <summary>
		/// Shared handler for all four gradients. It drops every cache rather than only the
		/// matching one, because the sender is not inspected.
		/// </summary>
		private void GradientBackground_PropertyChanged(Object sender, EventArgs e)
		{
			// Hidden buttons skip the rebuild; the caches stay until the next InvalidateLayout.
			if (this.Visible == false) return;
			else
			{
				InvalidateLayout();
				this.Invalidate();
			}
		}


		/// <summary>
		/// Each gradient object gets the change handler in InitColor, and Dispose(true) removes it.
		/// </summary>
		private InkColor gradientBackground;

		private InkColor gradientBackgroundPressed;

		private InkColor gradientBackgroundDisabled;

		private InkColor gradientBackgroundFocused;

		private float radius = 8f;

		private Color borderColor = Color.DarkSlateGray;

		private Color borderColorFocused = Color.White;

		private Color borderColorPressed = Color.DarkSlateGray;

		private Color borderColorDisabled = Color.DimGray;

		private Color borderColornormal = Color.FromArgb(28, 81, 157);

		private Color borderColorFocus = Color.FromArgb(28, 81, 157);

		private Color borderColorPress = Color.FromArgb(28, 81, 157);

		private Color borderColorDis = Color.FromArgb(28, 81, 157);

		/// <summary>
		/// Per-state border bitmaps owned by this control. Null means DrawBorder renders a new one
		/// on the next Windows CE paint; anything stored here is disposed by InvalidateLayout or by
		/// the matching colour setter.
		/// </summary>
		private Bitmap imageBorderNormal;

		private Bitmap imageBorderPressed;

		private Bitmap imageBorderDisabled;

		private Bitmap imageBorderFocused;

		/// <summary>
		/// Set by the focus handlers; DrawStateImage also checks Focused, so either one selects the
		/// focused look.
		/// </summary>
		private bool focused = false;

		private bool focusIndicationEnabled = true;

		/// <summary>
		/// The default 100 is below 250, so a new button is drawn alpha-blended.
		/// </summary>
		private byte opacity = 100;

		/// <summary>
		/// Guards Dispose(bool) so the explicit path runs once, even if both Dispose and the
		/// finalizer reach it.
		/// </summary>
		private bool disposed = false;

		#endregion

		#region focus

		/// <summary>
		/// Focus changes the chosen border and gradient, so the caches are dropped before the
		/// repaint.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			focused = true;
			InvalidateLayout();
			this.Invalidate();

			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			focused = false;
			InvalidateLayout();
			this.Invalidate();

			base.OnLostFocus(e);
		}
		#endregion

		#region mouse

		/// <summary>
		/// Pressed handlers run while isPressed is already true but before isHovered and focus are
		/// updated.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

			// Capture keeps move and up events coming when the stylus leaves the bounds.
			this.Capture = true;
			isPressed = true;

			// Pressed fires on touch-down, before release and even if the tap is later dragged
			// off.
			CallPressed();
			
			isHovered = true;

			this.Focus();
			InvalidateLayout();
			this.Invalidate();

			base.OnMouseDown (e);
		}

		/// <summary>
		/// The base MouseMove runs only when ContainsClientPoint disagrees with isHovered, so
		/// MouseMove subscribers see edge crossings, not every move.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			if (isPressed == false) return;

			bool newIsPress = ContainsClientPoint(e.X, e.Y);
			// Repaints only when the stylus crosses the edge, toggling between pressed and normal
			// look.
			if (newIsPress == isHovered) return;

			isHovered = newIsPress;
			
			base.InvalidateLayout();
			this.Invalidate();

			base.OnMouseMove (e);
		}

		/// <summary>
		/// Pressed and hover state are cleared and the repaint queued before the hit test, so the
		/// button returns to its normal look even when the release is cancelled.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

			this.Capture = false;

			isPressed = false;
			isHovered = false;

			base.InvalidateLayout();
			this.Invalidate();

			// Release outside the bounds cancels: no vibration, sound or base MouseUp.
			if (!ContainsClientPoint(e.X, e.Y)) return;

			Vibrate();

			if (soundStream != null)
			{
				PlaySound(soundStream);
				soundStream.Position = 0;
			}

			base.OnMouseUp (e);
		}

		#endregion

		#region dispose

		/// <summary>
		/// The finalizer passes false, so only the disposed flag is set; managed objects are not
		/// touched from the finalizer thread.
		/// </summary>
		~TVistaButton()
		{
			Dispose(false);
		}
		/// <summary>
		/// Hides the base Dispose; a call through a base or IDisposable reference still reaches the
		/// Dispose(bool) override below.
		/// </summary>
		public new void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer path only marks disposed; painter and event handlers are released only on
		/// explicit Dispose.
		/// </summary>
		protected override void Dispose(bool explicitDispose)
		{
			if (!this.disposed)
			{
				if (explicitDispose)
				{

					if (this.painter != null) 
						this.painter.Release();

					//unsubscribe event handler
					this.gradientBackground.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_PropertyChanged);
					this.gradientBackgroundPressed.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_PropertyChanged);
					this.gradientBackgroundDisabled.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_PropertyChanged);
					this.gradientBackgroundFocused.PropertyChanged -= new PropertyChangedEventHandler(GradientBackground_PropertyChanged);

					this.InvalidateLayout();
					base.Dispose(true);
				}
				disposed = true;
			}
		}
		#endregion

		#region graphic

		/// <summary>
		/// Disposes all four cached border bitmaps and clears them, so the next Windows CE paint
		/// rebuilds whichever state it needs. It is called from setters, focus and mouse handlers,
		/// resize and Dispose before the base layout reset.
		/// </summary>
		internal override void InvalidateLayout()
		{
			if (imageBorderNormal != null)
			{
				imageBorderNormal.Dispose();
				imageBorderNormal = null;
			}
			if (imageBorderPressed != null)
			{
				imageBorderPressed.Dispose();
				imageBorderPressed = null;
			}
			if (imageBorderDisabled != null)
			{
				imageBorderDisabled.Dispose();
				imageBorderDisabled = null;
			}
			if (imageBorderFocused != null)
			{
				imageBorderFocused.Dispose();
				imageBorderFocused = null;
			}
			base.InvalidateLayout();
		}

		/// <summary>
		/// Cached bitmaps keep the old bounds' size, so a resize must drop them or the border would
		/// be drawn at the stale size.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			InvalidateLayout();
		}

		/// <summary>
		/// Example: a pressed tap dragged off leaves isPressed true but isHovered false. That
		/// misses the pressed branch, and since OnMouseDown focused the control, it draws the
		/// focused look while the stylus is off the button.
		/// </summary>
		internal override void DrawStateImage(Graphics canvas, Point location)
		{
			isInitialPaint = false;

			// Without auto-scaling the scale factor is forced to 1:1 for this paint.
			if (!autoScaleEnabled)
				scaleFactor = new SizeF(1,1);

			this.DrawBackground(canvas, location);


			// border starts as the cache of the chosen state; DrawBorder renders it when that
			// cache is null and reuses it otherwise.
			Bitmap border = null;
			InkColor gr;
			Color c;
			Rectangle r;
            

			if (!this.Enabled)
			{
				gr = gradientBackgroundDisabled;
				c = borderColorDisabled;
				border = imageBorderDisabled;
			}
			else if (isPressed && isHovered)
			{
				gr = gradientBackgroundPressed;
				c = borderColorPressed;
				border = imageBorderPressed;
			}
			else
			{
				if (focusIndicationEnabled)
				{
					if (focused || this.Focused)
					{
						// A focused gradient with empty first and last colours falls back to the
						// normal gradient.
						if ((gradientBackgroundFocused != null) &&
							Color.Empty.Equals(gradientBackgroundFocused.Color1) &&
							Color.Empty.Equals(gradientBackgroundFocused.Color4))
						{
							gr = gradientBackground;
						}
						else
						{
							gr = gradientBackgroundFocused;
						}
						c = borderColorFocused;
						border = imageBorderFocused;
					}
					else
					{
						gr = gradientBackground;
						c = borderColor;
						border = imageBorderNormal;
					}
				}
				else
				{
					gr = gradientBackground;
					c = borderColor;
					border = imageBorderNormal;
				}
			}
			
            // Size comes from Bounds while position comes from the caller's location, so the
            // border can be drawn into an offscreen canvas.
            r = new Rectangle(location.X, location.Y, this.Bounds.Width, this.Bounds.Height);

			// On Windows CE the border is cached as a bitmap per state; elsewhere it is drawn
			// straight each time.
			if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
			{
				DrawBorder(canvas, ref border, r, gr, c);
			}
			else DrawRoundedRect(canvas, r, gr, c);


			// Stores the bitmap back into the same state slot it was read from, so the state
			// branches above and here must stay in step.
			if (!this.Enabled)
			{
				imageBorderDisabled = border;
			}
			else if (isPressed && isHovered)
			{
				imageBorderPressed = border;
			}
			else
			{
				if (focusIndicationEnabled)
				{
					if (focused || this.Focused)
					{
						imageBorderFocused = border;
					}
					else
					{
						imageBorderNormal = border;
					}
				}
				else
				{
					imageBorderNormal = border;
				}
			}

			//icon
			DrawIconCF(canvas, location);
            
			//textoutput
			DrawCaption(canvas, location);
			OnPainted(canvas, location);
		}


		/// <summary>
		/// Picks only disabled, pressed or normal and never uses focus or the caches. It draws no
		/// separate background because the temporary border bitmap already contains one, and it
		/// does not raise OnPainted.
		/// </summary>
		internal override void DrawCurrentImage(Graphics canvas, Point location)
		{
			isInitialPaint = false;
			Rectangle r= new Rectangle(location.X, location.Y, this.Bounds.Width, this.Bounds.Height);

			InkColor gr = gradientBackground;
			Color c = borderColor;

			
			if (!this.Enabled)
			{
				gr = gradientBackgroundDisabled;
				c = borderColorDisabled;
			}
			else if (isPressed && isHovered)
			{
				gr = gradientBackgroundPressed;
				c = borderColorPressed;
			}

			
			// Desktop drawing builds a temporary bitmap and disposes it after use.
			DrawBorder(canvas, r, gr, c);


			DrawIconDesktop(canvas, location);
			DrawCaption(canvas, location);
		}

		/// <summary>
		/// Passing a null target makes DrawBorder render a new bitmap, which is disposed right
		/// after drawing.
		/// </summary>
		private void DrawBorder(Graphics canvas, Rectangle r, InkColor gr, Color color)
		{
			Bitmap target = null;
			DrawBorder(canvas, ref target, r, gr, color);
			if (target != null) 
			{
				target.Dispose();
				target = null;
			}
		}

		/// <summary>
		/// A bitmap passed in is drawn as is, so a cache rendered with old colours shows until a
		/// setter or InvalidateLayout disposes it. Example: a 120 x 30 button gets a 120 x 30
		/// bitmap with the rounded rectangle in 0, 0, 119, 29.
		/// </summary>
		private void DrawBorder(Graphics canvas, ref Bitmap target, Rectangle r, InkColor gr, Color color)
		{
			if (target == null)
			{
				// The bitmap is created with the background painted into it first, so the
				// see-through look survives alpha blending.
				target = new Bitmap(r.Width, r.Height);
          
				using (Graphics graphics = Graphics.FromImage(target))
				{
					// One pixel is taken off width and height so the right and bottom border edges
					// stay inside the bitmap.
					Rectangle rb = new Rectangle(0, 0, r.Width-1, r.Height-1);
					DrawBackground(graphics, new Point(0, 0));

					DrawRoundedRect(graphics, rb, gr, color);
				}
			}

			// Opacity 250 or more draws directly; lower values go through alpha blending.
			if (opacity >= 250) canvas.DrawImage(target, r.X, r.Y);
			else GdiHelper.DrawAlphaBitmapPlatform(canvas, target, opacity, r.X, r.Y);
		}

		RoundedButtonPainter painter;

		/// <summary>
		/// Virtual, so a subclass can change the shape while keeping the caching and opacity
		/// handling in DrawBorder.
		/// </summary>
		internal virtual void DrawRoundedRect(Graphics canvas, Rectangle r, InkColor gr, Color color)
		{
			// Anti-aliasing is switched on only on Windows CE.
			if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
				painter.SetRenderMode(SmoothingMode.AntiAlias);

			painter.DrawInkStroke(canvas, r, radius, gr, color);
		}
		#endregion
	}
}
