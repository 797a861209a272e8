using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EvreRex.TransparentControls;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// A picture box whose image is the base class's normal skin, loaded from a file path or an
    /// embedded resource. At design time only ImageInDesignTime is shown.
    /// </summary>
    public class TPictureBox : TButtonBase
    {
		public TPictureBox()
		{
			base.Text = string.Empty;
		}


		


        #region Properties


		/// <summary>
        /// Loads an image from a file relative to the application directory.
        /// Loading is only doen if control is not in design time, in design time the image is only 
        /// a placeholder.
        /// </summary>
        public string ImageFile
        {
            get { return imageFileNormal; }
            set 
            {
                imageFileNormal = value;

                if (value == null || value.Length == 0)
                {
                    if (GetNormalSkin() != null)
                    {
                        GetNormalSkin().Dispose();
                        SetNormalSkin(null);
                        // The early return happens only when a skin existed; if none did, an empty
                        // path falls through to a load attempt.
                        return;
                    }                        
                }

                if (imageFileNormal != null && !IsDesignMode)
                {
                    string currentDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    // The path is relative to the directory of the executing assembly's CodeBase.
                    string TempStr = currentDir + "\\" + value;

                    SetNormalSkin(StyledImage.FromFile(TempStr));
                }
            }
        }


		protected virtual bool ShouldSerializeImageFile()
		{
			return (imageFileNormal != null && !string.Empty.Equals(imageFileNormal));
		}



		/// <summary>
		/// This is marked obsolete since it confuses the developers on .NET CF.
		/// Use the ImageFile property instead.
		/// </summary>
		[Obsolete("Please use ImageFile property.")]
		public string RelativeImageFilePath
		{
			get
			{
				return this.ImageFile;
			}
			set
			{
				ImageFile = value;
			}
		}

		protected virtual bool ShouldSerializeRelativeImageFilePath()
		{
			return (imageFileNormal != null && !string.Empty.Equals(imageFileNormal));
		}


		/// <summary>
        /// Loads an image from an embedded resource
        /// </summary>
        public string ImageResx
        {
            get { return imageResxNormal; }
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

                if (IsDesignMode == false && value != null)
                {
                    try
                    {
                        // GetCallingAssembly is the assembly that called this setter, so the
                        // resource must live in the caller's assembly.
                        Assembly MyAssembly = Assembly.GetCallingAssembly();
                        SetNormalSkin(StyledImage.FromResource(MyAssembly, imageResxNormal));
                    }
                    catch (Exception)
                    {
                        // A failed load is reported in a message box rather than thrown, and the
                        // previous skin is kept.
                        System.Windows.Forms.MessageBox.Show(EvreRex.TransparentControls.Properties.Resources.MSG_ERROR_ASSEMBLY_RESX, EvreRex.TransparentControls.Properties.Resources.ERROR_LOADING_RESX, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }

            }
        }

        protected virtual bool ShouldSerializeImageResx()
        {
            return (imageResxNormal != null && !string.Empty.Equals(imageResxNormal));
        }



        public void LoadImageResxFromAssembly(System.Reflection.Assembly anAssembly, string aResourceName)
        {
            string logName = "GarviLia.Native.CompactFramework.GFormsControls::TransparentPanelBase::LoadImageResxFromAssembly(..)";
            // The resource is loaded into the existing normal skin, so one must already be set.
            TButtonBase.LoadSkin(GetNormalSkin(), anAssembly, aResourceName, logName);
        }



		/// <summary>
		/// Returns or sets the name for an embedded resource.
		/// This is marked obsellte since it confuses the developers on .NET CF.
		/// Use the ImageResx property instead.
		/// </summary>
		[Obsolete("Please use ImageResx property.")]
		public string TransparentImageResourceName
		{
			get { return this.imageResxNormal; }
			set
			{
				imageResxNormal = value;
				// Unlike ImageResx, an empty name does not release the current skin here.
				if (IsDesignMode == false && value != null)
				{
					try
					{
						Assembly MyAssembly = Assembly.GetCallingAssembly();
						SetNormalSkin(StyledImage.FromResource(MyAssembly, imageResxNormal));
					}
					catch (Exception)
					{
						System.Windows.Forms.MessageBox.Show(EvreRex.TransparentControls.Properties.Resources.MSG_ERROR_ASSEMBLY_RESX, EvreRex.TransparentControls.Properties.Resources.ERROR_LOADING_RESX, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
				}
			}
		}

		protected virtual bool ShouldSerializeTransparentImageResourceName()
		{
			// This is never serialized, so the designer persists only ImageResx.
			return false;
		}


		/// <summary>
		/// Returns the size of the loaded Image
		/// </summary>
		public Size LoadedImageSize
		{
			get
			{
				if (GetNormalSkin() == null)
					return new Size(0, 0);

				return GetNormalSkin().GetSize();
			}
		}


		/// <summary>
		/// This property is shown only in design time and is a replacement for animation
		/// images since they will not be shown in Design Time..
		/// </summary>
		public Bitmap ImageInDesignTime
		{
			get { return normalImage; }
			set
			{
				normalImage = value;
				// The value is stored at run time as well, but a repaint is requested only in the
				// designer.
				if (this.IsDesignMode == false) return;
				this.Invalidate();
			}
		}

		protected virtual bool ShouldSerializeImageInDesignTime()
		{
			return !(normalImage == null);
		}


		#endregion Properties


		#region Overriden methods


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}


		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}
			#endregion Overriden methods
	}

}
