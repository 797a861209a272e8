/*
 * Declares the callback type for a clicked row item and the enum telling which kind of data an
 * item style produces.
 */
namespace EvreRex
{
	#region RowItemClickedEventHandler
	public delegate void RowItemClickedEventHandler(object sender, RowItemClickedEventArgs args);
	#endregion

	#region RowItemType
	public enum RowItemType
	{
		RowItem = 0,
		RowItemText = 1,
		RowItemImage = 2,
		RowItemRectangle = 3,
		RowItemCheckBox = 4
	}
	#endregion
}
