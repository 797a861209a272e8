using System;
using System.Collections.Generic;

namespace EvreRex
{
    /// <summary>
    /// One list row. Items are keyed by name, and styles are referenced by index into RowStyles.
    /// </summary>
    public class Row
    {
        private int aRowIndex;

        public Dictionary<string, RowItem> Items = new Dictionary<string, RowItem>();

        //Index of the RowStyle in the RowStyles collection
        public int NormalRowStyle;

        //Index of the RowStyle in the RowStyles collection
        public int SelectedRowStyle;

        /// <summary>
        /// Defaults for new rows: style 0 when normal, style 1 when selected.
        /// </summary>
        public static int DefaultNormalRowStyle = 0;

        public static int DefaultSelectedRowStyle = 1;

        /// <summary>
        /// Stays true until Rows.Add or Insert takes the row in. Filler rows created by Rows keep
        /// it true.
        /// </summary>
        internal bool isDetached = true;

        public bool IsSelectable = true;

        public Row()
        {
            this.NormalRowStyle = DefaultNormalRowStyle;
            this.SelectedRowStyle = DefaultSelectedRowStyle;
        }

        public Row(int aNormalRowStyle, int aSelectedRowStyle)
        {
            this.NormalRowStyle = aNormalRowStyle;
            this.SelectedRowStyle = aSelectedRowStyle;
        }

        /// <summary>
        /// Gets the 0-based index of this row within the TouchList control.
        /// </summary>
        public int RowIndex
        {
            get { return this.aRowIndex; }
        }

        /// <summary>
        /// Set by Rows when a row is added or inserted.
        /// </summary>
        internal void SetRowIndex(int aRowIndex)
        {
            this.aRowIndex = aRowIndex;
        }
    }
}
