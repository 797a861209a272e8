/*
 * Serves as the base for the data of one cell in a row. It holds a type tag that subclasses set in
 * their constructors, the ItemStyle used to draw it, and a free Tag. PropertyChanged is backed by
 * a private event whose add and remove run under a lock on the instance, and subclasses raise it
 * through OnPropertyChanged. By default an item is neither clickable nor editable, HandleClick
 * reports the click as unhandled, and Dispose does nothing.
 */
using System;
using System.ComponentModel;

namespace EvreRex

{
    public class RowItem : INotifyPropertyChanged, IDisposable
    {
        private event PropertyChangedEventHandler Changed;
        private RowItemType aType;
        private ItemStyle aItemStyle;
        public object Tag;

        public RowItem()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                lock (this)
                {
                    this.Changed += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.Changed -= value;
                }
            }
        }

        /// <summary>
        /// Raises the event with the given sender; nothing happens when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            if (this.Changed != null)
            {
                this.Changed(sender, e);
            }
        }

        public RowItemType DataType
        {
            get { return this.aType; }
        }

        internal void SetDataType(RowItemType aType)
        {
            this.aType = aType;
        }

        internal ItemStyle GetItemStyle()
        {
            return this.aItemStyle;
        }

        internal void SetItemStyle(ItemStyle aStyle)
        {
            this.aItemStyle = aStyle;
        }

        virtual public void Dispose()
        {
        }

        virtual internal Boolean IsClickable()
        {
            return false;
        }

        virtual internal bool IsEditable()
        {
            return false;
        }

        /// <summary>
        /// Overrides return true when they have handled the click.
        /// </summary>
        virtual internal bool HandleClick()
        {
            return false;
        }
    }
}
