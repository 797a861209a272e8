/*
 * Shared enumerations, delegate types and one interface for the touch list: animation direction,
 * background kinds, what changed on an item, how a selection was made, and the contract through
 * which a row item is filled for a row index and item style.
 */
namespace EvreRex
{
	#region Enumerations
	public enum AnimationDirection
	{
		None = 0,
		LeftToRight = 1,
		RightToLeft = 2
	}

	public enum BackgroundType
	{
		Image = 0,
		StaticBackgroundImage = 1,
		Solid = 2,
		Gradient = 3,
		Transparent = 4
	}

	public enum ItemChangeType
	{
		DimensionsChanged = 0,
		ContentChanged = 1,
		NoVisualChanged = 2,
		AllRowItemsRemoved = 3,
		RowItemInserted = 4,
		OneRowItemRemoved = 5
	}

	public enum SelectionType
	{
		ByMouse = 0,
		ByKeyboard = 1,
		ByDeveloper = 2,
		ByDataBindingPositionChanged = 3,
		/// <summary>
		/// TouchListLite passes Unknown when a selection is set through SelectedItemIndex.
		/// </summary>
		Unknown = 4
	}
	#endregion

	#region Delegates
	public delegate void GatheringItemEventHandler(object sender, GatheringItemEventArgs args);

	public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs args);
	#endregion

	#region Interfaces
	public interface IGatheringItem
	{
		/// <summary>
		/// The item comes back through the out parameter, so every path of an implementation must
		/// assign anItem before returning.
		/// </summary>
		void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow);
	}
	#endregion
}
