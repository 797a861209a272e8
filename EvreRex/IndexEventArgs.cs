/*
 * Event data for a change from one index to another, carrying both indices and a Cancel flag that
 * a handler can set to ask the raiser to drop the change.
 */
using System;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for IndexEventArgs.
	/// </summary>
	//***************************************************************************
	public class IndexEventArgs : EventArgs
	{
		/// <summary>
		/// Internal rather than private, so code in the same assembly can change the indices after
		/// construction.
		/// </summary>
		internal int		m_nOldIndex;
		internal int		m_nNewIndex;
		public bool			Cancel;

		//**********************************************************************
		public IndexEventArgs(int  nOldIndex, int nNewIndex)
		{
			m_nOldIndex	= nOldIndex;
			m_nNewIndex	= nNewIndex;
		}
		
		//**********************************************************************
		public int OldIndex
		{
			get { return m_nOldIndex; }
		}

		//**********************************************************************
		public int NewIndex
		{
			get { return m_nNewIndex; }
		}
	}
}
