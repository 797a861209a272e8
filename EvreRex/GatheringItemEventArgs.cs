/*
 * Event data for one row while its item is being gathered: the constructor fixes the row index,
 * the row's ItemStyle and whether the row is selected, and a handler hands back the RowItem
 * through the settable Item property.
 */
using System;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for GatheringItemEventArgs.
	/// </summary>
	//***************************************************************************
	public class GatheringItemEventArgs : EventArgs
	{
		int				m_nRowIndex;
		ItemStyle		m_RowItemStyle;
		bool			m_bSelectedRow;
		/// <summary>
		/// Stays null until a handler assigns Item, because the constructor never sets it, so
		/// readers must be ready for null.
		/// </summary>
		RowItem			m_Item;

		//**********************************************************************
		public GatheringItemEventArgs(int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
		{
			m_nRowIndex			= aRowIndex;
			m_RowItemStyle		= aRowItemStyle;
			m_bSelectedRow		= anIsSelectedRow;
		}

		//**********************************************************************
		public int RowIndex
		{
			get { return m_nRowIndex; }
		}

		//**********************************************************************
		public ItemStyle RowItemStyle
		{
			get { return m_RowItemStyle; }
		}

		//**********************************************************************
		public bool IsSelectedRow
		{
			get { return m_bSelectedRow; }
		}

		//**********************************************************************
		public RowItem Item
		{
			get { return m_Item; }
			set { m_Item = value; }
		}
		
	}
}
