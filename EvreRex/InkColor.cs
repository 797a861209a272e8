/*
 * Holds four colors that start out as Color.Empty and reports each assignment through
 * INotifyPropertyChanged, so bound listeners can refresh. Each setter stores the value and then
 * raises PropertyChanged with the matching property name, even when the new value equals the old
 * one.
 */
using System.ComponentModel;
using System.Drawing;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for InkColor.
	/// </summary>
	//***************************************************************************
	public class InkColor : INotifyPropertyChanged
	{
		/// <summary>
		/// Backing delegate for the explicit PropertyChanged accessors; it stays null while nobody
		/// is subscribed.
		/// </summary>
		PropertyChangedEventHandler	m_PropertyChangedEvent;

		/// <summary>
		/// Color.Empty marks a color that was never set, and ToString tests Color2 and Color3
		/// against it.
		/// </summary>
		Color m_Color1 = System.Drawing.Color.Empty;
		Color m_Color2 = System.Drawing.Color.Empty;
		Color m_Color3 = System.Drawing.Color.Empty;
		Color m_Color4 = System.Drawing.Color.Empty;

		//**********************************************************************
		public InkColor()
		{
		}

		# region implementation of INotifyPropertyChanged

		//**********************************************************************
		public event PropertyChangedEventHandler PropertyChanged 
		{
			add		{ m_PropertyChangedEvent += value; }
			remove	{ m_PropertyChangedEvent -= value; }
		}

		//**********************************************************************
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) 
		{
			// The null check skips raising when there are no subscribers, since invoking a null
			// delegate would throw.
			if (m_PropertyChangedEvent != null) 
			{
				m_PropertyChangedEvent(this, e);
			}
		}

		#endregion

		//**********************************************************************
		public Color Color1
		{
			get { return m_Color1; }
			set
			{ 
				m_Color1 = value;
				// The name string must match the property name exactly or bound listeners will not
				// pick up the change; the same holds for Color2 to Color4.
				OnPropertyChanged(new PropertyChangedEventArgs("Color1"));
			}
		}

		//**********************************************************************
		public Color Color2
		{
			get { return m_Color2; }
			set
			{ 
				m_Color2 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color2"));
			}
		}

		//**********************************************************************
		public Color Color3
		{
			get { return m_Color3; }
			set
			{ 
				m_Color3 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color3"));
			}
		}

		//**********************************************************************
		public Color Color4
		{
			get { return m_Color4; }
			set
			{ 
				m_Color4 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color4"));
			}
		}

		//**********************************************************************
		public override string ToString()
		{
			if (this.m_Color2.Equals(System.Drawing.Color.Empty)
				|| this.m_Color3.Equals(System.Drawing.Color.Empty)
				)
			{
				return string.Empty;
			}

			return string.Empty;
		}
	}
}
