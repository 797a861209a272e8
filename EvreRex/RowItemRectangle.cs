/*
 * Holds a rectangle cell with no data of its own: it only sets its type, and its look comes
 * entirely from ItemStyleRectangle.
 */
namespace EvreRex
{
    public class RowItemRectangle : RowItem
    {
        public RowItemRectangle()
            : base()
        {
            this.SetDataType(RowItemType.RowItemRectangle);
        }
    }
}
