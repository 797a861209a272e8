/*
 * Holds TImage items in a CollectionBase list and merges both membership changes and item changes
 * into one PropertyChanged stream. Items added through Add or Insert are subscribed in
 * OnInsertComplete, and removed items are unsubscribed in OnRemoveComplete. Each of these raises
 * "ImageCollection" with the collection as sender. Changes inside an item are forwarded unchanged,
 * with the TImage as sender and its own property name. Removing an item through this class also
 * disposes it.
 */
using System.ComponentModel;
namespace EvreRex.ToolBar
{

    public class TImageCollection : System.Collections.CollectionBase, INotifyPropertyChanged
    {
        #region result handlers

        private event PropertyChangedEventHandler mohPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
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

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (mohPropertyChanged != null)
            {
                mohPropertyChanged(this, e);
            }
        }

        #endregion result handlers

        #region Public Methods

        public int Add(TImage value)
        {
            return List.Add(value);
        }

        public int IndexOf(TImage value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, TImage value)
        {
            List.Insert(index, value);
        }

        public void Remove(TImage value)
        {
            // The item is disposed before it leaves the list, so a caller must not keep using a
            // TImage after removing it. List.Remove then triggers OnRemoveComplete, which
            // unsubscribes the item and notifies listeners.
            value.Dispose();
            List.Remove(value);
        }

        public void RemoveAt(int index)
        {
            // Goes through the indexer for its range check and through Remove so the item is
            // disposed as well.
            Remove(this[index]);
        }

        public void Clear()
        {
            // Walks from the end so each RemoveAt leaves the lower indexes in place. Every item is
            // disposed and raises its own "ImageCollection" event. This method hides
            // CollectionBase.Clear; called through a base reference, that method runs OnClear
            // instead and disposes nothing.
            for (int i = List.Count - 1; i >= 0; i--)
            {
                RemoveAt(i);
            }
        }
    
        #endregion Public Methods

        #region Public Properties

        public bool Contains(TImage value)
        {
            return (List.Contains(value));
        }

        public TImage this[int index]
        {
            get
            {
                // check the range on indexes
                if (index < 0 || index >= List.Count)
                {
                    throw (new System.ArgumentOutOfRangeException());
                }

                return ((TImage)(List[index]));
            }

            set
            {
                // check the range on inxes
                if (index < 0 || index >= List.Count)
                {
                    throw (new System.ArgumentOutOfRangeException());
                }

                // Direct replacement does not call OnInsertComplete, so the new item is
                // subscribed here and the old one is unsubscribed and disposed.
                TImage oldItem = (TImage)(List[index]);
                List[index] = value;
                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= new PropertyChangedEventHandler(HandlePropertyChanged);
                    // Assigning the same object back keeps it alive. It is unsubscribed here and
                    // resubscribed below, so it ends up with exactly one handler. No
                    // "ImageCollection" event is raised for a replacement.
                    if (!ReferenceEquals(oldItem, value))
                    {
                        oldItem.Dispose();
                    }
                }
                if (value != null)
                {
                    value.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
                }
            }
        }

        #endregion  Public Properties

        protected override void OnClear()
        {
            // detach to the events
            foreach (TImage currentItem in List)
            {
                if (currentItem != null)
                {
                    currentItem.PropertyChanged -= new PropertyChangedEventHandler(HandlePropertyChanged);
                }
            }

            base.OnClear();

            // exam notify the control that the collection has changed
            {
                // CollectionBase calls OnClear before it empties the list, so this notification
                // reaches listeners while the items are still present.
                PropertyChangedEventArgs currentPropertyChangedEvent = new PropertyChangedEventArgs("ImageCollection");
                HandlePropertyChanged(this, currentPropertyChangedEvent);
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            TImage currentItem = value as TImage;

            if (currentItem != null)
            {
                currentItem.PropertyChanged += new PropertyChangedEventHandler(HandlePropertyChanged);
                PropertyChangedEventArgs currentPropertyChangedEvent = new PropertyChangedEventArgs("ImageCollection");
                HandlePropertyChanged(this, currentPropertyChangedEvent);
            }

            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            TImage currentItem = value as TImage;

            if (currentItem != null)
            {
                currentItem.PropertyChanged -= new PropertyChangedEventHandler(HandlePropertyChanged);
                PropertyChangedEventArgs currentPropertyChangedEvent = new PropertyChangedEventArgs("ImageCollection");
                HandlePropertyChanged(this, currentPropertyChangedEvent);
            }

            base.OnRemoveComplete(index, value);
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (mohPropertyChanged != null)
            {
                // Passes the original sender through, so listeners can tell an item change (TImage
                // sender) from a membership change (collection sender).
                mohPropertyChanged(sender, e);
            }
        }
    }
}
