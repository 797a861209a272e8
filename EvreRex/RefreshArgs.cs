using System;

namespace EvreRex
{
	/// <summary>
	/// Handles a change of a style or of a collection of styles or rows.
	/// </summary>
	internal delegate void RefreshHandler(object sender, RefreshArgs e);

	/// <summary>
	/// Tells what changed.
	/// </summary>
	internal class RefreshArgs : EventArgs
	{
		private ItemChangeType changeType;

		public RefreshArgs(ItemChangeType changeType)
		{
			this.changeType = changeType;
		}
	}
}
