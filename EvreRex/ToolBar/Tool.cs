/*
 * Describes one toolbar entry: its text, image indexes, alignments, fonts, colors, enabled state
 * and two Margins objects, one for the image and one for the text. Every property setter raises
 * PropertyChanged with its property name, and changes inside either Margins object are re-raised
 * as "Tool". The constructor loads defaults from the moDefault fields, and the ShouldSerialize
 * methods compare against those same fields, so the designer writes only values that differ.
 * Dispose releases no resources; it only suppresses finalization.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.ToolBar
{
    public class Tool : INotifyPropertyChanged, IDisposable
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
        /// Takes EventArgs so it fits a PropertyChangedEventHandler. Which margin object or edge
        /// changed is not passed on.
        /// </summary>
        private void HandlePropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Tool"));
        }

        protected virtual bool ShouldSerializeEnabled()
        {
            return Enabled != mbDefaultEnabled;
        }

        protected virtual bool ShouldSerializeFont()
        {
            // Compares name, size and style instead of the reference, so a separate Font equal to
            // Tahoma 9 Regular counts as the default. Other font attributes, such as the unit, are
            // not compared.
            if (Font.Name != moDefaultFont.Name || Font.Size != moDefaultFont.Size || Font.Style != moDefaultFont.Style)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected virtual bool ShouldSerializeFontSelected()
        {
            if (FontSelected.Name != moDefaultFont.Name || FontSelected.Size != moDefaultFont.Size || FontSelected.Style != moDefaultFont.Style)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected virtual bool ShouldSerializeForeColor()
        {
            return ForeColor != moDefaultForeColor;
        }

        protected virtual bool ShouldSerializeForeColorSelected()
        {
            // Compared to the same Black default as ForeColor, since the constructor gives both
            // colors that value.
            return ForeColorSelected != moDefaultForeColor;
        }

        protected virtual bool ShouldSerializeImageAlignment()
        {
            // The defaults are TopCenter for the image and BottomCenter for the text.
            return this.ImageAlignment != moDefaultImageLayout;
        }

        protected virtual bool ShouldSerializeTextAlignment()
        {
            return this.TextAlignment != moDefaultTextLayout;
        }

        protected virtual bool ShouldSerializeStretchImage()
        {
            return this.StretchImage != mbDefaultStrech;
        }
        #endregion result handlers
        #region Class Fields

        private Alignment moImageLayout;
        private Alignment moTextLayout;
        private bool mbEnabled;
        private string msText;

        private Margins macImageMargins;
        private Margins macTextMargins;

        private System.Drawing.Font moFont;
        private System.Drawing.Font moFontSelected;

        private System.Drawing.Color moForeColor;
        private System.Drawing.Color moForeColorSelected;

        private int miImageSelectedIndex;
        private bool mbStrech;

        private int miImageIndex;

        // default values
        private Alignment moDefaultTextLayout = Alignment.BottomCenter;
        private Alignment moDefaultImageLayout = Alignment.TopCenter;
        private bool mbDefaultStrech = true;
        private bool mbDefaultEnabled = true;
        /// <summary>
        /// The constructor assigns this same Font object to both Font and FontSelected. All three
        /// fields refer to one instance until a setter replaces it.
        /// </summary>
        private System.Drawing.Font moDefaultFont = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color moDefaultForeColor = System.Drawing.Color.Black;

        #endregion Class Fields

        #region Constructors and Destructors

        /// <summary>
        /// The setters called here raise PropertyChanged before any listener can subscribe, so
        /// nobody observes these defaults being applied.
        /// </summary>
        public Tool()
        {
            #region defaults

            // Default tool values
            {
                // Layout
                this.TextAlignment = moDefaultTextLayout;
                this.ImageAlignment = moDefaultImageLayout;

                // Image settings
                this.StretchImage = mbDefaultStrech;

                // Fonts
                this.Font = moDefaultFont;
                this.FontSelected = moDefaultFont;

                // Colors
                this.ForeColor = moDefaultForeColor;
                this.ForeColorSelected = moDefaultForeColor;

                // Enabled status
                this.Enabled = mbDefaultEnabled;

                // Image and text margins
                macImageMargins = new Margins();
                {
                    // For the image margins, Left, Top and Right become 2 and Bottom stays 0. The
                    // text margins below mirror this, with Top left at 0.
                    this.macImageMargins.Left = 2;
                    this.macImageMargins.Top = 2;
                    this.macImageMargins.Right = 2;
                }

                macTextMargins = new Margins();
                {
                    this.macTextMargins.Left = 2;
                    this.macTextMargins.Bottom = 2;
                    this.macTextMargins.Right = 2;
                }
            } 
            #endregion

            // attach to the events
            {
                // Subscribed after the margin values are set, so those assignments are not
                // re-raised as "Tool".
                this.ImageMargins.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
                this.TextMargins.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
            }
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        ///
        /// </summary>
        public bool Enabled
        {
            get { return mbEnabled; }

            set
            {
                mbEnabled = value;

                // Raised on every assignment, even when the value is unchanged, unlike the Margins
                // setters which stay silent on no change.
                OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public int ImageIndex
        {
            get { return miImageIndex; }

            set
            {
                // No range check is made against any image list; any int, including a negative
                // one, is stored. ImageSelectedIndex behaves the same way.
                miImageIndex = value;

                OnPropertyChanged(new PropertyChangedEventArgs("ImageIndex"));
            }
        }
        /// <summary>
        ///
        /// </summary>
        public int ImageSelectedIndex
        {
            get { return miImageSelectedIndex; }

            set
            {
                miImageSelectedIndex = value;

                OnPropertyChanged(new PropertyChangedEventArgs("ImageSelectedIndex"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool StretchImage
        {
            get { return mbStrech; }
            set
            {
                mbStrech = value;

                OnPropertyChanged(new PropertyChangedEventArgs("StretchImage"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public Margins TextMargins
        {
            get
            {
                return macTextMargins;
            }

            set
            {
                // detach to the current margins object
                if (macTextMargins != null)
                {
                    macTextMargins.PropertyChanged -= new PropertyChangedEventHandler(HandlePropertyChanged);
                }

                // Null is accepted: the old object is detached and TextMargins then returns null.
                // ImageMargins below follows the same steps.
                macTextMargins = value;

                // attach to the new object
                if (value != null)
                {
                    macTextMargins.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
                }

                OnPropertyChanged(new PropertyChangedEventArgs("TextMargins"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string Text
        {
            get { return msText; }

            set
            {
                msText = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Text"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public Alignment ImageAlignment
        {
            get { return moImageLayout; }

            set
            {
                moImageLayout = value;

                OnPropertyChanged(new PropertyChangedEventArgs("ImageAlignment"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public Margins ImageMargins
        {
            get
            {
                return macImageMargins;
            }

            set
            {
                // detach to the current margins object
                if (macImageMargins != null)
                {
                    macImageMargins.PropertyChanged -= new PropertyChangedEventHandler(HandlePropertyChanged);
                }

                macImageMargins = value;

                // attach to the new object
                if (value != null)
                {
                    macImageMargins.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
                }

                OnPropertyChanged(new PropertyChangedEventArgs("ImageMargins"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public Alignment TextAlignment
        {
            get { return moTextLayout; }

            set
            {
                moTextLayout = value;

                OnPropertyChanged(new PropertyChangedEventArgs("TextAlignment"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Font Font
        {
            get { return moFont; }

            set
            {
                // A null font is ignored without an event, so Font never becomes null after the
                // constructor. ShouldSerializeFont reads Font.Name and relies on that.
                if (value != null)
                {
                    moFont = value;

                    OnPropertyChanged(new PropertyChangedEventArgs("Font"));
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Font FontSelected
        {
            get { return moFontSelected; }

            set
            {
                if (value != null)
                {
                    moFontSelected = value;

                    OnPropertyChanged(new PropertyChangedEventArgs("FontSelected"));
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Color ForeColor
        {
            get { return moForeColor; }

            set
            {
                moForeColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Color ForeColorSelected
        {
            get { return moForeColorSelected; }

            set
            {
                moForeColorSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForeColorSelected"));
            }
        }

        #endregion Public Properties

        #region Public Methods
        public void Dispose()
        {
            // No fonts or margins are released here; the call only tells the runtime not to run a
            // finalizer for this object.
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            // Returns Text as it stands, which is null until Text is assigned.
            return Text;
        }

        #endregion Public Methods
    }
}
