/*
 * Holds a checkbox cell value. Every assignment to Checked raises PropertyChanged("Checked"), even
 * when the value is unchanged, and a click toggles it and reports the click as handled.
 */
using System.ComponentModel;

namespace EvreRex
{
    public class RowItemCheckBox : RowItem
    {
        private bool aChecked;

        public RowItemCheckBox() : base()
        {
            this.SetDataType(RowItemType.RowItemCheckBox);
        }

        public RowItemCheckBox(bool aChecked)
            : this()
        {
            // Sets the field directly, so constructing with a value raises no change event.
            this.aChecked = aChecked;
        }

        public bool Checked
        {
            get { return aChecked; }
            set
            {
                aChecked = value;
                base.OnPropertyChanged(this, new PropertyChangedEventArgs("Checked"));
            }
        }

        internal override bool HandleClick()
        {
            Checked = !Checked;
            return true;
        }
    }
}
