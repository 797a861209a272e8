/*
 * Keeps the rows of a TouchList in step with the count in the parent's listCore.TotalRows. Add
 * fills the gap up to TotalRows with placeholder Rows, appends the real row and sets TotalRows to
 * Count. Insert fills up to the index, raises TotalRows by one and renumbers the rows that moved.
 * Removal and Clear have the parent detach the row item handlers, and they lower TotalRows or set
 * it to zero. AddInternal appends and numbers a row without touching TotalRows or isDetached.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace EvreRex
{
    public class Rows : CollectionBase
    {
        private RefreshHandler aChanged;
        private TouchList aParent;

        public Rows(TouchList aParent) : base()
        {
            this.aParent = aParent;
        }

        public Rows(TouchList aParent, int capacity)
            : base(capacity)
        {
            this.aParent = aParent;
        }

        /// <summary>
        /// Synchronized locks on this instance while the handler list changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void AddChangedHandler(RefreshHandler aHandler)
        {
            this.aChanged += aHandler;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RemoveChangedHandler(RefreshHandler aHandler)
        {
            this.aChanged -= aHandler;
        }

        internal void SetParent(TouchList aParent)
        {
            this.aParent = aParent;
        }

        internal void ClearParent()
        {
            this.aParent = null;
        }

        public Row this[int index]
        {
            get
            {
                // An index out of range reads as null; the setter throws for a bad index.
                if (index >= 0 && index < this.List.Count)
                {
                    return (Row)this.List[index];
                }
                return null;
            }
            set
            {
                this.List[index] = value;
            }
        }

        public TouchList Parent
        {
            get { return this.aParent; }
        }

        public int Add(Row anItem)
        {
            // Requires a parent. For example, with TotalRows 5 and Count 2, placeholders are added
            // at 2, 3 and 4, the new row lands at 5, and TotalRows becomes 6.
            int totalRows = aParent.listCore.TotalRows;
            Row aNewRow;
            if (totalRows > this.Count)
            {
                for (int i = this.Count; i < totalRows; ++i)
                {
                    //Create virtual rows
                    aNewRow = new Row();
                    aNewRow.SetRowIndex(i);
                    // Placeholder rows keep isDetached set to true, which tells them apart from
                    // real rows.
                    this.List.Add(aNewRow);
                }
            }
            anItem.isDetached = false;
            int anAddIndex = this.List.Add(anItem);
            anItem.SetRowIndex(anAddIndex);
            aParent.listCore.TotalRows =
                this.Count;

            return anAddIndex;
        }

        internal int AddInternal(Row anItem)
        {
            int anAddIndex = this.List.Add(anItem);
            anItem.SetRowIndex(anAddIndex);
            return anAddIndex;
        }

        public virtual Boolean Contains(Row anItem)
        {
            return this.List.Contains(anItem);
        }

        public virtual int IndexOf(Row anItem)
        {
            return this.List.IndexOf(anItem);
        }

        public virtual void Insert(int index, Row anItem)
        {
            // An index more than one past TotalRows is ignored without an error.
            if (index > this.aParent.listCore.TotalRows + 1)
            {
                return;
            }
            //Add missing rows
            if (index > this.Count)
            {
                Row aNewRow;
                for (int i = this.Count; i < index; ++i)
                {
                    aNewRow = new Row();
                    aNewRow.SetRowIndex(i);
                    this.List.Add(aNewRow);
                }
            }
            //Increase the row count
            aParent.listCore.TotalRows++;
            //Set as real Row ...
            anItem.isDetached = false;
            //with index      
            anItem.SetRowIndex(index);
            
            this.List.Insert(index, anItem);
            // Rows after the insertion point get their RowIndex renumbered. With 5 rows, inserting
            // at 2 moves the old rows 2 to 4 to indexes 3 to 5.
            for (int i = index + 1; i < this.List.Count; ++i)
            {
                Row aMovedRow = this.List[i] as Row;
                if (aMovedRow != null)
                {
                    aMovedRow.SetRowIndex(i);
                }
            }
        }

        public virtual void Remove(Row anItem)
        {
                  this.List.Remove(anItem);
        }

        protected override void OnClear()
        {
            foreach (Row aRow in this.List)
            {
                // CollectionBase calls this before emptying the list, so each row can still be
                // reached for detaching.
                if (aRow != null && this.Parent != null)
                {
                    this.Parent.DetachRowItemHandlers(aRow);
                }
            }
            if (this.aParent != null)
            {
                this.aParent.listCore.TotalRows = 0;
            }
            base.OnClear();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            Row anItem = value as Row;
            if (anItem != null && this.Parent != null)
            {
                this.Parent.DetachRowItemHandlers(anItem);
            }
            // The guard keeps TotalRows from going below zero.
            if (this.aParent != null && this.aParent.listCore.TotalRows > 0)
            {
                this.aParent.listCore.TotalRows--;
            }
            base.OnRemoveComplete(index, value);
        }
    }
}
