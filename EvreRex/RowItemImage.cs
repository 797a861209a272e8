/*
 * Holds an image cell that refers to an image by list and index.
 */
using System.ComponentModel;

namespace EvreRex
{
    public class RowItemImage : RowItem
    {
        private TImageList aTImageList;
        private int aImageIndex;

        public RowItemImage()
            : base()
        {
            this.SetDataType(RowItemType.RowItemImage);
        }

        public RowItemImage(TImageList aTImageList, int anImageIndex)
            : this()
        {
            // Sets the fields directly, so construction raises no change event.
            this.aTImageList = aTImageList;
            this.aImageIndex = anImageIndex;
        }

        public TImageList TImageList
        {
            get { return this.aTImageList; }
            // This setter raises no PropertyChanged; only ImageIndex does.
            set { this.aTImageList = value; }
        }

        public int ImageIndex
        {
            get { return this.aImageIndex; }
            set
            {
                this.aImageIndex = value;
                base.OnPropertyChanged(this, new PropertyChangedEventArgs("ImageIndex"));
            }
        }
    }
}
