/*
 * A component that owns a TImageCollection and re-raises the PropertyChanged events that
 * collection emits, whether from the collection itself or relayed from its items. One subscription
 * on the list therefore covers both.
 */
using System.ComponentModel;


namespace EvreRex 
{
	public class TImageList : 
		System.ComponentModel.Component, INotifyPropertyChanged {
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) 
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			if (PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		#endregion


		#region Images Property. 
  
		private TImageCollection m_Images;  
  
        public TImageCollection Images { 
            get { return m_Images; } 
            // Unhooks the previous collection before subscribing to the new one, so the old
            // collection's events stop reaching this list.
            set { 
            	if (m_Images != null) { 
					m_Images.PropertyChanged -= new PropertyChangedEventHandler(this.Child_PropertyChanged);
            	} 
				m_Images = value; 
				m_Images.PropertyChanged += new PropertyChangedEventHandler(this.Child_PropertyChanged);
            } 
        } 
        #endregion


		public TImageList() {
			m_Images = new TImageCollection();
			m_Images.PropertyChanged += new PropertyChangedEventHandler(this.Child_PropertyChanged);
		}
  
	}
}
