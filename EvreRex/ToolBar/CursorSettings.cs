/*
 * Holds the look of a cursor and reports every change through PropertyChanged: its radius, border
 * and fill colors, gradient flag, margins and an InkColor background. Each scalar setter raises an
 * event named after its property. Changes inside the nested Margins and InkColor objects are
 * caught by HandlePropertyChanged and re-raised under the single name "CursorSettings". The
 * ShouldSerialize and Reset methods follow the Windows Forms designer convention and compare
 * against the constructor defaults, so only values that differ from those defaults are written
 * out.
 */
using System;

namespace EvreRex.ToolBar
{
    public class CursorSettings : System.ComponentModel.INotifyPropertyChanged
    {
        #region Class Fields

        // border color
        private System.Drawing.Color macBorderColor = System.Drawing.Color.White;

        // radius
        private int miRadius;

        // flag that indicates if we must use a gradient or not
        private bool mbUseGradient;

        // margins
        private Margins macMargins;

        // end of fill color
        private System.Drawing.Color macEndFillColor = System.Drawing.Color.White;

        // the current cursor color
        private System.Drawing.Color macCursorColor;

        // Background color for the cursor
        private InkColor macBackground;

        // the body color
        private System.Drawing.Color macBodyColor;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        ///
        /// </summary>
        public CursorSettings()
        {
            // create default values
            macMargins = new Margins();
            //
            macMargins.Left = 3;
            // Each side goes through the Margins setter, which stores a positive value as given.
            // Reading a side back multiplies it by the scale shared by all Margins objects.
            macMargins.Bottom = 3;
            macMargins.Right = 3;
            macMargins.Top = 3;

            // the cursor background
            macBackground = new InkColor();

            macBackground.Color1 = System.Drawing.Color.White;
            macBackground.Color2 = System.Drawing.Color.Empty;
            macBackground.Color3 = System.Drawing.Color.Empty;
            macBackground.Color4 = System.Drawing.Color.Gray;

            // raudius value
            CursorRadius = 5;

            // the pen's color for drawing
            BorderColor = macBorderColor;

            // default
            UseGradient = true;

            // the color at the center of the cursor (only used when setting 'UseGradient' to 'false'
            CursorColor = macEndFillColor;

            // attach to the events
            macMargins.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChanged);
            // Both objects are subscribed only after they are filled in, so the assignments above
            // raise no "CursorSettings" notification. Both use the same handler, so a change in
            // either one arrives under the same name.
            macBackground.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChanged);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        ///
        /// </summary>
        public Margins Margins
        {
            get
            {
                return macMargins;
            }

            set
            {
                // detach to the current margins object
                if (macMargins != null)
                {
                    // Removing a newly built delegate works because delegates compare equal when
                    // they wrap the same method on the same target.
                    macMargins.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChanged);
                }

                // Null is accepted: the old object is detached and the getter then returns null.
                // Assigning the same object detaches it and attaches it again, so it never holds
                // the handler twice.
                macMargins = value;

                // attach to the new object
                if (value != null)
                {
                    macMargins.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HandlePropertyChanged);
                }

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Margins"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public int CursorRadius
        {
            get { return miRadius; }

            set
            {
                miRadius = value;
                // Raised on every assignment, even when the value is unchanged. There is no range
                // check, so zero or a negative radius is stored as given.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CursorRadius"));
            }
        }

        /// <summary>
        /// Read-only, so callers change the InkColor in place. Its PropertyChanged reaches
        /// listeners as "CursorSettings" through the subscription made in the constructor.
        /// </summary>
        public InkColor CursorBackground
        {
            get { return macBackground; }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Color BorderColor
        {
            // The live value is kept in macBodyColor. macBorderColor is never reassigned and only
            // serves as the White default that ShouldSerializeBorderColor and ResetBorderColor
            // compare against.
            get { return macBodyColor; }
            set
            {
                macBodyColor = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BorderColor"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool UseGradient
        {
            get { return mbUseGradient; }

            set
            {
                mbUseGradient = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UseGradient"));
            }
        }

        /// <summary>
        ///
        /// </summary>
        public System.Drawing.Color CursorColor
        {
            get { return macCursorColor; }

            set
            {
                macCursorColor = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CursorColor"));
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override string ToString()
        {
            // Any display that calls ToString, such as a property grid, shows this fixed text
            // instead of the values.
            return "(Collection)";
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeCursorRadius()
        {
            // true if this value is different from the default one
            return CursorRadius != 5;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeBorderColor()
        {
            // true if this value is different from the default one
            return BorderColor != macBorderColor;
        }

        protected virtual bool ShouldSerializeUseGradient()
        {
            // Returns true only when UseGradient is false, because the constructor default is
            // true.
            return UseGradient != true;
        }

        protected virtual bool ShouldSerializeCursorColor()
        {
            // macEndFillColor is never reassigned and holds the White default that the constructor
            // copies into CursorColor.
            return CursorColor != macEndFillColor;
        }

        protected virtual void ResetBorderColor()
        {
            // Reset goes through the setter, so restoring the default also raises PropertyChanged.
            BorderColor = macBorderColor;
        }

        protected virtual void ResetCursorColor()
        {
            CursorColor = macEndFillColor;
        }

        #endregion Protected Methods

        #region result handlers

        private event System.ComponentModel.PropertyChangedEventHandler mohPropertyChanged;
        /// <summary>
        /// The custom accessors forward to the private mohPropertyChanged field, which
        /// OnPropertyChanged invokes with this object as sender.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                mohPropertyChanged += value;
            }
            remove
            {
                mohPropertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (mohPropertyChanged != null)
            {
                mohPropertyChanged(this, e);
            }
        }

        #endregion result handlers

        #region event handlers

        /// <summary>
        /// Takes EventArgs so the same method can be attached as a PropertyChangedEventHandler
        /// through parameter contravariance. The nested property name is dropped and one generic
        /// "CursorSettings" notification is raised instead.
        /// </summary>
        private void HandlePropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CursorSettings"));
        }

        #endregion event handlers
    }
}
