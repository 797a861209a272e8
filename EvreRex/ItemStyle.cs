/*
 * Base style for one item cell in a row: it keeps margins, background color, alignment, name and
 * data type, and works out the area an item may paint into from the parent RowStyle of its owning
 * ItemStyles. Appearance setters call RaiseContentChanged so RefreshHandler listeners registered
 * through AddChangedHandler hear of the change. SetOwner must be called before GetBounds, GetWidth
 * or GetHeight, because bounds are computed from the owner's row style on every call. Subclasses
 * override Paint and GetBoundsRect and use FillItemBackground for the background.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for ItemStyle.
	/// </summary>
	//***************************************************************************
	public class ItemStyle : IDisposable
	{
		internal string					displayMember = String.Empty;
		/// <summary>
		/// Never assigned in this class, so it holds the default Alignment value and is the
		/// baseline for ShouldSerializeAlignment and ResetName.
		/// </summary>
		private static Alignment		m_EAlignment;

		private	event RefreshHandler	m_ItemChanged;
		private ItemStyles				m_ItemStyles;
		/// <summary>
		/// Used only for hit testing by ContainsCoordinates and ContainsPoint; GetBounds computes
		/// its rectangle afresh and does not read this field.
		/// </summary>
		private Rectangle				m_RectBounds;
		private Color					m_BackgroundColor = Color.Transparent;

		/// <summary>
		/// Margins are stored unscaled; the properties multiply them by RowPanel.ScaleFactor on
		/// every read.
		/// </summary>
		private int						m_nMarginLeft	= 2;
		private int						m_nMarginRight	= 2;
		private int						m_nMarginTop	= 2;
		private int						m_nMarginBottom = 2;

		private	Alignment				m_EContAlignment = m_EAlignment;
		private	string					m_sName;
		private	RowItemType				m_EDataType;

		//**********************************************************************
		public ItemStyle()
		{
		}

		# region Event Registration
		//**********************************************************************
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void AddChangedHandler(RefreshHandler aHandler)
		{
			m_ItemChanged += aHandler;
		}

		//**********************************************************************
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void RemoveChangedHandler(RefreshHandler aHandler)
		{
			m_ItemChanged -= aHandler;
		}

		//**********************************************************************
		internal void RaiseChanged(RefreshArgs e)
		{
			if (m_ItemChanged != null)
			{
				m_ItemChanged(this, e);
			}
		}

		//**********************************************************************
		internal void RaiseContentChanged()
		{
			// Builds the ContentChanged args and raises directly; property setters use this path,
			// so an override of NotifyChanged is not invoked by them.
			RefreshArgs e = new RefreshArgs(ItemChangeType.ContentChanged);
			if (m_ItemChanged != null)
			{
				m_ItemChanged(this, e);
			}
		}

		#endregion

		//**********************************************************************
		internal void SetOwner(ItemStyles anItemStyles)
		{
			m_ItemStyles = anItemStyles;
		}

		//**********************************************************************
		internal void ClearOwner()
		{
			m_ItemStyles	= null;
		}

		//**********************************************************************
		internal Rectangle GetBounds()
		{
			return GetBoundsRect();
		}

		//**********************************************************************
		private void SetBounds(Rectangle aBounds)
		{
			m_RectBounds = aBounds;
		}

		//**********************************************************************
		internal int GetWidth()
		{
			return GetBounds().Width;
		}

		//**********************************************************************
		internal int GetHeight()
		{
			return GetBounds().Height;
		}

		//**********************************************************************
		public Color BackColor
		{
			get { return m_BackgroundColor; }
			set
			{
				m_BackgroundColor = value;
				RaiseContentChanged();
			}
		}

		//**********************************************************************
		public int MarginLeft
		{
			// Truncates after scaling: a stored 3 at ScaleFactor.Width 1.5 reads back as 4, not
			// the 3 just set.
			get { return (int)(this.m_nMarginLeft * RowPanel.ScaleFactor.Width); }
			set	
			{ 
				m_nMarginLeft = value;
				RaiseContentChanged();
			}
		}

		//**********************************************************************
		public int MarginRight
		{
			get 
			{ 
				return (int)(this.m_nMarginRight * RowPanel.ScaleFactor.Width); 
			}
			set 
			{ 
				m_nMarginRight = value;
				RaiseContentChanged();
			}
		}

		//**********************************************************************
		public int MarginTop
		{
			get { return (int)(this.m_nMarginTop * RowPanel.ScaleFactor.Height); }
			set	
			{ 
				m_nMarginTop = value;
				RaiseContentChanged();
			}
		}

		//**********************************************************************
		public int MarginBottom
		{
			get { return (int)(this.m_nMarginBottom * RowPanel.ScaleFactor.Height); }
			set	
			{ 
				m_nMarginBottom = value;
				RaiseContentChanged();
			}
		}
	
		//**********************************************************************
		public Alignment Alignment
		{
			get { return m_EContAlignment; }
			set { m_EContAlignment = value; RaiseContentChanged(); }
		}

		//**********************************************************************
		protected virtual bool ShouldSerializeAlignment()
		{ 
			// The designer writes Alignment out only when it differs from the static default.
			return m_EContAlignment != m_EAlignment;
		}

		//**********************************************************************
		protected virtual void ResetName()
		{ 
			// Puts the alignment back to the static default m_EAlignment.
			m_EContAlignment = m_EAlignment;
		}
		
		//**********************************************************************
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		//**********************************************************************
		public RowItemType DataType
		{
			get { return m_EDataType; }
			set { m_EDataType = value; }
		}
								
		//**********************************************************************
		internal bool ContainsCoordinates(int x, int y)
		{
			// Tests against m_RectBounds as set by SetBounds; it starts as an empty rectangle, so
			// no point is contained until bounds are set.
			return m_RectBounds.Contains(x,y);
		}

		//**********************************************************************
		internal bool ContainsPoint(Point aPoint)
		{
			return m_RectBounds.Contains(aPoint);
		}

		//**********************************************************************
		public virtual void Dispose()
		{
		}

		//**********************************************************************
		internal virtual void Paint(Graphics gr)
		{

		}

		
		//**********************************************************************
		internal virtual void NotifyChanged()
		{
			RefreshArgs e = new RefreshArgs(ItemChangeType.ContentChanged);
			
			RaiseChanged(e);
		}
		#region RTTI
		//**********************************************************************
		/// <summary>
		/// Returns the bounds of the total area that this Item is allowed to paint itself to
		/// </summary>
		protected virtual Rectangle GetBoundsRect()
		{
			// Throws NullReferenceException if SetOwner has not been called or ClearOwner has run,
			// since the owner supplies the row style.
			RowStyle rs = m_ItemStyles.parentRowStyle;

			// Width comes from the row style's GetHeightLimit() and height from its RowHeight,
			// each less the scaled margins; for example a limit of 100 and RowHeight 20 with all
			// margins 2 at scale 1 give a 96 by 16 rectangle at (2, 2).
			int iRectWidth = rs.GetHeightLimit() - MarginLeft - MarginRight;
			int iRectHeight = rs.RowHeight - MarginTop - MarginBottom;

			// Margins larger than the row would give a negative size, so each dimension is clamped
			// to zero.
			if (iRectWidth < 0)
			{
				iRectWidth = 0;
			}
			if (iRectHeight < 0)
			{
				iRectHeight = 0;
			}

			return new Rectangle(MarginLeft, MarginTop, iRectWidth, iRectHeight);
		}
		#endregion


		# region Drawing Helpers
		//**********************************************************************
		protected void FillItemBackground(Graphics gr, Rectangle bounds)
		{
			// Transparent, the default, means no fill at all, so nothing is drawn until BackColor
			// is set to another color.
			if (!m_BackgroundColor.Equals(Color.Transparent))
			{
				SolidBrush brushBack = new SolidBrush(m_BackgroundColor);
				try
				{
					gr.FillRectangle(brushBack, bounds);
				}
				finally
				{
					if (brushBack != null)
					{
						brushBack.Dispose();
					}
				}
			}
		}

		//**********************************************************************
		protected void FillItemBackground(Graphics gr, Rectangle rect, int anOffsetY)
		{
			// rect is a copy, so shifting it by the row's vertical offset leaves the caller's
			// rectangle unchanged.
			rect.Y += anOffsetY;
			this.FillItemBackground(gr, rect);
		}

		#endregion
	}
}
