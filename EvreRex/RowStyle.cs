/*
 * Holds one row's layout settings: an unscaled height, a height limit value, a designer cursor
 * flag and an ItemStyles collection. Changes reach listeners through one RefreshHandler list. The
 * RowHeight, ItemStyles and ShowCursorInDesigner setters raise ContentChanged, and item style
 * notices arrive through ItemStyle_Changed and are raised again by RaiseChanged with this style as
 * sender. The parent TouchList is set and cleared by the RowStyles collection that holds the
 * style.
 */
using System.Runtime.CompilerServices;

namespace EvreRex
{
    /// <summary>
    /// Row height plus item styles. Item style changes are forwarded to this style's listeners with
    /// this RowStyle as sender.
    /// </summary>
    public class RowStyle
    {
        private RefreshHandler aChanged;
        private TouchList aParent;
        private string name;
        /// <summary>
        /// Unscaled height. RowHeight returns it scaled: 32 at a factor of 1.5 gives 48.
        /// </summary>
        private int aRowHeight = 32;
        private ItemStyles myItemStyles;
        private int aSelectTime = 150;
        private bool aShowCursorInDesigner = false;

        public RowStyle() : base()
        {
            myItemStyles = new ItemStyles(this);
            // The constructor hooks its own ItemStyles so their changes reach this style's
            // listeners.
            myItemStyles.AddChangedHandler(ItemStyle_Changed);
        }

        /// <summary>
        /// Synchronized locks this instance, so handlers added and removed at the same time do not
        /// lose one another.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void AddChangedHandler(RefreshHandler aHandler)
        {
            this.aChanged += aHandler;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RemoveChangedHandler(RefreshHandler aHandler)
        {
            this.aChanged -= aHandler;
        }

        internal void RaiseChanged(RefreshArgs e)
        {
            if (this.aChanged != null)
            {
                this.aChanged(this, e);
            }
        }

        /// <summary>
        /// Differs from RaiseChanged only in building its own ContentChanged arguments, and
        /// listeners get this style as sender.
        /// </summary>
        internal void RaiseContentChanged()
        {
            RefreshArgs e = new RefreshArgs(ItemChangeType.ContentChanged);
            if (this.aChanged != null)
            {
                this.aChanged(this, e);
            }
        }

        internal void SetParent(TouchList aParent)
        {
            this.aParent = aParent;
        }

        internal void ClearParent()
        {
            this.aParent = null;
        }

        private void ItemStyle_Changed(object sender, RefreshArgs e)
        {
            this.RaiseChanged(e);
        }

        public string Name
        {
            get { return name; }
            // Setting the name raises no change notice.
            set { name = value; }
        }

        virtual protected bool ShouldSerializeName()
        {
            return (this.name != null && this.name.Length > 0);
        }

        public int RowHeight
        {
            // Truncated after scaling: 30 at a factor of 1.25 gives 37.
            get { return (int)((float)aRowHeight * RowPanel.ScaleFactor.Height); }
            // Stores the value unscaled, so setting 32 and reading it back at a factor of 1.5
            // returns 48.
            set {
                this.aRowHeight = value;
                RaiseContentChanged();
            }
        }

        internal int GetHeightLimit()
        {
            // Shares the field named aSelectTime, default 150, with SetHeightLimit.
            return aSelectTime;
        }

        /// <summary>
        /// Raises no change notice, unlike the public setters.
        /// </summary>
        internal void SetHeightLimit(int value)
        {
            this.aSelectTime = value;
        }

        public ItemStyles ItemStyles
        {
            get { return myItemStyles; }
            set
            {
                // A null collection is stored as is. Only a non-null collection other than the
                // current one is hooked, so assigning the current one again adds no second
                // handler.
                if (value != null && value != myItemStyles)
                {
                    value.AddChangedHandler(ItemStyle_Changed);
                }
                myItemStyles = value;
                RaiseContentChanged();
            }
        }

        public bool ShowCursorInDesigner
        {
            get { return aShowCursorInDesigner; }
            set
            {
                this.aShowCursorInDesigner = value;
                RaiseContentChanged();
            }
        }
    }
}
