/*
 * Keeps a typed list of Tool objects that owns its items: it subscribes to each tool's
 * PropertyChanged, and it unsubscribes and disposes tools when they are removed, replaced or
 * cleared. Inserts, removals, clears and any item property change are reported upward as one
 * PropertyChanged event on the collection. The event names come from Messages by numeric key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvreRex.ToolBar
{
    public class ToolCollection : CollectionBase, INotifyPropertyChanged
    {
        public int Add(Tool value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Subscription happens only after the insert succeeds, so a failed insert leaves no
        /// handler attached.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            ((Tool)this [index]).PropertyChanged += new PropertyChangedEventHandler(OnToolPropertyChanged);
            
            OnPropertyChanged(new PropertyChangedEventArgs(Messages.GetString(
-1161707400)));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnPropertyChanged(new PropertyChangedEventArgs(Messages.GetString(
-1161707402)));
        }
        
        /// <summary>
        /// Turns a change on any single tool into a change of the collection itself.
        /// </summary>
        private void OnToolPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(Messages.GetString(
-1161707431)));
        }

        public int IndexOf(Tool value) 
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, Tool value) 
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// List.Remove routes through OnRemove, which detaches and disposes the tool; a tool not in
        /// the list makes CollectionBase throw ArgumentException.
        /// </summary>
        public void Remove(Tool value) 
        {
            List.Remove(value);
        }

        public void RemoveAt(int index) 
        {
            Remove((Tool)this[index]);
        }
            
        /// <summary>
        /// Runs before the list is emptied, while the tools can still be enumerated, so each one is
        /// detached and disposed.
        /// </summary>
        protected override void OnClear()
        {
            foreach( Tool t in List )
            {
                t.PropertyChanged -= new PropertyChangedEventHandler(OnToolPropertyChanged);
                t.Dispose();
            }            
            
            base.OnClear();
        }
        
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            
            OnPropertyChanged(new PropertyChangedEventArgs(Messages.GetString(
-1161707438)));
        }
            
        /// <summary>
        /// The tool is detached and disposed before the base removal; once removed, the tool must
        /// not be used again.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            ((Tool)value).PropertyChanged -= new PropertyChangedEventHandler(OnToolPropertyChanged);
            ((Tool)value).Dispose();
            
            base.OnRemove(index, value);
        }
        
        public bool Contains(Tool value) 
        {
            return List.Contains(value);
        }
        
        public Tool this[int index]  
        {
            get  
            {
                // Valid indexes run from 0 to Count-1: with 3 tools, index 3 throws.
                if(index < 0 || index >= List.Count)
                    throw new ArgumentOutOfRangeException();
                    
                return ((Tool)List[index]);
            }
            set  
            { 
                if(index < 0 || index >= List.Count)
                    throw new ArgumentOutOfRangeException();
                    
                ((Tool)List[index]).PropertyChanged -= new PropertyChangedEventHandler(OnToolPropertyChanged);
                ((Tool)List[index]).Dispose();
                // Assigning through List raises CollectionBase's set hooks, not insert hooks, so
                // the new tool is subscribed here and only once.
                List[index] = value; 
                if(value != null)
                    value.PropertyChanged += new PropertyChangedEventHandler(OnToolPropertyChanged);
                OnPropertyChanged(new PropertyChangedEventArgs(Messages.GetString(
-1161707431)));
            }
        }
                
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }
}
