/*
 * Shows a scrollable, touch-style list by hosting a docked RowPanel (listCore) that holds rows,
 * scrolling, selection and drawing, while this control forwards most display properties to it and
 * re-raises its events. Rows are kept as a cache: bindings and reloads clear it and set only a row
 * count, and CreateRow builds a row on request from the normal or selected RowStyle, taking item
 * values from a bound data source, the GatheringItemEvent or the GatheringManager. Binding goes
 * through a CurrencyManager from the BindingContext. Its list changes add, refresh, delete or
 * rebuild cached rows, its position and the list selection update each other, and check box edits
 * are written back to the bound property. The constructor order matters: component setup and scale
 * come first, then RowStyles, then listCore, which takes those styles, then the binding delegates
 * that cleanDataSource attaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ListCanvas = RowPanel;

namespace EvreRex
{
    public class TouchList : UserControl
    {
        private RowStyle rsr1=new RowStyle();
        private RowStyle rsr2=new RowStyle();
        internal ListCanvas listCore;
        private IContainer components;

        public TouchList()
        {
            InitializeComponent();
            // ScaleFactor is static on RowPanel, so the ratio computed for this control applies to
            // every RowPanel in the process. It is read after InitializeComponent because the Dpi
            // scale mode set there decides what CurrentAutoScaleDimensions reports.
            ListCanvas.ScaleFactor = getAutoScaleRatio();
            _rowStyles = new RowStyles(this);
            // Any change to the style collection repaints the list later through Invalidate. On
            // Windows CE this handler does nothing, so a redraw there needs ForceRefresh or a
            // reload.
            _rowStyles.AddChangedHandler(new RefreshHandler((sender, e) =>
            {
                if (Environment.OSVersion.Platform != System.PlatformID.WinCE)
                {
                    listCore.Invalidate();
                }
            }));
            // listCore is created after _rowStyles because it is handed that collection as its
            // RowStyleList.
            initializePrimaryEventsVS();
            // Builds the binding delegates once, so that cleanDataSource can later detach the same
            // instances it attached.
            InitializeDataBinding();
        }

        /// <summary>
        /// Backing delegate for SelectedIndexChanged. It is a plain field so that
        /// fireSelectedIndexChangedEvent can test it for subscribers before building the event
        /// arguments.
        /// </summary>
        private SelectedIndexChangedEventHandler SelectedIndexChangedEventHandlerList;
        public event SelectedIndexChangedEventHandler SelectedIndexChanged
        {
            add { SelectedIndexChangedEventHandlerList += value; }
            remove { SelectedIndexChangedEventHandlerList -= value; }
        }
        /// <summary>
        /// Raised from _pb_SelectedIndexChanged whenever listCore reports a new selection. It
        /// passes on the SelectionType that listCore gave, for example ByDeveloper or
        /// ByDataBindingPositionChanged.
        /// </summary>
        private void fireSelectedIndexChangedEvent(SelectionType aSelection)
        {
            if (SelectedIndexChangedEventHandlerList != null)
            {
                SelectedIndexChangedEventArgs sicEA = new SelectedIndexChangedEventArgs(aSelection);
                SelectedIndexChangedEventHandlerList(this, sicEA);
            }
        }

        /// <summary>
        /// Having any subscriber here changes how items are built: CreateItemForStyle then asks
        /// this event for items the data source does not cover, and GatheringManager is not
        /// consulted.
        /// </summary>
        private GatheringItemEventHandler GatheringItemEventHandlerList;
        public event GatheringItemEventHandler GatheringItemEvent
        {
            add { GatheringItemEventHandlerList += value; }
            remove { GatheringItemEventHandlerList -= value; }
        }
        private void fireGatheringItemEvent(GatheringItemEventArgs e)
        {
            if (GatheringItemEventHandlerList != null)
            {
                GatheringItemEventHandlerList(this, e);
            }
        }

        public event System.EventHandler EnterKeyPressed;
        /// <summary>
        /// Called when listCore raises its enter-pressed event, which is wired in
        /// initializePrimaryEventsVS.
        /// </summary>
        internal virtual void RaiseEnterKeyPressed()
        {
            if (EnterKeyPressed != null)
            {
                EnterKeyPressed(this, EventArgs.Empty);
            }
        }

        public event System.EventHandler SelectedItemPressed;
        /// <summary>
        /// Raised when listCore reports its item-reselected event, through _pb_SelectedItemPressed.
        /// </summary>
        protected virtual void OnSelectedItemPressed()
        {
            if (SelectedItemPressed != null)
            {
                SelectedItemPressed(this, EventArgs.Empty);
            }
        }

        public event RowItemClickedEventHandler RowItemClicked;
        protected virtual void OnRowItemClicked(RowItemClickedEventArgs args)
        {
            if (RowItemClicked != null)
            {
                RowItemClicked(this, args);
            }
        }

        /// <summary>
        /// The value lives in listCore and is read back from it on every get. This getter and
        /// setter use listCore's horizontal gesture offset, and the VGA property below uses the
        /// vertical one.
        /// </summary>
        public int MouseMoveTimeThresholdQVGA
        {
            get { return listCore.GetGestureOffsetX(); }
            set { listCore.SetGestureOffsetX(value); }
        }

        public int MouseMoveTimeThresholdVGA
        {
            get { return listCore.GetGestureOffsetY(); }
            set { listCore.SetGestureOffsetY(value); }
        }

        public Boolean UseGradientBackground
        {
            get { return listCore.GetUseGradientBackground(); }
            set { listCore.SetUseGradientBackground(value); }
        }
        /// <summary>
        /// Follows the Windows Forms ShouldSerialize convention: the designer writes this property
        /// only when gradient background is off.
        /// </summary>
        protected bool ShouldSerializeUseGradientBackground()
        {
            return !listCore.GetUseGradientBackground();
        }

        public GradientFill.FillDirection BackgroundFillDirection
        {
            get { return listCore.GetGradientDirection(); }
            set { listCore.SetGradientDirection(value); }
        }
        /// <summary>
        /// Written to designer code unless the direction is LeftToRight.
        /// </summary>
        protected bool ShouldSerializeBackgroundFillDirection()
        {
            return !(this.BackgroundFillDirection == GradientFill.FillDirection.LeftToRight);
        }

        public Color BackgroundStartColor
        {
            get { return listCore.GetGradientStartColor(); }
            set { listCore.SetGradientStartColor(value); }
        }

        public Color BackgroundEndColor
        {
            get { return listCore.GetGradientEndColor(); }
            set { listCore.SetGradientEndColor(value); }
        }

        public InkColor CursorGradientBackground
        {
            get
            {
                return listCore.GetInkColor();
            }
            set
            {
                listCore.SetInkColor(value);
                listCore.Invalidate();
            }
        }
        /// <summary>
        /// Written to designer code only when listCore holds an ink color instance.
        /// </summary>
        protected virtual bool ShouldSerializeCursorGradientBackground()
        {
            if (listCore.GetInkColor() == null)
            {
                return false;
            }
            return true;
        }

        public Boolean UseGradientCursor
        {
            get { return listCore.GetUseGradientCursor(); }
            set
            {
                listCore.SetUseGradientCursor(value);
                listCore.Invalidate();
            }
        }
        /// <summary>
        /// Written to designer code only when the gradient cursor is off.
        /// </summary>
        protected bool ShouldSerializeUseGradientCursor()
        {
            return !(listCore.GetUseGradientCursor());
        }

        public int CursorRadius
        {
            // GetScale is cast to int, so any fractional part is truncated, for example 4.7 reads
            // back as 4. Only nonzero values are written to designer code.
            get { return (int)listCore.GetScale(); }
            set
            {
                listCore.SetScale(value);
                listCore.Invalidate();
            }
        }
        protected bool ShouldSerializeCursorRadius()
        {
            return !(this.CursorRadius.Equals(0));
        }

        public String NoDataText
        {
            get { return listCore.GetMessage(); }
            set { listCore.SetMessage(value); }
        }
        protected bool ShouldSerializeNoDataText()
        {
            // The text is written to designer code unless it is exactly "<no data>". The
            // comparison is case-sensitive.
            return !this.NoDataText.Equals("<no data>");
        }

        public IVScrollBar VScrollBar
        {
            get { return listCore.GetScrollBar(); }
            set { listCore.SetScrollBar(value); }
        }
        /// <summary>
        /// Never written to designer code, so a scroll bar must be assigned in code at run time.
        /// </summary>
        protected bool ShouldSerializeVScrollBar()
        {
            return false;
        }

        public Boolean SeparatorEnabled
        {
            get { return listCore.GetShowDividers(); }
            set
            {
                listCore.SetShowDividers(value);
                listCore.Invalidate();
            }
        }
        /// <summary>
        /// initializePrimaryEventsVS turns dividers on, so only the off state needs to be written
        /// to designer code.
        /// </summary>
        protected bool ShouldSerializeSeparatorEnabled()
        {
            return !this.SeparatorEnabled;
        }

        public Color SeparatorColor
        {
            get { return listCore.GetDividerColor(); }
            set
            {
                listCore.SetDividerColor(value);
                listCore.Invalidate();
            }
        }

        public Bitmap BackgroundImage
        {
            get { return listCore.GetBackgroundImage(); }
            set
            {
                listCore.SetBackgroundImage(value);
                listCore.Invalidate();
            }
        }

        public static Bitmap StaticBackgroundImage;

        public Rows Rows
        {
            get
            {
                return listCore.GetRows();
            }
        }

        public int AllRowsCount
        {
            get { return listCore.GetRowCount(); }
            set { listCore.SetRowCount(value); }
        }

        /// <summary>
        /// The row count is written to designer code only when it is positive. A bound data source
        /// replaces it anyway when cleanDataSource runs.
        /// </summary>
        protected virtual bool ShouldSerializeAllRowsCount()
        {
            return this.listCore.GetRowCount() > 0;
        }

        public Boolean OverScrollingEnabled
        {
            get { return listCore.GetAllowOverscroll(); }
            set { listCore.SetAllowOverscroll(value); }
        }
        protected virtual bool ShouldSerializeOverScrollingEnabled()
        {
            return !this.OverScrollingEnabled;
        }

        /// <summary>
        /// Fallback source of row items. It is used only when the data source does not supply the
        /// item and GatheringItemEvent has no subscribers.
        /// </summary>
        public IGatheringItem GatheringManager;

        /// <summary>
        /// Created in the constructor and never reassigned. It is shared by reference with
        /// listCore.RowStyleList, so both always see the same styles.
        /// </summary>
        private RowStyles _rowStyles;

        public RowStyles RowStyles
        {
            get
            {
                return this._rowStyles;
            }
        }
        protected virtual bool ShouldSerializeRowStyles()
        {
            // Because _rowStyles is set in the constructor and has no setter, this returns true
            // for every constructed control.
            return !(this.RowStyles == null);
        }

        public System.Drawing.Color ScrollBarColor
        {
            get { return listCore.GetScrollBarColor(); }
            set { listCore.SetScrollBarColor(value); }
        }
        protected virtual bool ShouldSerializeScrollBarColor()
        {
            return !System.Drawing.Color.DarkGray.Equals(this.ScrollBarColor);
        }

        /// <summary>
        /// The getter reports listCore's total height, while the setter scrolls by the given
        /// offset, so a value read and then written back does not restore a scroll position.
        /// </summary>
        public int ScrollBarValue
        {
            get
            {
                return listCore.GetTotalHeight();
            }
            set
            {
                listCore.ScrollByOffset(value);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return listCore.GetSelectedIndex();
            }
            // The index is read back from listCore rather than reusing value, so SelectRow gets
            // whatever listCore actually stored. The selection is refreshed on screen and reported
            // as ByDeveloper.
            set
            {
                listCore.SetSelectedIndex(value);
                this.SelectIndex(listCore.GetSelectedIndex(), true, SelectionType.ByDeveloper);
            }
        }

        /// <summary>
        /// Same steps as the SelectedIndex setter, but SelectRow is told not to refresh the
        /// control.
        /// </summary>
        public void SetSelectedIndexWithoutRefresh(int value)
        {
            listCore.SetSelectedIndex(value);
            this.SelectIndex(listCore.GetSelectedIndex(), false, SelectionType.ByDeveloper);
        }

        /// <summary>
        /// Raw access to listCore's index without calling SelectRow. The data binding position
        /// handler uses the setter first and then selects through SelectIndex.
        /// </summary>
        internal int GetSelectedIndexValue()
        {
            return listCore.GetSelectedIndex();
        }

        internal void SetSelectedIndexValue(int value)
        {
            listCore.SetSelectedIndex(value);
        }

        /// <summary>
        /// TotalRows is saved before Rows.Clear and written back afterwards, so only the cached
        /// rows are dropped and the list keeps its length. The rows are rebuilt by CreateRow on the
        /// next draw, and RedrawNow paints at once rather than waiting for a paint message.
        /// </summary>
        public void ReloadData()
        {
            int _allRows = this.listCore.TotalRows;
            this.Rows.Clear();
            this.listCore.TotalRows = (_allRows);
            this.JumpToTheTop();
            listCore.RedrawNow();
        }

        public void ReloadData(AnimationDirection aDirection)
        {
            // AnimationDirection.None takes the plain reload path with an immediate redraw. Any
            // other direction uses the same clearing steps and then a slide animation.
            if (aDirection == AnimationDirection.None)
            {
                this.ReloadData();
                return;
            }
            int _allRows = this.listCore.TotalRows;
            this.Rows.Clear();
            this.listCore.TotalRows = (_allRows);
            this.JumpToTheTop();
            listCore.AnimateSlide(aDirection);
        }
        public void ReloadData(AnimationDirection aDirection, Rows aRows)
        {
            // A different Rows object replaces the cached rows in listCore. If the same object is
            // passed in, its rows and their items are kept as they are. In both cases the count
            // becomes aRows.Count.
            if (!object.ReferenceEquals(this.Rows, aRows))
            {
                this.Rows.Clear();
                this.listCore.SetRows(aRows);
            }
            this.listCore.TotalRows = aRows.Count;
            this.JumpToTheTop();
            if (aDirection == AnimationDirection.None)
            {
                listCore.RedrawNow();
                return;
            }
            listCore.AnimateSlide(aDirection);
        }

        public void ReloadData(AnimationDirection aDirection, Object aDataSource)
        {
            // Rebinds without a redraw, because SetDataSourceOnly calls cleanDataSource with
            // false. It then clears the rows and takes the row count from the new CurrencyManager,
            // and the slide animation does the painting.
            this.SetDataSourceOnly(aDataSource);
            this.Rows.Clear();
            this.AllRowsCount = this.DataManager.Count;
            this.JumpToTheTop();
            listCore.AnimateSlide(aDirection);
        }

        public void ReloadData(AnimationDirection aDirection, Object aDataSource, String aDataMember)
        {
            // Like the overload above, but binds to aDataMember within the source. A member the
            // BindingContext rejects leaves the previous CurrencyManager in place.
            this.SetDataSourceAndMember(aDataSource, aDataMember);
            this.Rows.Clear();
            this.AllRowsCount = this.DataManager.Count;
            this.JumpToTheTop();
            this.listCore.AnimateSlide(aDirection);
        }

        public void UpdateControl()
        {
            // Performs the same steps as the parameterless ReloadData: it keeps the row count,
            // drops the cached rows, scrolls to the top and redraws at once.
            int _allRows = this.listCore.TotalRows;
            this.Rows.Clear();
            this.listCore.TotalRows = (_allRows);
            this.JumpToTheTop();
            listCore.RedrawNow();
        }

        public void JumpToTheTop()
        {
            listCore.ResetScroll();
        }

        /// <summary>
        /// The single path for selecting a row, used by the SelectedIndex setter and by the binding
        /// position handler. The SelectionType given here is the one that reaches
        /// SelectedIndexChanged subscribers.
        /// </summary>
        internal void SelectIndex(int _newSelectedIndex, Boolean aRefreshControl, SelectionType aSelection)
        {
            listCore.SelectRow(_newSelectedIndex, aRefreshControl, aSelection);
        }

        /// <summary>
        /// Divides the current autoscale dimensions by the 96 DPI baseline. For example, 144 by 144
        /// gives a ratio of 1.5 by 1.5, and 96 gives 1 by 1.
        /// </summary>
        private SizeF getAutoScaleRatio()
        {
            SizeF old_dim = this.CurrentAutoScaleDimensions;
            SizeF ratio = new SizeF(old_dim.Width / 96f, this.CurrentAutoScaleDimensions.Height / 96f);
            return ratio;
        }

        private void initializePrimaryEventsVS()
        {
            // listCore is given this control as its owner and docked to fill it. Its events are
            // translated into this control's events below.
            listCore = new ListCanvas(this);
            listCore.Dock = DockStyle.Fill;
            listCore.RowStyleList = _rowStyles;
            // This subscription is removed in the parameterless Dispose. The other handlers below
            // are lambdas or method groups that are not detached there.
            listCore.AddSelectedIndexChanged(new SelectedIndexChangedEventHandler(_pb_SelectedIndexChanged));
            listCore.AddEnterPressed(new System.EventHandler((sender, e) => { RaiseEnterKeyPressed(); }));
            listCore.AddItemReselected(new System.EventHandler(_pb_SelectedItemPressed));
            listCore.AddRowItemClicked(new RowItemClickedEventHandler((sender, args) => {
                OnRowItemClicked(args);
            }));
            listCore.SetShowDividers(true);
            this.Controls.Add(listCore);
        }

        private void initializeDefaultStyles(String dsPropertyMember)
        {
            // Default styles are built only into an empty collection. Once any style exists, later
            // bindings or DisplayMember changes leave the styles alone.
            if (this.RowStyles.Count > 0)
            {
                return;
            }

            // These are static, so every Row uses style 0 when not selected and style 1 when
            // selected, which matches the order in which rsr1 and rsr2 are added below.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 1;

            this.rsr1 = new RowStyle();
            ItemStyleText istR1Label = new ItemStyleText();
            istR1Label.Alignment = Alignment.MiddleLeft;
            istR1Label.MarginBottom = 2;
            istR1Label.MarginLeft = 10;
            istR1Label.MarginRight = 2;
            istR1Label.DataType = RowItemType.RowItemText;
            istR1Label.Font = new Font("Arial", 10F, FontStyle.Regular);
            istR1Label.ForeColor = Color.DimGray;
            istR1Label.Name = "label";
            // Binding the label to dsPropertyMember makes CreateItemForStyle read its text from
            // the data source for every row.
            istR1Label.DisplayMember = dsPropertyMember;
            this.rsr1.ItemStyles.Add(istR1Label);
            this.rsr1.Name = "rsr1";
            this.rsr1.RowHeight = 30;

            // This local rsr2 is the one that is added to RowStyles. The two styles differ only in
            // text color and in ShowCursorInDesigner, so a selected row shows white text over the
            // cursor.
            RowStyle rsr2 = new RowStyle();
            ItemStyleText rsr2Label = new ItemStyleText();
            rsr2Label.Alignment = Alignment.MiddleLeft;
            rsr2Label.MarginBottom = 2;
            rsr2Label.MarginLeft = 10;
            rsr2Label.MarginRight = 2;
            rsr2Label.DataType = RowItemType.RowItemText;
            rsr2Label.Font = new Font("Arial", 10F, FontStyle.Regular);
            rsr2Label.ForeColor = Color.White;
            rsr2Label.Name = "label";
            rsr2Label.DisplayMember = dsPropertyMember;
            rsr2.ItemStyles.Add(rsr2Label);

            rsr2.Name = "rsr2";
            rsr2.ShowCursorInDesigner = true;
            rsr2.RowHeight = 30;

            this.RowStyles.Add(this.rsr1);
            this.RowStyles.Add(rsr2);
        }

        private void _pb_SelectedItemPressed(object sender, EventArgs e)
        {
            OnSelectedItemPressed();
        }

        /// <summary>
        /// After the event is raised, the new selection is also copied into the CurrencyManager
        /// position, so that bound controls follow the list.
        /// </summary>
        private void _pb_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs s)
        {
            this.fireSelectedIndexChangedEvent(s.Selection);
            this.DataManagerCurrentRowChanged();
        }

        /// <summary>
        /// Detaches the selection handler from listCore. It is called from Dispose(bool) only when
        /// disposing is true.
        /// </summary>
        protected void Dispose()
        {
            if (listCore != null)
            {
                listCore.RemoveSelectedIndexChanged(new SelectedIndexChangedEventHandler(_pb_SelectedIndexChanged));
            }
        }

        /// <summary>
        /// Nothing is painted here. listCore is docked to fill the whole client area and draws over
        /// it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// On Windows CE the list is redrawn immediately. Elsewhere it is only invalidated, and the
        /// paint happens later.
        /// </summary>
        public void ForceRefresh()
        {
            if (Environment.OSVersion.Platform == System.PlatformID.WinCE)
            {
                listCore.RedrawNow();
            }
            else
            {
                listCore.Invalidate();
            }
        }

        /// <summary>
        /// initializes row on specific index
        /// </summary>
        internal Row CreateRow(int rowIndex)
        {
            // Indexes at or past AllRowsCount give null. For a valid index, a missing row is first
            // padded into the cache together with every placeholder row before it. For example,
            // with 3 cached rows and rowIndex 5, rows 3, 4 and 5 are added and row 5 is the one
            // filled.
            if (rowIndex >= this.AllRowsCount)
            {
                return null;
            }

            Row row = new Row();

            if (rowIndex >= this.Rows.Count)
            {
                for (int i = this.Rows.Count; i <= rowIndex; i++)
                {
                    row = new Row();
                    row.SetRowIndex(i);
                    this.Rows.AddInternal(row);
                }
            }
            else
            {
                row = this.Rows[rowIndex];
            }

            #region mechanic
            // The selected row is built from its SelectedRowStyle and any other row from its
            // NormalRowStyle. A style index past the end of RowStyles gives null instead of a
            // partly built row.
            if (rowIndex == listCore.GetSelectedIndex())
            {
                int selStyle = row.SelectedRowStyle;
                if (selStyle >= this._rowStyles.Count)
                {
                    return null;
                }

                for (int i = 0, _iStyleTo = this._rowStyles[selStyle].ItemStyles.Count; i < _iStyleTo; i++)
                {
                    RowItem newItem;
                    ItemStyle _iStyle = this._rowStyles[selStyle].ItemStyles[i];

                    // A null item means that no source supplied it, neither the data source, nor
                    // GatheringItemEvent, nor GatheringManager. This is reported as an exception
                    // naming the item style, or its DataType when the style has no name.
                    CreateRowItem(out newItem, rowIndex, _iStyle, true);
                    if (newItem == null)
                    {
                        if (_iStyle != null && _iStyle.Name != null && _iStyle.Name.Length > 0)
                        {
                            throw new System.ArgumentNullException("Gathering item for item styl with name " + _iStyle.Name + " returns null");
                        }
                        else
                        {
                            throw new System.ArgumentNullException("Gathering item for item style with type " + _iStyle.DataType.ToString() + " returns null");
                        }
                    }

                    // Items are stored by style name. A rectangle whose name is already present is
                    // skipped silently, while any other kind throws ArgumentException, so
                    // non-rectangle item styles in one row style need distinct names.
                    if ((_iStyle) is ItemStyleRectangle)

                    {
                        if (!row.Items.ContainsKey(_iStyle.Name))
                        {
                            row.Items.Add(_iStyle.Name, newItem);
                        }
                    }
                    else
                    {
                        if (row.Items.ContainsKey(_iStyle.Name))
                        {
                            throw new System.ArgumentException("Duplicate name of rowItem: " + _iStyle.Name + " xxx.System.Windows.Forms.ItemStyle item name must be unique");
                        }
                        else
                        {
                            row.Items.Add(_iStyle.Name, newItem);
                        }
                    }
                }
            }
            else
            {
                // This branch mirrors the selected-row branch above, using NormalRowStyle and
                // passing false as the selected flag to the item sources.
                int normalStyle = row.NormalRowStyle;
                if (normalStyle >= this._rowStyles.Count)
                {
                    return null;
                }
                for (int i = 0, _iStyleTo = this._rowStyles[normalStyle].ItemStyles.Count; i < _iStyleTo; i++)
                {
                    RowItem newItem;
                    ItemStyle _iStyle = this._rowStyles[normalStyle].ItemStyles[i];

                    CreateRowItem(out newItem, rowIndex, _iStyle, false);
                    if (newItem == null)
                    {
                        if (_iStyle != null && _iStyle.Name != null && _iStyle.Name.Length > 0)
                        {
                            throw new System.ArgumentNullException("Gathering item for item styl with name " + _iStyle.Name + " returns null");
                        }
                        else
                        {
                            throw new System.ArgumentNullException("Gathering item for item style with type " + _iStyle.DataType.ToString() + " returns null");
                        }
                    }

                    if ((_iStyle) is ItemStyleRectangle)
                    {
                        if (!row.Items.ContainsKey(_iStyle.Name))
                        {
                            row.Items.Add(_iStyle.Name, newItem);
                        }
                    }
                    else
                    {
                        if (row.Items.ContainsKey(_iStyle.Name))
                        {
                            throw new System.ArgumentException("Duplicate name of rowItem: " + _iStyle.Name + " xxx.System.Windows.Forms.ItemStyle item name must be unique");
                        }
                        else
                        {
                            row.Items.Add(_iStyle.Name, newItem);
                        }
                    }
                }
            }
            #endregion

            // The index is set again at the end because a row taken from the cache may have moved,
            // for example after addRow inserted a row in front of it.
            row.SetRowIndex(rowIndex);

            return row;
        }

        /// <summary>
        /// Undoes the subscriptions that CreateRowItem makes, so items of a discarded row no longer
        /// trigger write-backs or redraws on this control. The type checks here use the item's
        /// class, while CreateRowItem chooses by the style's DataType.
        /// </summary>
        internal void DetachRowItemHandlers(Row rowToClean)
        {
            Dictionary<string, RowItem>.ValueCollection rowItems = rowToClean.Items.Values;
            RowItemCheckBox rico;
            RowItemImage rii;

            foreach (RowItem item in rowItems)
            {
                if (item is RowItemCheckBox)
                {
                    rico = item as RowItemCheckBox;
                    if (rico != null)
                    {
                        rico.PropertyChanged -= rowCheckBox_PropertyChanged;
                    }
                }
                else if (item is RowItemImage)
                {
                    rii = item as RowItemImage;
                    if (rii != null)
                    {
                        rii.PropertyChanged -= rowItem_PropertyChanged;
                    }
                }
            }
        }

        internal void CreateRowItem(out RowItem newItem, int index, ItemStyle _iStyle, Boolean aSelected)
        {
            this.CreateItemForStyle(out newItem, index, _iStyle, aSelected);
            if (newItem == null)
            {
                return;
            }

            // The item keeps its style so that rowCheckBox_PropertyChanged can later find the
            // style name and DisplayMember from the item alone.
            newItem.SetItemStyle(_iStyle);
            // Check boxes are hooked up to write their value back to the data source, and images
            // only trigger a redraw. A gathered item whose class does not match its style's
            // DataType gets no handler, because the as cast yields null.
            if (_iStyle.DataType == RowItemType.RowItemCheckBox)
            {

                RowItemCheckBox rico = newItem as RowItemCheckBox;
                if (rico != null)
                {
                    rico.PropertyChanged += rowCheckBox_PropertyChanged;
                }
            }
            else if (_iStyle.DataType == RowItemType.RowItemImage)
            {
                RowItemImage rii = newItem as RowItemImage;
                if (rii != null)
                {
                    rii.PropertyChanged += rowItem_PropertyChanged;
                }
            }
        }

        private void rowItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.ForceRefresh();
        }

        private void rowCheckBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Checked are written back, and only while a data source is bound. The
            // row is found by searching the cache for this exact item instance.
            if (e.PropertyName == "Checked" && this.DataSource != null)
            {
                RowItemCheckBox rico = sender as RowItemCheckBox;
                if (rico != null)
                {
                    ItemStyleCheckBox itsc = rico.GetItemStyle() as ItemStyleCheckBox;
                    if (itsc != null)
                    {
                        int index = this.getRowIndex(rico, itsc);
                        if (index > -1)
                        {
                            this.setRowItemChecked(rico, index, itsc.DisplayMember);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over the cached rows comparing item references. It returns -1 if the item
        /// belongs to no cached row. Rows without an item of this style name, such as placeholder
        /// rows or a row reset by refreshRow, are skipped.
        /// </summary>
        private int getRowIndex(RowItem aRowItem, ItemStyle aItemStyle)
        {
            int _toRows = Rows.Count;
            int row = 0;
            RowItem item;
            for (; row < _toRows; row++)
            {
                if (Rows[row].Items.TryGetValue(aItemStyle.Name, out item) && object.ReferenceEquals(aRowItem, item))
                {
                    return row;
                }
            }
            return -1;
        }

        internal void CreateItemForStyle(out RowItem newItem, int index, ItemStyle _iStyle, Boolean aSelected)
        {
            // Sources are tried in this order. A rectangle is always created directly. With a data
            // source, text and check box styles that have a DisplayMember read their value from
            // it. Anything else goes to GatheringItemEvent subscribers if there are any, otherwise
            // to GatheringManager, and is otherwise null.
            if (_iStyle.DataType == RowItemType.RowItemRectangle)
            {
                newItem = new RowItemRectangle();
                return;
            }
            else if (this.DataSource != null)
            {
                if (_iStyle.DataType == RowItemType.RowItemText)
                {
                    ItemStyleText its = _iStyle as ItemStyleText;
                    if (its.DisplayMember != null && its.DisplayMember.Length > 0)
                    {
                        RowItemText rit;
                        this.getDataSourceRowItem(out rit, its, index, its.DisplayMember);
                        newItem = rit;
                        return;
                    }
                }
                else if (_iStyle.DataType == RowItemType.RowItemCheckBox)
                {
                    ItemStyleCheckBox itsc = _iStyle as ItemStyleCheckBox;
                    if (itsc.DisplayMember != null && itsc.DisplayMember.Length > 0)
                    {
                        RowItemCheckBox rit;
                        this.getDataSourceRowCheckBox(out rit, itsc, index, itsc.DisplayMember);
                        newItem = rit;
                        return;
                    }
                }
                else if (_iStyle.DataType == RowItemType.RowItemRectangle)
                {
                    newItem = new RowItemRectangle();
                    return;
                }
            }
                
            if (GatheringItemEventHandlerList != null)
            {
                // A subscriber supplies the item by setting Item on the event arguments. If no
                // subscriber sets it, the item stays null and CreateRow throws.
                GatheringItemEventArgs girc = new GatheringItemEventArgs(index, _iStyle, aSelected);
                this.fireGatheringItemEvent(girc);
                newItem = girc.Item;
            }
            else
            {
                if (this.GatheringManager != null)
                {
                    this.GatheringManager.GatheringItem(out newItem, index, _iStyle, aSelected);
                }
                else
                {
                    newItem = null;
                }
            }
        }

        private Object _dataSource = null;
        [DefaultValue(null)]
        public object DataSource
        {
            get { return this._dataSource; }
            set
            {
                // A new source triggers a rebind and a redraw. Assigning the same reference again
                // does nothing.
                if (this._dataSource != value)
                {
                    this._dataSource = value;
                    this.cleanDataSource(true);
                }
            }
        }
        protected virtual bool ShouldSerializeDataSource()
        {
            return !(this._dataSource == null);
        }

        private String _dataMember = null;
        [DefaultValue(null)]
        public string DataMember
        {
            get { return this._dataMember; }
            set
            {
                // Strings are compared by value here, so setting an equal member name does not
                // rebind.
                if (this._dataMember != value)
                {
                    this._dataMember = value;
                    this.cleanDataSource(true);
                }
            }
        }
        protected virtual bool ShouldSerializeDataMember()
        {
            return !(this._dataMember == null);
        }

        private String _displayMember = String.Empty;
        public string DisplayMember
        {
            get { return this._displayMember; }
            set
            {
                // Only the field is stored, with no rebind. The value is read when default styles
                // are built, and that happens only while RowStyles is empty.
                if (this._displayMember != value)
                {
                    this._displayMember = value;
                }
            }
        }
        protected virtual bool ShouldSerializeDisplayMember()
        {
            return this._displayMember != null && this._displayMember.Length > 0;
        }

        private ListChangedEventHandler dataManagerListChanged;
        private System.EventHandler dataManager_currentRowChanged;
        private CurrencyManager _dataManager;

        protected CurrencyManager DataManager
        {
            get { return this._dataManager; }
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // cleanDataSource returns early while BindingContext is null, and this override does
            // not call it again.
            base.OnBindingContextChanged(e);
        }

        internal void InitializeDataBinding()
        {
            this.dataManagerListChanged = new ListChangedEventHandler(dataManager_ListChanged);
            // When the bound position moves, the selection is set to that position and selected
            // with a refresh. _pb_SelectedIndexChanged writes the selection back into Position, so
            // each direction updates the other.
            this.dataManager_currentRowChanged = new System.EventHandler((sender, e) =>
            {
                this.SetSelectedIndexValue(this.DataManager.Position);
                this.SelectIndex(this.SelectedIndex, true, SelectionType.ByDataBindingPositionChanged);
            });
        }

        internal void SetDataSourceOnly(Object aDataSource)
        {
            this.SetDataSourceAndMember(aDataSource, String.Empty);
        }

        /// <summary>
        /// Both fields are written directly, bypassing the property setters so that each assignment
        /// does not rebind on its own. A single cleanDataSource call then rebinds without a redraw,
        /// which the ReloadData overloads supply.
        /// </summary>
        internal void SetDataSourceAndMember(Object aDataSource, String aDataMember)
        {
            if (this._dataMember != aDataMember)
            {
                this._dataMember = aDataMember;
            }

            if (this._dataSource != aDataSource)
            {
                this._dataSource = aDataSource;
            }

            this.cleanDataSource(false);
        }

        private void cleanDataSource(Boolean aRefreshAndInvalidate)
        {
            // Without a source or a BindingContext there is nothing to bind. The fields stay set,
            // and the row cache is left untouched.
            if (this._dataSource == null || this.BindingContext == null)
            {
                return;
            }

            CurrencyManager _newDataManager;
            try
            {
                // A non-empty member is used only when the BindingContext resolves it to a
                // CurrencyManager. Otherwise the source itself is bound. An ArgumentException from
                // the indexer abandons the rebind and keeps the old manager.
                if (this._dataMember != null && this._dataMember.Length > 0 && this.BindingContext[this._dataSource, this._dataMember] is System.Windows.Forms.CurrencyManager)
                {
                    _newDataManager = this.BindingContext[this._dataSource, this._dataMember] as CurrencyManager;
                }
                else
                {
                    _newDataManager = this.BindingContext[this._dataSource] as CurrencyManager;
                }
            }
            catch (ArgumentException)
            {
                return;
            }

            // Handlers move from the old manager to the new one, so only one manager at a time
            // drives this list.
            if (this._dataManager != _newDataManager)
            {
                if (this._dataManager != null)
                {
                    this.DataManager.ListChanged -= this.dataManagerListChanged;
                    this.DataManager.PositionChanged -= this.dataManager_currentRowChanged;
                }

                this._dataManager = _newDataManager;

                if (this.DataManager != null)
                {
                    DataManager.ListChanged += this.dataManagerListChanged;
                    this.DataManager.PositionChanged += this.dataManager_currentRowChanged;
                }
                // Default styles are created when the manager is new or unchanged, as long as no
                // styles exist yet. This happens before bindDataInternalSwitch so that the first
                // rows have a style.
                if (RowStyles.Count == 0)
                {
                    initializeDefaultStyles(getDataSourceDisplayMember());
                }
            }
            else if (RowStyles.Count == 0)
            {
                initializeDefaultStyles(getDataSourceDisplayMember());
            }

            bindDataInternalSwitch(aRefreshAndInvalidate);
        }

        private void bindDataInternalSwitch(Boolean aRefreshAndInvalidate)
        {
            // Every cached row is dropped and the row count becomes the manager's item count. Rows
            // are built again by CreateRow when they are needed.
            this.Rows.Clear();
            this.AllRowsCount = this.DataManager.Count;
            if (aRefreshAndInvalidate)
            {
                this.ForceRefresh();
            }
        }

        /// <summary>
        /// An empty row is inserted at the new index and CreateRow fills it. The total row count is
        /// set before CreateRow, because CreateRow returns null for indexes at or past
        /// AllRowsCount, and the new item would otherwise be out of range.
        /// </summary>
        private void addRow(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex <= this.AllRowsCount)
            {
                // The row count is checked before it is updated. For example, with 5 rows and an
                // item appended at index 5, the check passes because 5 is not more than 5, and
                // TotalRows then becomes 6.
                listCore.GetRows().Insert(rowIndex, new Row());
                listCore.TotalRows = this.DataManager.Count;
                if (this.CreateRow(rowIndex) != null)
                {
                    this.ForceRefresh();
                }
            }
        }

        /// <summary>
        /// Clearing the items and marking the row detached makes its items be built again
        /// from the changed data on the next draw.
        /// </summary>
        private void refreshRow(int rowIndex)
        {
            // Indexes past the cached rows need nothing here, because those rows are built from
            // current data when they are first created.
            if (rowIndex >= 0 && rowIndex < listCore.GetRows().Count)
            {
                listCore.GetRows()[rowIndex].Items.Clear();
                listCore.GetRows()[rowIndex].isDetached = true;
                this.ForceRefresh();
            }
        }

        /// <summary>
        /// A cached row is removed, which lowers TotalRows; past the cached rows only TotalRows is
        /// lowered.
        /// </summary>
        private void deleteRow(int rowIndex)
        {
            // The range check uses AllRowsCount from before the deletion, which still counts the
            // removed item.
            if (rowIndex >= 0 && rowIndex < AllRowsCount)
            {
                if (rowIndex < listCore.GetRows().Count)
                {
                    listCore.GetRows().RemoveAt(rowIndex);
                }
                else
                {
                    listCore.TotalRows--;
                }
                this.ForceRefresh();
            }
        }

        /// <summary>
        /// Past the end of the list, and for a null property value, the item shows an empty string
        /// rather than failing, because the row count can run ahead of the list during updates.
        /// </summary>
        private void getDataSourceRowItem(out RowItemText item, ItemStyle _iStyle, int _index, String _dsPropertyMember)
        {
            item = new RowItemText();
            if (_index >= this._dataManager.List.Count)
            {
                item.Text = String.Empty;
                return;
            }

            Object registeringDataRow = this._dataManager.List[_index];

            // The special member constant shows the list item's own ToString. Otherwise the
            // property is looked up by exact, case-sensitive name.
            if (_dsPropertyMember != null && _dsPropertyMember.Equals(GartaRa.TouchList.Constants.itemIsTheString))
            {
                item.Text = registeringDataRow.ToString();
            }
            else
            {
                System.ComponentModel.PropertyDescriptorCollection pdc = this.DataManager.GetItemProperties();
                System.ComponentModel.PropertyDescriptor pdcName = null;
                pdcName = pdc.Find(_dsPropertyMember, false);
                if (pdcName != null)
                {
                    // Convert.ToString turns a null property value into an empty string.
                    item.Text = Convert.ToString(pdcName.GetValue(registeringDataRow));
                }
                else if (_dsPropertyMember == null || _dsPropertyMember.Length == 0)
                {
                    item.Text = registeringDataRow.ToString();
                }
                else
                {
                    item.Text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean on the text accepts only "True" or "False" (any case). Any other text
        /// throws FormatException. A null property value leaves the box unchecked.
        /// </summary>
        private void getDataSourceRowCheckBox(out RowItemCheckBox item, ItemStyle _iStyle, int _index, String _dsPropertyMember)
        {
            item = new RowItemCheckBox();
            // Past the end of the list, the box is left as constructed.
            if (_index >= this._dataManager.List.Count)
            {
                return;
            }

            Object registeringDataRow = this._dataManager.List[_index];

            if (_dsPropertyMember != null && _dsPropertyMember.Equals(GartaRa.TouchList.Constants.itemIsTheString))
            {
                item.Checked = Convert.ToBoolean(registeringDataRow.ToString());
            }
            else
            {
                System.ComponentModel.PropertyDescriptorCollection pdc = this.DataManager.GetItemProperties();
                System.ComponentModel.PropertyDescriptor pdcName = null;
                pdcName = pdc.Find(_dsPropertyMember, false);
                if (pdcName != null)
                {
                    Object value = pdcName.GetValue(registeringDataRow);
                    // The value goes through its string form, so a bool true becomes "True" and
                    // parses back to checked.
                    item.Checked = value != null && Convert.ToBoolean(value.ToString());
                    return;
                }
                else if (_dsPropertyMember == null || _dsPropertyMember.Length == 0)
                {
                    item.Checked = Convert.ToBoolean(registeringDataRow.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the box state back to the list item at _index, looked up in the same way as when
        /// the box was filled. Indexes past the end of the list are ignored.
        /// </summary>
        private void setRowItemChecked(RowItemCheckBox item, int _index, String _dsPropertyMember)
        {
            if (_index >= this._dataManager.List.Count)
            {
                return;
            }

            Object registeringDataRow = this._dataManager.List[_index];

            if (_dsPropertyMember != null && _dsPropertyMember.Equals(GartaRa.TouchList.Constants.itemIsTheString))
            {
                registeringDataRow = item.Checked;
                return;
            }

            System.ComponentModel.PropertyDescriptorCollection pdc = this.DataManager.GetItemProperties();
            System.ComponentModel.PropertyDescriptor pdcName = null;
            pdcName = pdc.Find(_dsPropertyMember, false);
            if (pdcName != null)
            {
                // Setting the value through the property descriptor updates the bound list item,
                // so the data source follows the box.
                pdcName.SetValue(registeringDataRow, item.Checked);
            }
            else if (_dsPropertyMember == null || _dsPropertyMember.Length == 0)
            {
                registeringDataRow = item.Checked;
            }
        }

        private String getDataSourceDisplayMember()
        {
            // An explicit DisplayMember wins. Otherwise the first property the manager reports for
            // its items is used, and if there are no properties the result is an empty string,
            // which getDataSourceRowItem treats as showing the item's ToString.
            if (this._displayMember != null && this._displayMember.Length > 0)
            {
                return this._displayMember;
            }

            String toReturn = String.Empty;
            PropertyDescriptorCollection pdc = this._dataManager.GetItemProperties();
            if (pdc.Count > 0)
            {
                return pdc[0].Name;
            }

            return toReturn;
        }

        private void DataManagerCurrentRowChanged()
        {
            // Copies the list selection into the bound position, so other controls bound to the
            // same CurrencyManager move with it.
            if (this.DataManager != null)
            {
                this.DataManager.Position = this.SelectedIndex;
            }
        }

        private void dataManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Reset and ItemMoved rebuild the whole cache and redraw. Added, changed and deleted
            // items are handled one row at a time through NewIndex, and every other change kind
            // also rebuilds everything.
            if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemMoved)
            {
                this.bindDataInternalSwitch(true);
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                this.addRow(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                this.refreshRow(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.deleteRow(e.NewIndex);
            }
            else
            {
                this.bindDataInternalSwitch(true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The parameterless Dispose detaches the listCore selection handler before the base
            // class disposes child controls.
            if (disposing)
            {
                Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
