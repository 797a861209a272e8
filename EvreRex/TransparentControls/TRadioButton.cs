/*
 * A skinnable radio button built on TButtonBase that keeps its checked state in the inherited
 * isPressed flag. Four skin slots (normal, hover, pressed and hover-pressed) are filled from files
 * beside the executing assembly or from manifest resources of the calling assembly. Pressing the
 * left mouse button checks this button and unchecks every TRadioButton sibling under the same
 * parent. Releasing the button vibrates and, on Windows CE, plays a sound. ShouldSerialize methods
 * keep empty or default values out of designer-generated code.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace EvreRex.TransparentControls
{
	public class TRadioButton : TButtonBase
	{

		/// <summary>
		/// The text is aligned to the far side and the image to middle-left, so the image sits
		/// before the label in left-to-right layout.
		/// </summary>
		public TRadioButton()
		{
			this.Text = "RadioButton";
			this.Size = new System.Drawing.Size(100,20);
			this.TextAlignHorizontal = StringAlignment.Far;
			this.ImageAlignment = Alignment.MiddleLeft;
		}


		/// <summary>
		/// This private field backs CheckStateChanged through explicit add and remove accessors, so
		/// only CallCheckStateChanged can raise the event.
		/// </summary>
		private EventHandler invCheckStateChanged;
		public event EventHandler CheckStateChanged
		{
			add{invCheckStateChanged+=value;}
			remove{invCheckStateChanged-=value;}
		}

		/// <summary>
		/// Raises the event with this control as sender and empty arguments, and does nothing when
		/// there are no subscribers.
		/// </summary>
		private void CallCheckStateChanged()
		{
			if (invCheckStateChanged != null) 
				invCheckStateChanged(this, EventArgs.Empty);
		}


		public string SoundResx
		{
			get{return soundResourceName;}
			set
			{
				soundResourceName = value;
				// The name is always stored, but only Windows CE opens the stream, from the
				// assembly that called this setter. On other platforms soundStream is left as it
				// was.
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
		/// Assigning the current value does nothing: there is no repaint and no event. A real
		/// change also copies the value into isHovered, then relays out and repaints before raising
		/// CheckStateChanged, so handlers already see the new state.
		/// </summary>
		public bool Checked
		{
			get{return isPressed;}
			set
			{
				if (isPressed != value)
				{
					isPressed = value;
					isHovered = isPressed;

					this.InvalidateLayout();
					this.Invalidate();
					CallCheckStateChanged();
				}
			}
		}
		/// <summary>
		/// Only a checked state is persisted by the designer.
		/// </summary>
		protected virtual bool ShouldSerializeChecked()
		{
			return isPressed;
		}

		/// <summary>
		/// The value is stored as given with no range check, and a value of 0 is not persisted.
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
		/// Fills the normal skin slot from a file whose name is taken relative to the folder of the
		/// assembly containing this control. This slot is shared with ImageResxUnchecked, so
		/// whichever of the two is set last decides the image. A null or empty name disposes an
		/// existing normal skin, clears it and returns.
		/// </summary>
		public string ImageFileUnchecked
		{
			get{return imageFileNormal;}
			set
			{
				imageFileNormal = value;
				if (value == null || value.Length == 0)
				{
					if (GetNormalSkin() != null)
					{
						GetNormalSkin().Dispose();
						SetNormalSkin(null);
						return;
					}
				}


				// Loading is skipped in design mode, so the designer records only the name and
				// needs no file on disk.
				if (imageFileNormal != null && !this.IsDesignMode)
				{
					// The directory comes from the CodeBase of the executing assembly, and the
					// name is joined to it with a backslash. For example, "radio.bmp" with a code
					// base of \Program Files\App\Lib.dll gives \Program Files\App\radio.bmp.
					string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
					string path = dir + @"\" + value;
					SetNormalSkin(StyledImage.FromFile(path));
				}
			}
		}
		protected virtual bool ShouldSerializeImageFileUnchecked()
		{
			if (imageFileNormal != null && !imageFileNormal.Equals(string.Empty)) return true;
			else return false;
		}


		/// <summary>
		/// Follows the same steps as ImageFileUnchecked but targets the hover skin slot, which it
		/// shares with ImageResxUncheckedFocused.
		/// </summary>
		public string ImageFileUncheckedFocused
		{
			get{return imageFileFocused;}
			set
			{
				imageFileFocused = value;
				if (value == null || value.Length == 0)
				{
					if (GetHoverSkin() != null)
					{
						GetHoverSkin().Dispose();
						SetHoverSkin(null);
						return;
					}
				}


				if (imageFileFocused != null && !this.IsDesignMode)
				{
					string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
					string path = dir + @"\" + value;
					SetHoverSkin(StyledImage.FromFile(path));
				}
			}
		}
		protected virtual bool ShouldSerializeImageFileUncheckedFocused()
		{
			if (imageFileFocused != null && !imageFileFocused.Equals(string.Empty)) return true;
			else return false;
		}


		/// <summary>
		/// Follows the same steps as ImageFileUnchecked but targets the pressed skin slot, which it
		/// shares with ImageResxChecked.
		/// </summary>
		public string ImageFileChecked
		{
			get{return imageFilePressed;}
			set
			{
				imageFilePressed = value;
				if (value == null || value.Length == 0)
				{
					if (GetPressedSkin() != null)
					{
						GetPressedSkin().Dispose();
						SetPressedSkin(null);
						return;
					}
				}


				if (imageFilePressed != null && !this.IsDesignMode)
				{
					string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
					string path = dir + @"\" + value;
					SetPressedSkin(StyledImage.FromFile(path));
				}
			}
		}
		protected virtual bool ShouldSerializeImageFileChecked()
		{
			if (imageFilePressed != null && !imageFilePressed.Equals(string.Empty)) return true;
			else return false;
		}


		/// <summary>
		/// Follows the same steps as ImageFileUnchecked but targets the hover-pressed skin slot,
		/// which it shares with ImageResxCheckedFocused.
		/// </summary>
		public string ImageFileCheckedFocused
		{
			get{return imageFileCheckedFocused;}
			set
			{
				imageFileCheckedFocused = value;
				if (value == null || value.Length == 0)
				{
					if (GetHoverPressedSkin() != null)
					{
						GetHoverPressedSkin().Dispose();
						SetHoverPressedSkin(null);
						return;
					}
				}


				if (imageFileCheckedFocused != null && !this.IsDesignMode)
				{
					string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
					string path = dir + @"\" + value;
					SetHoverPressedSkin(StyledImage.FromFile(path));
				}
			}
		}
		protected virtual bool ShouldSerializeImageFileCheckedFocused()
		{
			if (imageFileCheckedFocused != null && !imageFileCheckedFocused.Equals(string.Empty)) return true;
			else return false;
		}


		/// <summary>
		/// Fills the normal skin slot from an embedded resource, so the value must be the full
		/// manifest resource name. The name is looked up in the assembly that called this setter,
		/// not in the assembly that holds this control. Any load failure is caught and reported in
		/// a modal message box, and the previous skin stays in place because SetNormalSkin is never
		/// reached.
		/// </summary>
		public string ImageResxUnchecked
		{
			get{return imageResxNormal;}
			set
			{
				imageResxNormal = value;
				if (value == null || value.Length == 0)
				{
					if (GetNormalSkin() != null)
					{
						GetNormalSkin().Dispose();
						SetNormalSkin(null);
						return;
					}
				}

				if (!this.IsDesignMode && value != null)
				{
					try
					{
						Assembly assem = System.Reflection.Assembly.GetCallingAssembly();
						SetNormalSkin(StyledImage.FromResource(assem, imageResxNormal));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show("Die Image kann nicht geladen werden.\nBitte stellen Sie sicher, dass die Image\nals eingebettete Ressource die *.resx Datei mit\nder Buildaktion \"Eingebettete Ressource\" aufgenommen wurde.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
					}
				}
			}
		}
		protected virtual bool ShouldSerializeImageResxUnchecked()
		{
			if (imageResxNormal != null && !imageResxNormal.Equals(string.Empty)) return true;
			else return false;
		}
		/// <summary>
		/// Lets a caller name the assembly explicitly instead of relying on the calling assembly.
		/// The current normal skin object, the name and the fixed class name "TRadioButton" are
		/// passed to TButtonBase.LoadSkin, and this method creates no skin of its own.
		/// </summary>
		public void LoadImageResxUncheckedFromAssembly(Assembly anAssembly, string aResourceName)
		{
			string className = "TRadioButton";
			TButtonBase.LoadSkin(GetNormalSkin(), anAssembly, aResourceName, className);
		}

		/// <summary>
		/// Follows the same steps as ImageResxUnchecked but targets the hover skin slot.
		/// </summary>
		public string ImageResxUncheckedFocused
		{
			get{return imageResxFocused;}
			set
			{
				imageResxFocused = value;
				if (value == null || value.Length == 0)
				{
					if (GetHoverSkin() != null)
					{
						GetHoverSkin().Dispose();
						SetHoverSkin(null);
						return;
					}
				}

				if (!this.IsDesignMode && value != null)
				{
					try
					{
						Assembly assem = System.Reflection.Assembly.GetCallingAssembly();
						SetHoverSkin(StyledImage.FromResource(assem, imageResxFocused));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show("Die Image kann nicht geladen werden.\nBitte stellen Sie sicher, dass die Image\nals eingebettete Ressource die *.resx Datei mit\nder Buildaktion \"Eingebettete Ressource\" aufgenommen wurde.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
					}
				}
			}
		}
		protected virtual bool ShouldSerializeImageResxUncheckedFocused()
		{
			if (imageResxFocused != null && !imageResxFocused.Equals(string.Empty)) return true;
			else return false;
		}
		/// <summary>
		/// Follows the same steps as LoadImageResxUncheckedFromAssembly but uses the current hover
		/// skin.
		/// </summary>
		public void LoadImageResxUncheckedFocusedFromAssembly(Assembly anAssembly, string aResourceName)
		{
			string className = "TRadioButton";
			TButtonBase.LoadSkin(GetHoverSkin(), anAssembly, aResourceName, className);
		}

		/// <summary>
		/// Follows the same steps as ImageResxUnchecked but targets the pressed skin slot.
		/// </summary>
		public string ImageResxChecked
		{
			get{return imageResxPressed;}
			set
			{
				imageResxPressed = value;
				if (value == null || value.Length == 0)
				{
					if (GetPressedSkin() != null)
					{
						GetPressedSkin().Dispose();
						SetPressedSkin(null);
						return;
					}
				}

				if (!this.IsDesignMode && value != null)
				{
					try
					{
						Assembly assem = System.Reflection.Assembly.GetCallingAssembly();
						SetPressedSkin(StyledImage.FromResource(assem, imageResxPressed));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show("Die Image kann nicht geladen werden.\nBitte stellen Sie sicher, dass die Image\nals eingebettete Ressource die *.resx Datei mit\nder Buildaktion \"Eingebettete Ressource\" aufgenommen wurde.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
					}
				}
			}
		}
		protected virtual bool ShouldSerializeImageResxChecked()
		{
			if (imageResxPressed != null && !imageResxPressed.Equals(string.Empty)) return true;
			else return false;
		}
		/// <summary>
		/// Follows the same steps as LoadImageResxUncheckedFromAssembly but uses the current
		/// pressed skin.
		/// </summary>
		public void LoadImageResxCheckedFromAssembly(Assembly anAssembly, string aResourceName)
		{
			string className = "TRadioButton";
			TButtonBase.LoadSkin(GetPressedSkin(), anAssembly, aResourceName, className);
		}
		

		/// <summary>
		/// Targets the hover-pressed skin slot, but stores its name in the inherited
		/// backgroundResourceName field. Any other code that reads that field sees this name.
		/// </summary>
		public string ImageResxCheckedFocused
		{
			get{return backgroundResourceName;}
			set
			{
				backgroundResourceName = value;
				if (value == null || value.Length == 0)
				{
					if (GetHoverPressedSkin() != null)
					{
						GetHoverPressedSkin().Dispose();
						SetHoverPressedSkin(null);
						return;
					}
				}

				if (!this.IsDesignMode && value != null)
				{
					try
					{
						Assembly assem = System.Reflection.Assembly.GetCallingAssembly();
						SetHoverPressedSkin(StyledImage.FromResource(assem, backgroundResourceName));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show("Die Image kann nicht geladen werden.\nBitte stellen Sie sicher, dass die Image\nals eingebettete Ressource die *.resx Datei mit\nder Buildaktion \"Eingebettete Ressource\" aufgenommen wurde.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
					}
				}
			}
		}
		protected virtual bool ShouldSerializeImageResxCheckedFocused()
		{
			if (backgroundResourceName != null && !backgroundResourceName.Equals(string.Empty)) return true;
			else return false;
		}
		/// <summary>
		/// Follows the same steps as LoadImageResxUncheckedFromAssembly but uses the current
		/// hover-pressed skin.
		/// </summary>
		public void LoadImageResxCheckedFocusedFromAssembly(Assembly anAssembly, string aResourceName)
		{
			string className = "TRadioButton";
			TButtonBase.LoadSkin(GetHoverPressedSkin(), anAssembly, aResourceName, className);
		}



		/// <summary>
		/// Only stores the bitmap in normalImage. It repaints only in design mode, so at run time
		/// the new image appears on the next paint.
		/// </summary>
		public Bitmap ImageUnchecked
		{
			get{return normalImage;}
			set
			{
				normalImage = value;
				if (!this.IsDesignMode) return;

				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeImageUnchecked()
		{
			if (normalImage == null) return false;
			else return true;
		}

		/// <summary>
		/// Stores the bitmap in pressedImage and, like ImageUnchecked, repaints only in design
		/// mode.
		/// </summary>
		public Bitmap ImageChecked
		{
			get{return pressedImage;}
			set
			{
				pressedImage = value;
				if (!this.IsDesignMode) return;

				this.Invalidate();
			}
		}
		protected virtual bool ShouldSerializeImageChecked()
		{
			if (pressedImage == null) return false;
			else return true;
		}

		/// <summary>
		/// Any button other than the left returns before base handling. With the left button, the
		/// check happens on press rather than release: siblings are cleared and this button is
		/// checked before focus moves, so CheckStateChanged fires during mouse down.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

			CheckOtherRadioButton();

			this.Focus();

			base.OnMouseDown (e);
		}

		/// <summary>
		/// Moves without the left button held never reach base.OnMouseMove.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Feedback runs before base handling: Vibrate first, then the sound if SoundResx loaded a
		/// stream. The stream is rewound to 0 after playing, so the next release plays from the
		/// start.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

			Vibrate();

			if(soundStream != null)
			{
				PlaySound(soundStream);
				soundStream.Position = 0;
			}

			base.OnMouseUp (e);
		}

		/// <summary>
		/// Grouping is by parent. Every TRadioButton in the parent's Controls is set true if it is
		/// this button and false otherwise, and the guard in Checked means only buttons that
		/// actually change repaint and raise events. Events fire in Controls order: with A at index
		/// 0 clicked and B at index 1 checked, A reports true before B reports false. A button with
		/// no parent never becomes checked by clicking.
		/// </summary>
		private void CheckOtherRadioButton()
		{
			if (this.Parent == null) return;

			for (int i = 0; i < this.Parent.Controls.Count; i++)
			{
				if (this.Parent.Controls[i] is TRadioButton)
				{
					TRadioButton btn = this.Parent.Controls[i] as TRadioButton;
					if (object.ReferenceEquals(this, btn)) btn.Checked = true;
					else btn.Checked = false;
				}
			}
		}

		/// <summary>
		/// Both focus handlers relayout and repaint before calling the base, so drawing reflects
		/// the new focus state at once.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			InvalidateLayout();
			this.Invalidate();

			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			InvalidateLayout();
			this.Invalidate();

			base.OnLostFocus(e);
		}
	}
}
