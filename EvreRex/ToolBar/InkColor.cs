/*
 * Holds four colours behind properties. Each setter stores its value and then raises
 * PropertyChanged with that property's name, even when the value is unchanged. Subscribers are
 * added to a private backing event, and OnPropertyChanged is the single place that raises it,
 * which subclasses can override. ToString labels the set from Color2 and Color3 alone.
 */
using System;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// A set of four colours that raises PropertyChanged whenever any of them is assigned.
    /// </summary>
    public class InkColor : System.ComponentModel.INotifyPropertyChanged
    {
        #region result handlers

        /// <summary>
        /// Backing delegate for PropertyChanged; the public add and remove accessors only forward
        /// to it.
        /// </summary>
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
            // With no subscribers the delegate is null, so invoking it without this check would
            // throw NullReferenceException.
            if (mohPropertyChanged != null)
            {
                mohPropertyChanged(this, e);
            }
        }

        #endregion result handlers

        #region Class Fields

        private System.Drawing.Color macColor1; // Color 1

        private System.Drawing.Color macColor2; // Color 2

        private System.Drawing.Color macColor3; // Color 3

        private System.Drawing.Color macColor4; // Color 4

        #endregion Class Fields

        #region Public Properties

        public System.Drawing.Color Color1
        {
            get { return macColor1; }

            set
            {
                macColor1 = value;
                // The event fires after the field is written, so a handler that reads Color1 sees
                // the new value; the other three setters follow the same order.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Color1"));
            }
        }

        public System.Drawing.Color Color2
        {
            get { return macColor2; }

            set
            {
                macColor2 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Color2"));
            }
        }

        public System.Drawing.Color Color3
        {
            get { return macColor3; }

            set
            {
                macColor3 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Color3"));
            }
        }

        public System.Drawing.Color Color4
        {
            get { return macColor4; }

            set
            {
                macColor4 = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Color4"));
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override string ToString()
        {
            // If either middle colour is Empty the value counts as a single colour, whatever
            // Color4 holds.
            if (macColor2.Equals(System.Drawing.Color.Empty) || macColor3.Equals(System.Drawing.Color.Empty))
            {
                // Color.Equals also compares a colour's state and name, so a colour built from
                // ARGB values, even all zero, does not count as Empty here.
                return "(Simple color)";
            }
            else
            {
                return "(Collection)";
            }
        }

        #endregion Public Methods
    }
}
