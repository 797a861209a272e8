/*
 * Keeps an ordered list of RowStyle objects for one TouchList and routes their change events into
 * a single RefreshHandler list. CollectionBase calls the overrides below after each add, insert,
 * remove, set or clear, and these hook or unhook RowStyle_Changed on the style and set or clear
 * its parent. Add, insert, remove and clear also raise RowItemInserted, OneRowItemRemoved or
 * AllRowItemsRemoved with this collection as sender. Notices that come from a style keep that
 * style as sender.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace EvreRex
{
    /// <summary>
    /// Row styles of a TouchList. Inserting hooks a style's change event and gives it the list as
    /// parent. Removing or clearing undoes both and raises a notice.
    /// </summary>
    public class RowStyles : CollectionBase
    {
        private RefreshHandler aChanged;
        private TouchList aParent;

        public RowStyles(TouchList aParent)
            : base()
        {
            this.aParent = aParent;
        }

        public RowStyles(TouchList aParent, int capacity)
            : base(capacity)
        {
            this.aParent = aParent;
        }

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

        /// <summary>
        /// Raises with this collection, not a style, as sender.
        /// </summary>
        internal void RaiseChanged(RefreshArgs e)
        {
            if (this.aChanged != null)
            {
                this.aChanged(this, e);
            }
        }

        /// <summary>
        /// Styles already in the collection keep the parent they got on insert. Only later inserts
        /// and sets see the new one.
        /// </summary>
        internal void SetParent(TouchList aParent)
        {
            this.aParent = aParent;
        }

        internal void ClearParent()
        {
            this.aParent = null;
        }

        /// <summary>
        /// Out-of-range reads return null. The setter does no range check.
        /// </summary>
        public RowStyle this[int index]
        {
            get
            {
                if (index >= 0 && index < this.List.Count)
                {
                    return (RowStyle)this.List[index];
                }
                return null;
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Read-only here, and changed only through the constructors, SetParent and ClearParent.
        /// </summary>
        public TouchList Parent
        {
            get { return this.aParent; }
        }

        /// <summary>
        /// Goes through OnInsertComplete, which hooks the style, gives it this collection's parent
        /// and raises RowItemInserted. The return value is the new index.
        /// </summary>
        public int Add(RowStyle anItem)
        {
            return List.Add(anItem);
        }

        public virtual Boolean Contains(RowStyle anItem)
        {
            return List.Contains(anItem);
        }

        public virtual int IndexOf(RowStyle anItem)
        {
            return List.IndexOf(anItem);
        }

        public virtual void Insert(int index, RowStyle anItem)
        {
            List.Insert(index, anItem);
        }

        /// <summary>
        /// OnRemoveComplete then unhooks the style, clears its parent and raises OneRowItemRemoved.
        /// </summary>
        public virtual void Remove(RowStyle anItem)
        {
            List.Remove(anItem);
        }

        protected override void OnClear()
        {
            foreach (RowStyle aRowStyle in this.List)
            {
                if (aRowStyle != null)
                {
                    // A new delegate over the same method and target compares equal, so this
                    // removes the one added on insert.
                    aRowStyle.RemoveChangedHandler(new RefreshHandler(RowStyle_Changed));
                    aRowStyle.ClearParent();
                }
            }
            // The notice follows the emptying, so listeners see an empty collection.
            base.OnClear();
            RefreshArgs e = new RefreshArgs(ItemChangeType.AllRowItemsRemoved);
            RowStyle_Changed(this, e);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            RowStyle aRowStyle = value as RowStyle;
            // Values that are not RowStyle instances are stored without a hook and raise no
            // notice.
            if (aRowStyle != null)
            {
                aRowStyle.AddChangedHandler(new RefreshHandler(RowStyle_Changed));
                // The style gets this collection's TouchList, which may be null.
                aRowStyle.SetParent(this.aParent);
                RefreshArgs e = new RefreshArgs(ItemChangeType.RowItemInserted);
                RowStyle_Changed(this, e);
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            RowStyle aRowStyle = value as RowStyle;
            if (aRowStyle != null)
            {
                aRowStyle.RemoveChangedHandler(new RefreshHandler(RowStyle_Changed));
                aRowStyle.ClearParent();
                RefreshArgs e = new RefreshArgs(ItemChangeType.OneRowItemRemoved);
                RowStyle_Changed(this, e);
            }
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Replacing a style through the indexer moves the hook and the parent from the old style
        /// to the new one but raises no notice, unlike insert and remove.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            RowStyle anOldStyle = oldValue as RowStyle;
            if (anOldStyle != null)
            {
                anOldStyle.RemoveChangedHandler(new RefreshHandler(RowStyle_Changed));
                anOldStyle.ClearParent();
            }
            RowStyle aNewStyle = newValue as RowStyle;
            if (aNewStyle != null)
            {
                aNewStyle.AddChangedHandler(new RefreshHandler(RowStyle_Changed));
                aNewStyle.SetParent(this.aParent);
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        private void RowStyle_Changed(object sender, RefreshArgs e)
        {
            // Passes the original sender on, so listeners can tell which style changed.
            if (this.aChanged != null)
            {
                this.aChanged(sender, e);
            }
        }
    }
}
