/*
 * Keeps four non-negative edge sizes and scales them when read by a factor shared across all
 * instances. PropertyChanged is raised with the edge name whenever a stored value changes. Setters
 * clamp negative input to zero and stay silent when nothing changes. Getters multiply by
 * sharedScale, using Width for Left and Right and Height for Top and Bottom, and truncate the
 * result to int.
 */
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.ToolBar
{
    public class Margins : INotifyPropertyChanged
    {
        #region Class Fields

        /// <summary>
        /// Static, so one value applies to every Margins object. It starts as (0,0), so every
        /// getter reads 0 until SetSharedScale stores a scale.
        /// </summary>
        private static SizeF sharedScale;

        private int miTop; // Top

        private int miBottom; // The Bottom
        private int miLeft;   // The Left
        private int miRight;  // The Right

        #endregion Class Fields

        #region Constructors and Destructors

        public Margins()
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public int Left
        {
            // Example: a stored 3 with a width scale of 1.5 gives 4.5, truncated to 4. The setter
            // works on the unscaled value, so writing back a value read here stores the scaled
            // number: with a stored 3 and a scale of 2, Left = Left stores 6.
            get { return (int)(miLeft * sharedScale.Width); }
            set
            {
                if (value != miLeft)
                {
                    // If the side is already zero and the new value is zero or less, nothing
                    // changes and no event is raised. Otherwise a negative value is stored as 0
                    // and still raises: a stored 4 set to -2 becomes 0 and raises "Left".
                    if (miLeft == 0 && value <= 0)
                    {
                        return;
                    }

                    if (value > 0)
                    {
                        miLeft = value;
                    }
                    else
                    {
                        miLeft = 0;
                    }

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Left"));
                }
            }
        }

        public int Right
        {
            get { return (int)(miRight * sharedScale.Width); }
            set
            {
                if (value != miRight)
                {
                    if (miRight == 0 && value <= 0)
                    {
                        return;
                    }

                    if (value > 0)
                    {
                        miRight = value;
                    }
                    else
                    {
                        miRight = 0;
                    }

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Right"));
                }
            }
        }

        public int Top
        {
            get { return (int)(miTop * sharedScale.Height); }
            set
            {
                if (value != miTop)
                {
                    if (miTop == 0 && value <= 0)
                    {
                        return;
                    }

                    if (value > 0)
                    {
                        miTop = value;
                    }
                    else
                    {
                        miTop = 0;
                    }

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Top"));
                }
            }
        }

        public int Bottom
        {
            get { return (int)(miBottom * sharedScale.Height); }
            set
            {
                if (value != miBottom)
                {
                    if (miBottom == 0 && value <= 0)
                    {
                        return;
                    }

                    if (value > 0)
                    {
                        miBottom = value;
                    }
                    else
                    {
                        miBottom = 0;
                    }

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bottom"));
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override string ToString()
        {
            // Lists the sides in the order Bottom, Left, Right, Top, using the scaled getter
            // values.
            return Bottom + ", " + Left + ", " + Right + ", " + Top;
        }

        #endregion Public Methods

        #region result handlers

        private event System.ComponentModel.PropertyChangedEventHandler mohPropertyChanged;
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

        #region Tools

        internal static SizeF GetSharedScale()
        {
            return sharedScale;
        }

        /// <summary>
        /// Changing the scale alters what every getter returns but raises no PropertyChanged, so
        /// listeners are not told.
        /// </summary>
        internal static void SetSharedScale(SizeF scale)
        {
            sharedScale = scale;
        }

        #endregion Tools
    }
}
