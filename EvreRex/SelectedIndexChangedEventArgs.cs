/*
 * Holds event data carrying the kind of selection change; the constructor argument always replaces
 * the Unknown initializer.
 */
using System;

namespace EvreRex
{
    public class SelectedIndexChangedEventArgs : EventArgs
    {
        private SelectionType aSelection = SelectionType.Unknown;

        public SelectedIndexChangedEventArgs(SelectionType aSelection) : base()
        {
            this.aSelection = aSelection;
        }

        public SelectionType Selection
        {
            get { return aSelection; }
        }
    }
}
