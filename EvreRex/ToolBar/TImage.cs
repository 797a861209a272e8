using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ImageData = StyledImage;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// One image entry, loaded from a file or from an embedded resource, and only when running on
    /// Windows CE.
    /// </summary>
    public class TImage : INotifyPropertyChanged, IDisposable
    {
        #region result handlers

        private event PropertyChangedEventHandler mohPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.mohPropertyChanged += value;
            }
            remove
            {
                this.mohPropertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.mohPropertyChanged != null)
            {
                this.mohPropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Indicates whether or not to use the TImage's ColorKey
        /// </summary>
        public bool UseColorKey
        {
            get { return m_bUseColorKey; }
            set
            {
                if (m_bUseColorKey != value)
                {
                    m_bUseColorKey = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("UseColorKey"));
                }
            }
        }

        protected virtual bool ShouldSerializeUseColorKey()
        {
            // Only true is written by the designer, since false is the field's default.
            return m_bUseColorKey;
        }

        #endregion result handlers

        // the property's name
        private string stName;

        // the image object
        private ImageData myImageCore;

        // the image's path
        private string m_sImageFile;

        // the image's assembly and name (as [assembly].[..]images.[ImageName])
        private string m_sAssembly;

        // the image displayed in the designer
        private System.Drawing.Bitmap myDesignerImage;

        // the color for the transparent background
        private bool m_bUseColorKey;

        #region Public Methods

        /// <summary>
        /// Returns the loaded image, which stays null until ImageFromFile or ImageFromResx
        /// succeeds.
        /// </summary>
        internal virtual ImageData GetImageSource()
        {
            return myImageCore;
        }

        internal virtual void SetImageSource(ImageData value)
        {
            myImageCore = value;
            // when the image changes, notify
            OnPropertyChanged(new PropertyChangedEventArgs("ImageCore"));
        }

        #endregion  Public Methods

        #region Public Properties

        // file path for compactframework
        public virtual string ImageFromFile
        {
            get { return m_sImageFile; }
            set 
            {
                m_sImageFile = value;
                // if we can, create the image
                if (m_sImageFile != null && IsDesignMode == false)
                {
                    // The path is built relative to the directory of this library's own assembly,
                    // not the calling application's.
                    string sLocalPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    
                    string sPath = sLocalPath +"\\"+ value;
                    // Unlike ImageFromResx, a load failure here is not caught, so it propagates to
                    // whoever assigns the property.
                    SetImageSource(ImageData.FromFile(sPath));
                }
            }
        }
        /// <summary>
        /// serialization in designer
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeImageFromFile()
        {
            return m_sImageFile != null && !String.Empty.Equals(m_sImageFile);
        }

        // file path
        public virtual string ImageFromResx
        {
            get { return m_sAssembly; }
            set
            {
                m_sAssembly = value;
                if (IsDesignMode == false && value != null)
                {
                    try
                    {
                        // load or current assembly, the one that called the function SetImageFromRessources
                        Assembly assembly = Assembly.GetCallingAssembly();

                        // then confirm that we can find it 
                        SetImageSource(ImageData.FromResource( assembly, m_sAssembly));
                    }
                    catch (Exception)
                    {
                        // show the message dialog box
                        System.Windows.Forms.MessageBox.Show("Cannot find the file",
                                        "TImage Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }
        /// <summary>
        /// serialization in designer
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeImageFromResx()
        {
            return m_sAssembly != null && !String.Empty.Equals(m_sAssembly);
        }

        /// <summary>
        /// the image displayed in the designer
        /// </summary>
        public virtual System.Drawing.Bitmap ImageInDesigner
        {
            get { return myDesignerImage; }
            set 
            { 
                myDesignerImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageInDesigner"));
            }
        }
 
        protected virtual bool ShouldSerializeImageInDesigner()
        {
            return myDesignerImage != null;
        }

        // the name of the property (as shown in the designer)
        public string Name
        {
            get { return stName; }
            set
            {
                stName = value;
            }
        }
 
        protected virtual bool ShouldSerializeName()
        {
            return stName != null && !String.Empty.Equals(stName);
        }
        /// <summary>
        /// dispose of hbitmap resource
        /// </summary>
        public void Dispose()
        {
            if (myImageCore != null)
            {
                // Disposes the image this object holds, including one handed in through
                // SetImageSource.
                myImageCore.Dispose();
                myImageCore = null;
            }
            if (myDesignerImage != null)
            {
                myDesignerImage.Dispose();
                myDesignerImage = null;
            }
        }

        #endregion Public Properties

        #region Protected Properties

        /// <summary>
        /// Every platform other than Windows CE counts as design mode, so desktop runs never load
        /// images.
        /// </summary>
        protected bool IsDesignMode
        {
            get
            {
                // in case of design mode for compact framework, there is no access
                return System.Environment.OSVersion.Platform != PlatformID.WinCE;
            }
        }

        #endregion  Protected Properties
    }
}
