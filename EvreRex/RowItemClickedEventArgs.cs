/*
 * Holds event data naming the clicked item and the index of its row; both are fixed by the
 * constructor.
 */
using System;

namespace EvreRex
{
    public class RowItemClickedEventArgs : EventArgs
    {
        string aName = String.Empty;
        int aRowIndex = -1;

        public RowItemClickedEventArgs(string aName, int aRowIndex): base()
        {
            this.aName = aName;
            this.aRowIndex = aRowIndex;
        }

        public string Name
        {
            get { return aName; }
        }

        public int RowIndex
        {
            get { return aRowIndex; }
        }
    }
}
