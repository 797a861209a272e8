/*
 * Keeps a typed list of TImage items and relays their change notifications. It subscribes to each
 * item's PropertyChanged as the item enters and forwards those events with the item as sender.
 * After inserts, removals and clears it raises its own event with itself as sender. Removed items
 * are unsubscribed and disposed.
 */
using System;
using System.ComponentModel;


namespace EvreRex {
	public class TImageCollection : System.Collections.CollectionBase, INotifyPropertyChanged {
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) 
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
	
		#endregion



		public TImageCollection() {
		}


		#region Public members
   
		public int Add(TImage value) {
			return List.Add(value);
		}
  
		public int IndexOf(TImage value) {
			return List.IndexOf(value);
		}
  
		public void Insert(int index, TImage value) {
			List.Insert(index, value);
		}
  
		public bool Contains(TImage value) {
			return List.Contains(value);
		}
  
		public TImage this[int index] {
			get  {
				if (index >= 0 && index < List.Count)
					return (TImage)List[index];  
  
				throw new ArgumentOutOfRangeException();
			}
			set { 
				if (index >= 0 && index < List.Count) {
					// Replacement is done as insert then remove. OnInsertComplete hooks and
					// announces the new item, and OnRemoveComplete unhooks and disposes the old
					// one, which Insert shifted to index + 1. Assigning the same instance does
					// nothing.
					if (List[index] != (object)value) {
						List.Insert(index, value);
						List.RemoveAt(index + 1);
					}
				} else  
					throw new ArgumentOutOfRangeException();
			} 
		} 
  
		#endregion 


		#region Overridden Members
   
		/// <summary>
		/// Runs before the list is emptied, so the items can still be enumerated; they are
		/// unhooked, but disposed only on Windows CE.
		/// </summary>
		protected override void OnClear() {
			foreach (TImage ti in List) {
				if (ti != null) {
					ti.PropertyChanged -= new PropertyChangedEventHandler(this.Child_PropertyChanged);
					if (Environment.OSVersion.Platform == PlatformID.WinCE)
					if (ti != null) ti.Dispose();
				}
			}

			base.OnClear();

			PropertyChangedEventArgs pEvent = 
				new PropertyChangedEventArgs(Messages.GetString(1082319219));
			Child_PropertyChanged(this, pEvent);

		}  
   
		protected override void OnInsertComplete(int index, Object value) {
			TImage ti = value as TImage;
   
			if (ti != null) {
				ti.PropertyChanged += new PropertyChangedEventHandler(this.Child_PropertyChanged);
				
				PropertyChangedEventArgs pEvent = 
					new PropertyChangedEventArgs(Messages.GetString(1082319173));
				Child_PropertyChanged(this, pEvent);
			}
			
			base.OnInsertComplete(index, value);
		}  
  
  
		/// <summary>
		/// Disposes the removed item, so callers must not use it after removing it.
		/// </summary>
		protected override void OnRemoveComplete(int index, Object value) {
			TImage ti = value as TImage;
   
			if (ti != null) {
				ti.PropertyChanged -= new PropertyChangedEventHandler(this.Child_PropertyChanged);
				
				if (ti != null) ti.Dispose();
				
				PropertyChangedEventArgs pEvent = 
					new PropertyChangedEventArgs(Messages.GetString(1082319198));
				Child_PropertyChanged(this, pEvent);
			}
			
			base.OnRemoveComplete(index, value);
		}  
   
		/// <summary>
		/// Passes the original sender through, so listeners can tell an item's own change from one
		/// raised by the collection.
		/// </summary>
		void Child_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (PropertyChanged != null)
				PropertyChanged(sender, e);
		}  
   
		#endregion 
	}
}
