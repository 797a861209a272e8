/*
 * Holds the item styles of one row style. It links each inserted style to this collection as owner
 * and subscribes to its changes, and unlinks and unsubscribes on removal and clear. Every item
 * change, and each insert, remove and clear, is passed on as RefreshArgs to the handlers
 * registered through AddChangedHandler. Replacing an element by index runs the remove step and
 * then the insert step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace EvreRex
{
    public class ItemStyles : CollectionBase
    {
        private RefreshHandler aChanged;
        internal RowStyle parentRowStyle;

        public ItemStyles()
            : base()
        {
        }

        public ItemStyles(RowStyle aParent)
            : base()
        {
            this.parentRowStyle = aParent;
        }

        public ItemStyles(RowStyle aParent, int capacity)
            : base(capacity)
        {
            this.parentRowStyle = aParent;
        }

        /// <summary>
        /// Synchronized locks on this instance, which serializes adding and removing handlers.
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

        public ItemStyle this[int index]
        {
            get
            {
                // An index out of range reads as null instead of throwing; the setter goes
                // straight to List and throws for a bad index.
                if (index >= 0 && index < this.List.Count)
                {
                    return this.List[index] as ItemStyle;
                }
                return null;
            }
            set
            {
                this.List[index] = value;
            }
        }

        internal void SetParent(RowStyle anStyleParent)
        {
            this.parentRowStyle = anStyleParent;
        }

        internal void ClearParent()
        {
            this.parentRowStyle = null;
        }

        public int Add(ItemStyle anItem)
        {
            return List.Add(anItem);
        }

        public virtual Boolean Contains(ItemStyle anItem)
        {
            return List.Contains(anItem);
        }

        public virtual int IndexOf(ItemStyle anItem)
        {
            return List.IndexOf(anItem);
        }

        public virtual void Insert(int index, ItemStyle anItem)
        {
            List.Insert(index, anItem);
        }

        public virtual void Remove(ItemStyle anItem)
        {
            List.Remove(anItem);
        }

        protected override void OnClear()
        {
            foreach (ItemStyle item in this.List)
            {
                if (item != null)
                {
                    // Removing a newly created delegate matches the one added, because delegates
                    // compare equal by target and method.
                    item.RemoveChangedHandler(new RefreshHandler(ItemStyle_Changed));
                    item.ClearOwner();
                }
            }
            base.OnClear();
            // CollectionBase calls OnClear before emptying the list, so handlers of
            // AllRowItemsRemoved can still see the old items.
            RefreshArgs e = new RefreshArgs(ItemChangeType.AllRowItemsRemoved);
            ItemStyle_Changed(this, e);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ItemStyle anItem = value as ItemStyle;
            // A null element is stored without any owner, subscription or notification.
            if (anItem != null)
            {
                anItem.AddChangedHandler(new RefreshHandler(ItemStyle_Changed));
                anItem.SetOwner(this);
                RefreshArgs e = new RefreshArgs(ItemChangeType.RowItemInserted);
                ItemStyle_Changed(this, e);
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ItemStyle anItem = value as ItemStyle;
            if (anItem != null)
            {
                anItem.RemoveChangedHandler(new RefreshHandler(ItemStyle_Changed));
                anItem.ClearOwner();
                RefreshArgs e = new RefreshArgs(ItemChangeType.OneRowItemRemoved);
                ItemStyle_Changed(this, e);
            }
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // A replacement therefore raises OneRowItemRemoved and then RowItemInserted.
            OnRemoveComplete(index, oldValue);
            OnInsertComplete(index, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Passes on the original sender, which is either the changed item style or this
        /// collection.
        /// </summary>
        private void ItemStyle_Changed(object sender, RefreshArgs e)
        {
            if (this.aChanged != null)
            {
                this.aChanged(sender, e);
            }
        }
    }
}
