/*
 * Draws a vertically scrolling list of rows into a back buffer and copies it to the screen. Each
 * row's height and items come from a RowStyle, chosen by whether the row is the selected one. Rows
 * are fetched on demand from the parent TouchList and cached in a Rows collection, and row items
 * are created the first time a row is drawn. The scroll state is topRow plus a pixel TopRowOffset
 * into it, and OverscrollTop/OverscrollBottom hold pulls past either end, which the
 * GestureScroller drives through ScrollByOffset, SetScrollPosition and OnGesture. Taps and arrow
 * keys call SetSelectedIndex and then SelectRow, which scrolls the row into view and raises the
 * selection events.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Drawing.Drawing2D;
using EvreRex;
using InkGradient = ItemCollection;
using GradientStop = IndexedColor;
using GradientMode = EvreRex.MessageBox.GradientFillDirection;
using RowStyle = EvreRex.RowStyle;

internal sealed class RowPanel : System.Windows.Forms.UserControl, IGestureSink
{
	/// <summary>
	/// Initial value of message, which Render draws when the list has no rows on Windows CE.
	/// </summary>
	private static string DefaultMessage = Messages.GetString(1082319201);

	/// <summary>
	/// owner only seeds the first Rows cache; SetRowCount later rebuilds the cache from Parent as
	/// TouchList.
	/// </summary>
	public RowPanel(TouchList owner)
	{
		this.InitializeComponent();
		inkRenderer = new RectangleRenderer();
		inkColor = new InkColor();
		inkColor.Color1 = Color.FromArgb(177, 216, 233);
		inkColor.Color2 = Color.FromArgb(57, 99, 175);
		inkColor.Color3 = Color.FromArgb(0, 64, 128);
		inkColor.Color4 = Color.FromArgb(57, 99, 175);
		// Editing a property of the current InkColor drops the cached cursor bitmap and repaints,
		// through OnInkColorChanged.
		inkColor.PropertyChanged += new PropertyChangedEventHandler(this.OnInkColorChanged);
		rows = new Rows(owner);
		scrollBar = new SimpleVScrollBar();
		scrollBar.Minimum = 0;
		scrollBar.Visible = false;
		scrollBar.SmallChange = 1;
		scrollBar.LargeChange = 5;
		scrollBar.ValueChanged += new EventHandler(this.OnScrollBarValueChanged);
		// The first tick comes 100 ms after a key press; each tick then drops the interval to 10
		// ms. So holding Down moves one row on the press, one after 100 ms, then one every 10 ms.
		keyRepeatTimer = new System.Windows.Forms.Timer();
		keyRepeatTimer.Interval = 100;
		keyRepeatTimer.Tick += (sender, args) =>
		{
			keyRepeatTimer.Interval = 10;
			if (scrollDirection == ScrollDirection.Down)
			{
				// Unlike OnKeyDown, the timer steps exactly one row, and SetSelectedIndex leaves
				// the index as it is for a row whose IsSelectable is false.
				if (this.GetSelectedIndex() + 1 < this.GetRowCount())
				{
					int next = this.GetSelectedIndex() + 1;
					this.SetSelectedIndex(next);
					this.SelectRow(next, true, SelectionType.ByKeyboard);
				}
			}
			else if (this.GetSelectedIndex() - 1 >= 0)
			{
				int previous = this.GetSelectedIndex() - 1;
				this.SetSelectedIndex(previous);
				this.SelectRow(previous, true, SelectionType.ByKeyboard);
			}
		};
		this.InitializeGestures();
	}

	/// <summary>
	/// Raised on Return, after enterPressed.
	/// </summary>
	private EventHandler itemActivated;

	/// <summary>
	/// Synchronized locks on this instance, so concurrent add and remove calls cannot lose a
	/// handler.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddItemActivated(EventHandler handler)
	{
		itemActivated = (EventHandler) Delegate.Combine(itemActivated, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveItemActivated(EventHandler handler)
	{
		itemActivated = (EventHandler) Delegate.Remove(itemActivated, handler);
	}

	private void OnItemActivated()
	{
		// The field is copied first, so a remove on another thread between the null check and the
		// call cannot leave a null delegate to invoke.
		var handler = itemActivated;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	private EventHandler enterPressed;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddEnterPressed(EventHandler handler)
	{
		enterPressed = (EventHandler) Delegate.Combine(enterPressed, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveEnterPressed(EventHandler handler)
	{
		enterPressed = (EventHandler) Delegate.Remove(enterPressed, handler);
	}

	protected void OnEnterPressed()
	{
		var handler = enterPressed;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	private EventHandler itemReselected;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddItemReselected(EventHandler handler)
	{
		itemReselected = (EventHandler) Delegate.Combine(itemReselected, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveItemReselected(EventHandler handler)
	{
		itemReselected = (EventHandler) Delegate.Remove(itemReselected, handler);
	}

	protected void OnItemReselected()
	{
		var handler = itemReselected;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	/// <summary>
	/// SelectRow raises this when the selected index differs from the one it last saw; otherwise it
	/// raises itemReselected.
	/// </summary>
	private SelectedIndexChangedEventHandler selectedIndexChanged;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSelectedIndexChanged(SelectedIndexChangedEventHandler handler)
	{
		selectedIndexChanged = (SelectedIndexChangedEventHandler) Delegate.Combine(selectedIndexChanged, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSelectedIndexChanged(SelectedIndexChangedEventHandler handler)
	{
		selectedIndexChanged = (SelectedIndexChangedEventHandler) Delegate.Remove(selectedIndexChanged, handler);
	}

	protected void OnSelectedIndexChanged(SelectionType selectionType)
	{
		var handler = selectedIndexChanged;
		if (handler != null)
		{
			var args = new SelectedIndexChangedEventArgs(selectionType);
			handler(this, args);
		}
	}

	/// <summary>
	/// OnMouseUp checks this field directly and only looks up the item under the pointer when a
	/// handler is attached.
	/// </summary>
	private RowItemClickedEventHandler rowItemClicked;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddRowItemClicked(RowItemClickedEventHandler handler)
	{
		rowItemClicked = (RowItemClickedEventHandler) Delegate.Combine(rowItemClicked, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveRowItemClicked(RowItemClickedEventHandler handler)
	{
		rowItemClicked = (RowItemClickedEventHandler) Delegate.Remove(rowItemClicked, handler);
	}

	protected void OnRowItemClicked(string itemName, int rowIndex)
	{
		var handler = rowItemClicked;
		if (handler != null)
		{
			var args = new RowItemClickedEventArgs(itemName, rowIndex);
			handler(this, args);
		}
	}

	bool showDividers;

	Color dividerColor = Color.LightGray;

	Bitmap backgroundImage, scaledBackground;

	ImageList imageList;

	BackgroundType backgroundType = BackgroundType.Gradient;

	/// <summary>
	/// Row count at the last LayoutScrollBar run; CheckLayout compares it with the current count.
	/// </summary>
	int layoutRowCount;

	Font messageFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
	/// <summary>
	/// Multiplied by ScaleFactor.Height in GetScale to size the ink stroke of the cursor.
	/// </summary>
	float inkScale;
	internal RowStyles RowStyleList;
	string message = RowPanel.DefaultMessage;
	/// <summary>
	/// Width in unscaled units; GetScrollBarWidth multiplies it by ScaleFactor.Width, so 5 units at
	/// a factor of 2 give 10 pixels.
	/// </summary>
	private int scrollBarWidthUnits = 5;

	internal int GetScrollBarWidth()
	{
		return (int) (scrollBarWidthUnits * ScaleFactor.Width);
	}

	internal void SetScrollBarWidthUnits(int units)
	{
		scrollBarWidthUnits = units;
	}

	private Color accentColor = Color.Gray;

	private int selectedIndex;
	protected Bitmap BackBuffer;

	protected Graphics BackGraphics;
	private IVScrollBar scrollBar;

	private bool allowOverscroll = true;

	/// <summary>
	/// OverscrollTop is added to every row's y in DrawRows, so a pull past the first row pushes all
	/// content down by that many pixels.
	/// </summary>
	protected int OverscrollTop, OverscrollBottom;
	/// <summary>
	/// topRow is the first visible row, and TopRowOffset is how many of its pixels are hidden above
	/// the top edge.
	/// </summary>
	private int topRow;
	protected int TopRowOffset;

	internal bool GetAllowOverscroll()
	{
		return allowOverscroll;
	}

	internal void SetAllowOverscroll(bool value)
	{
		allowOverscroll = value;
	}

	internal int GetTopRow()
	{
		return topRow;
	}

	/// <summary>
	/// Clamps to 0..TotalRows-1, or to 0 when the list is empty, and mirrors the result into the
	/// scroll bar. With 10 rows, 12 becomes 9.
	/// </summary>
	internal void SetTopRow(int row)
	{
		if (row < 0)
			topRow = 0;
		else if (row >= TotalRows)
			topRow = TotalRows == 0 ? 0 : TotalRows - 1;
		else
			topRow = row;
		scrollBar.Value = topRow;
	}

	Rows rows;
	internal int TotalRows;

	public int GetRowCount()
	{
		return TotalRows;
	}

	/// <summary>
	/// A changed count discards every cached row by building a new Rows, and brings the selection
	/// and the top row back within the new count. Setting the same count keeps the cache.
	/// </summary>
	public void SetRowCount(int count)
	{
		if (TotalRows != count)
		{
			TotalRows = count;
			rows = new Rows(this.Parent as TouchList);
			// With a new count of 3, a selection of 7 becomes 2; with a count of 0 it becomes 0.
			if (selectedIndex >= count)
				selectedIndex = Math.Max(count - 1, 0);
			if (topRow >= count)
				this.ResetScroll();
		}
	}

	System.Windows.Forms.Timer keyRepeatTimer;
	bool keyRepeating;
	private ContextMenu contextMenu;

	GestureScroller gestureScroller;

	/// <summary>
	/// The X offset maps to the scroller's short flick window and the Y offset to its long one.
	/// </summary>
	public int GetGestureOffsetX()
	{
		return gestureScroller.GetShortFlickWindow();
	}

	public void SetGestureOffsetX(int value)
	{
		gestureScroller.SetShortFlickWindow(value);
	}

	public int GetGestureOffsetY()
	{
		return gestureScroller.GetLongFlickWindow();
	}

	public void SetGestureOffsetY(int value)
	{
		gestureScroller.SetLongFlickWindow(value);
	}

	bool disposed;
	bool useGradientBackground = true;
	private Color gradientStartColor = Color.White;
	private Color gradientEndColor = Color.LightBlue;

	public bool GetUseGradientBackground()
	{
		return useGradientBackground;
	}

	public void SetUseGradientBackground(bool value)
	{
		useGradientBackground = value;
		this.Invalidate();
	}

	protected bool ShouldSerializeUseGradientBackground()
	{
		return useGradientBackground;
	}

	private GradientFill.FillDirection gradientDirection;

	public GradientFill.FillDirection GetGradientDirection()
	{
		return gradientDirection;
	}

	public void SetGradientDirection(GradientFill.FillDirection direction)
	{
		gradientDirection = direction;
		this.Invalidate();
	}

	public Color GetGradientStartColor()
	{
		return gradientStartColor;
	}

	public void SetGradientStartColor(Color color)
	{
		gradientStartColor = color;
		this.Invalidate();
	}

	public Color GetGradientEndColor()
	{
		return gradientEndColor;
	}

	public void SetGradientEndColor(Color color)
	{
		gradientEndColor = color;
		this.Invalidate();
	}

	RectangleRenderer inkRenderer;
	InkColor inkColor;
	int contentHeight, minScrollPosition;
	/// <summary>
	/// Set by ComputeBottomRow: the pixels of bottomRow hidden above the top edge when the list is
	/// scrolled fully down.
	/// </summary>
	int bottomRowOffset;

	public bool GetUseGradientCursor()
	{
		return useGradientCursor;
	}

	public void SetUseGradientCursor(bool value)
	{
		useGradientCursor = value;
		this.Invalidate();
	}

	protected bool ShouldSerializeUseGradientCursor()
	{
		return useGradientCursor;
	}

	bool useGradientCursor = true;
	private GradientFill.FillDirection cursorFillDirection = GradientFill.FillDirection.TopToBottom;

	public GradientFill.FillDirection GetCursorFillDirection()
	{
		return cursorFillDirection;
	}

	public void SetCursorFillDirection(GradientFill.FillDirection direction)
	{
		cursorFillDirection = direction;
		this.Invalidate();
	}

	private Color cursorStartColor = Color.Black;

	public Color GetCursorStartColor()
	{
		return cursorStartColor;
	}

	public void SetCursorStartColor(Color color)
	{
		cursorStartColor = color;
		this.Invalidate();
	}

	private Color cursorEndColor = Color.Gray;

	public Color GetCursorEndColor()
	{
		return cursorEndColor;
	}

	public void SetCursorEndColor(Color color)
	{
		cursorEndColor = color;
		this.Invalidate();
	}

	public InkColor GetInkColor()
	{
		return inkColor;
	}

	public void SetInkColor(InkColor colors)
	{
		// The new object is adopted only when one of its four colors differs. Otherwise the
		// current object and its subscription stay, and later edits to the passed object are not
		// observed.
		if (!this.inkColor.Color1.Equals(colors.Color1) || !this.inkColor.Color2.Equals(colors.Color2) || !this.inkColor.Color3.Equals(colors.Color3) || !this.inkColor.Color4.Equals(colors.Color4))
		{
			// The handler moves from the old object to the new one, so changes to the old InkColor
			// no longer reach this control.
			this.inkColor.PropertyChanged -= new PropertyChangedEventHandler(this.OnInkColorChanged);
			this.inkColor = colors;
			this.inkColor.PropertyChanged += new PropertyChangedEventHandler(this.OnInkColorChanged);
			if (this.cursorCache != null)
			{
				this.cursorCache.Dispose();
				this.cursorCache = null;
			}
		}
	}

	/// <summary>
	/// ScrollByOffset records offsets above this value as bottom overscroll.
	/// </summary>
	int maxScrollPosition = 1600;
	/// <summary>
	/// -1 means not yet computed; GetBottomRow computes it lazily. OnMouseDown, OnResize,
	/// ResetScroll and SetSelectedIndex reset it because row heights or the control height may have
	/// changed.
	/// </summary>
	int bottomRow = -1;

	internal int GetBottomRow()
	{
		if (bottomRow == -1)
			this.ComputeBottomRow();
		return bottomRow;
	}

	internal void SetBottomRow(int row)
	{
		bottomRow = row;
	}

	/// <summary>
	/// Starts at -1, so the first SelectRow on a valid row raises selectedIndexChanged rather than
	/// itemReselected.
	/// </summary>
	int lastSelectedIndex = -1;
	/// <summary>
	/// The cursor bitmap is cleared to this color, and it is keyed out when drawn, so pixels
	/// outside the ink stroke stay transparent.
	/// </summary>
	private Color transparentKey = Color.Magenta;
	private Bitmap cursorCache;
	private ImageAttributes cursorAttributes;
	private bool fingerDown;
	/// <summary>
	/// (-1, -1) means the current press is not a tap candidate.
	/// </summary>
	private Point tapStart;
	/// <summary>
	/// OnMouseDown replaces this with a third of the pressed row's height, so a 60-pixel row allows
	/// 20 pixels of movement.
	/// </summary>
	private int tapTolerance = (int) (30 * RowPanel.ScaleFactor.Height);

	public Bitmap GetBackgroundImage()
	{
		return backgroundImage;
	}

	/// <summary>
	/// Only the scaled copy is dropped; DrawBackground rescales on the next paint. No repaint is
	/// requested here.
	/// </summary>
	public void SetBackgroundImage(Bitmap image)
	{
		this.backgroundImage = image;
		if (this.scaledBackground != null)
		{
			this.scaledBackground.Dispose();
			this.scaledBackground = null;
		}
	}

	public bool GetShowDividers()
	{
		return showDividers;
	}

	public void SetShowDividers(bool value)
	{
		showDividers = value;
	}

	public Color GetDividerColor()
	{
		return dividerColor;
	}

	public void SetDividerColor(Color color)
	{
		dividerColor = color;
	}

	public Color GetAccentColor()
	{
		return accentColor;
	}

	public void SetAccentColor(Color color)
	{
		accentColor = color;
		this.Invalidate();
	}

	public ImageList GetImageList()
	{
		return imageList;
	}

	public void SetImageList(ImageList list)
	{
		imageList = list;
	}

	/// <summary>
	/// Static, so every instance shares one factor.
	/// </summary>
	internal static SizeF ScaleFactor = new SizeF(1, 1);

	public float GetScale()
	{
		// An inkScale of 1.5 with ScaleFactor.Height 2 gives 3.
		return inkScale * ScaleFactor.Height;
	}

	public void SetScale(float scale)
	{
		if (inkScale != scale)
		{
			inkScale = scale;
			// The cursor bitmap was rendered at the old scale, so it is dropped and rebuilt on the
			// next draw.
			if (cursorCache != null)
			{
				cursorCache.Dispose();
				cursorCache = null;
			}
		}
	}

	public string GetMessage()
	{
		return message;
	}

	public void SetMessage(string text)
	{
		message = text;
	}

	private void OnInkColorChanged(object sender, PropertyChangedEventArgs args)
	{
		if (cursorCache != null)
		{
			cursorCache.Dispose();
			cursorCache = null;
		}
		this.Invalidate();
	}

	private void InitializeGestures()
	{
		gestureScroller = new GestureScroller(this);
		gestureScroller.SetEnabled(true);
	}

	/// <summary>
	/// Has an event-handler signature; it settles like OnGesture, but without the cross-thread
	/// check or re-enabling taps.
	/// </summary>
	internal void SettleOverscroll(object sender, EventArgs args)
	{
		if (OverscrollTop > 0)
			this.SettleOverscrollTop();
		if (OverscrollBottom > 0)
			this.SettleOverscrollBottom();
	}

	/// <summary>
	/// bottomRow is cleared as well, so it is recomputed against the current rows and height.
	/// </summary>
	public void ResetScroll()
	{
		bottomRow = -1;
		OverscrollTop = 0;
		TopRowOffset = 0;
		this.SetTopRow(0);
	}

	public Color GetScrollBarColor()
	{
		var simpleBar = scrollBar as SimpleVScrollBar;
		if (simpleBar != null)
			return simpleBar.ScrollBarColor;
		else
			return Color.Empty;
	}

	public void SetScrollBarColor(Color color)
	{
		var simpleBar = scrollBar as SimpleVScrollBar;
		if (simpleBar != null)
		{
			simpleBar.BorderColor = color;
			simpleBar.ScrollBarColor = color;
		}
	}

	bool tapEnabled = true;

	public int GetTotalHeight()
	{
		// Top overscroll is subtracted and bottom overscroll added: a contentHeight of 500 with
		// OverscrollTop 20 gives 480.
		return contentHeight - OverscrollTop + OverscrollBottom;
	}

	/// <summary>
	/// Offsets below minScrollPosition count as a pull past the top, and offsets above
	/// maxScrollPosition as a pull past the bottom. A pull is recorded only while it is smaller
	/// than the control height. With the finger up and a pull under half the height, tracking stops
	/// and the overscroll is settled first. For example, with Height 320, offset -100 and the
	/// finger up: 100 &lt; 160 settles, then 100 &lt; 320 sets OverscrollTop to 100. The offset is
	/// then applied as a relative scroll.
	/// </summary>
	public void ScrollByOffset(int offset)
	{
		if (offset < minScrollPosition)
		{
			if (!this.fingerDown && -offset < this.Height / 2)
			{
				gestureScroller.ResetTracking();
				this.OnGesture(GestureEvent.FingerLift);
			}
			if (-offset < this.Height)
			{
				OverscrollTop = -offset;
			}
		}
		else if (offset > maxScrollPosition)
		{
			if (!this.fingerDown && offset - maxScrollPosition < this.Height / 2)
			{
				gestureScroller.ResetTracking();
				this.OnGesture(GestureEvent.FingerLift);
			}
			if (offset - maxScrollPosition < this.Height)
			{
				OverscrollBottom = offset - maxScrollPosition;
			}
		}
		this.ScrollPixels(offset);
	}

	public void ScrollPixels(int pixels)
	{
		// The sign picks the direction; zero goes to ScrollDown.
		if (pixels < 0)
			this.ScrollUp(-pixels);
		else
			this.ScrollDown(pixels);
	}

	/// <summary>
	/// t is the visible part of the top row. The loop adds the heights of rows going upward until
	/// the new top edge falls inside row y. Example with 40-pixel rows, topRow 5, offset 10 (t =
	/// 30) and pixels 25: row 5 gives tempY 40, and 55 is not below it. Row 4 gives 80, so
	/// TopRowOffset = 80 - 25 - 30 = 25 and the top row becomes 4.
	/// </summary>
	private void ScrollUp(int pixels)
	{
		int t;
		int y;

		y = GetTopRow();
		int tempY = 0;
		t = this.GetRowHeight(this.GetTopRow()) - TopRowOffset;

		while (true)
		{
			// A topRow at or beyond the row count, for example with an empty list, skips the walk.
			if (y >= this.GetRowCount())
				break;
			int tempHeight = this.GetRowHeight(y);
			tempY += tempHeight;

			if (t + pixels < tempY)
			{
				TopRowOffset = tempY - pixels - t;
				this.SetTopRow(y);
				return;
			}
			y--;
			if (y < 0)
				break;
		}

		// The walk passed row 0. With overscroll allowed, pixels less the current TopRowOffset are
		// added to OverscrollTop, and the view pins to row 0 at offset 0.
		if (allowOverscroll)
			OverscrollTop += (pixels - TopRowOffset);

		this.SetTopRow(0);
		TopRowOffset = 0;
	}

	private void ScrollDown(int pixels)
	{
		// A pending top overscroll is used up before any rows move. With OverscrollTop 30 and 50
		// pixels, the overscroll becomes 0 and the rows scroll 20.
		if (OverscrollTop > 0)
		{
			if (OverscrollTop > pixels)
			{
				OverscrollTop -= pixels;
				return;
			}
			pixels -= OverscrollTop;
			OverscrollTop = 0;
		}

		int y = this.GetTopRow();
		int tempY = 0;
		while (true)
		{
			if (y > this.GetBottomRow())
				break;

			int tempHeight = this.GetRowHeight(y);
			tempY += tempHeight;

			// The new offset is the distance past the start of row y. With 40-pixel rows, topRow
			// 2, offset 10 and 45 pixels: row 2 ends at 40, which is too short. Row 3 ends at 80,
			// giving 45 + 10 - 80 + 40 = 15 in row 3.
			if (TopRowOffset + pixels < tempY)
			{
				TopRowOffset = pixels + TopRowOffset - tempY + tempHeight;

				//if the y is the last item
				//and offsetY > maxOffset
				if (y == this.GetBottomRow() && TopRowOffset > bottomRowOffset)
					TopRowOffset = bottomRowOffset;

				this.SetTopRow(y);
				return;
			}
			y++;
			if (y > GetBottomRow())
				break;
		}

		// Scrolling past the last possible top row pins the view fully down.
		this.SetTopRow(this.GetBottomRow());
		TopRowOffset = bottomRowOffset;
	}

	public void ScrollBy(int offset)
	{
	}

	/// <summary>
	/// Calls from another thread are re-posted with BeginInvoke, because the control is drawn on
	/// its own thread.
	/// </summary>
	public void SetScrollPosition(int offset)
	{
		if (this.InvokeRequired)
		{
			scrollOffsetHandler = new ScrollOffsetHandler(this.SetScrollPosition);
			this.BeginInvoke(scrollOffsetHandler, new object[] {offset});
			return;
		}

		// When the finger is up and the top pull exceeds a quarter of the height, the flick ends
		// and the pull settles instead of scrolling further.
		if (!fingerDown && OverscrollTop > this.Height/4)
		{
			this.gestureScroller.ResetTracking();
			this.OnGesture(GestureEvent.FlickFinished);
			return;
		}

		// A press during a scroll is then not recorded as a tap (see OnMouseDown) until OnGesture
		// enables taps again.
		tapEnabled = false;
		this.ScrollPixels(offset);
		this.RedrawNow();
	}

	/// <summary>
	/// The gesture value is not examined: every call enables taps again and settles any overscroll.
	/// Calls from another thread are re-posted to the control's thread.
	/// </summary>
	public void OnGesture(GestureEvent gesture)
	{
		if (this.InvokeRequired)
		{
			flickStateHandler = new FlickStateHandler(this.OnGesture);
			this.BeginInvoke(flickStateHandler, new object[] {gesture});
			return;
		}

		tapEnabled = true;

		if (OverscrollTop > 0)
			this.SettleOverscrollTop();
		if (OverscrollBottom > 0)
			this.SettleOverscrollBottom();
	}

	public void ResetGesture()
	{
		this.OnGesture(GestureEvent.FlickFinished);
	}

	[SpecialName]
	public SizeF GetScaleFactor()
	{
		return ScaleFactor;
	}

	/// <summary>
	/// Sums row heights from the last row upward until they exceed the control height. That row is
	/// the top row when fully scrolled down, and the excess is its hidden part. With Height 100 and
	/// five 40-pixel rows: 40, 80, 120 gives bottomRow 2 with offset 20. If all rows fit, the
	/// result is row 0 with offset 0. With no rows, bottomRow is left unchanged.
	/// </summary>
	internal void ComputeBottomRow()
	{
		if (this.GetRowCount() == 0)
			return;

		int y = this.GetRowCount() - 1;
		int tempY = 0;

		while (true)
		{
			int tempHeight = this.GetRowHeight(y);
			tempY += tempHeight;

			if (tempY > this.Height)
			{
				bottomRowOffset = tempY - this.Height;
				this.SetBottomRow(y);
				break;
			}
			
			y--;

			if (y <= -1)
			{
				this.SetBottomRow(0);
				bottomRowOffset = 0;
				break;
			}
		}
	}

	/// <summary>
	/// Returns the flag set at the start of Dispose; mouse handling checks it after raising events,
	/// because a handler may dispose the control.
	/// </summary>
	internal new bool IsDisposed()
	{
		return disposed;
	}

	/// <summary>
	/// x and y are relative to the row's top. Item styles are searched last to first, so where
	/// items overlap the one drawn last wins. The result is empty when no item contains the point
	/// or there is no style.
	/// </summary>
	protected string GetItemNameAt(int rowIndex, int x, int y)
	{
		var selected = GetSelectedIndex();
		RowStyle rowStyle;
		if (rowIndex == selected)
		{
			rowStyle = RowStyleList[GetSelectedRowStyleIndex(rowIndex)];
		}
		else
		{
			rowStyle = RowStyleList[GetNormalRowStyleIndex(rowIndex)];
		}
		if (rowStyle == null)
			return string.Empty;
		var itemStyles = rowStyle.ItemStyles;
		for (var i = itemStyles.Count - 1; i >= 0; i--)
		{
			var itemStyle = itemStyles[i];
			if (itemStyle.GetBounds().Contains(x, y))
			{
				return itemStyle.Name;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The selected row is measured with its selected style, so selecting a row can change its
	/// height. This is why SetSelectedIndex resets bottomRow. A null style counts as zero height.
	/// </summary>
	protected int GetRowHeight(int rowIndex)
	{
		var selected = GetSelectedIndex();
		RowStyle rowStyle;
		if (rowIndex == selected)
		{
			rowStyle = RowStyleList[GetSelectedRowStyleIndex(rowIndex)];
		}
		else
		{
			rowStyle = RowStyleList[GetNormalRowStyleIndex(rowIndex)];
		}
		if (rowStyle == null)
			return 0;
		return rowStyle.RowHeight;
	}

	public override ContextMenu ContextMenu
	{
		get
		{
			return contextMenu;
		}
		set
		{
			contextMenu = value;
		}
	}

	public Rows GetRows()
	{
		return rows;
	}

	internal void SetRows(Rows value)
	{
		rows = value;
	}

	public int GetScrollMaximum()
	{
		return scrollBar.Maximum;
	}

	public void SetScrollMaximum(int maximum)
	{
		scrollBar.Maximum = maximum;
	}

	protected Bitmap GetBackBuffer()
	{
		return BackBuffer;
	}

	internal IVScrollBar GetScrollBar()
	{
		return scrollBar;
	}

	internal void SetScrollBar(IVScrollBar bar)
	{
		scrollBar = bar;
	}

	protected void OnScrollBarValueChanged(object sender, EventArgs args)
	{
	}

	/// <summary>
	/// Moves the view so rowIndex is on screen, repaints if asked, and raises selectedIndexChanged
	/// or itemReselected. The event depends on whether the current selection differs from the one
	/// seen on the previous call.
	/// </summary>
	public void SelectRow(int rowIndex, bool refresh, SelectionType selectionType)
	{
		if (this.GetRowCount() == 0)
		{
			if (refresh)
				this.Refresh();
			return;
		}

		//current indexChange
		if (rowIndex < GetTopRow() || (rowIndex == GetTopRow() && TopRowOffset != 0))
		{
			if (rowIndex > GetBottomRow())
			{
				this.SetTopRow(GetBottomRow());
				TopRowOffset = bottomRowOffset;
			}
			else
			{
				this.SetTopRow(rowIndex);
				TopRowOffset = 0;
			}
			if (refresh)
				this.Refresh();
		}
		else if (!IsFullyVisible(rowIndex))
		{
			// A row below the view is aligned to the bottom edge.
			this.ScrollToBottomOf(rowIndex);
			if (refresh)
				this.Refresh();
		}
		else if (refresh)
			this.Refresh();

		//raised event
		if (lastSelectedIndex != GetSelectedIndex())
			this.OnSelectedIndexChanged(selectionType);
		else if (lastSelectedIndex >= 0)
			this.OnItemReselected();

		lastSelectedIndex = GetSelectedIndex();
	}

	/// <summary>
	/// Sums heights from rowIndex upward until they exceed the control height, then makes that row
	/// the top one. Its offset places rowIndex's bottom on the bottom edge. With Height 100,
	/// 40-pixel rows and rowIndex 6: 40, 80, 120 gives top row 4 with offset 20.
	/// </summary>
	private void ScrollToBottomOf(int rowIndex)
	{
		int y = rowIndex;
		int x = 0;

		while(true)
		{
			x += this.GetRowHeight(y);

			if (x > this.Height)
				break;

			y--;

			if (y < 0)
				break;
		}

		// A top row beyond bottomRow would leave space below the last row, so the view pins fully
		// down instead.
		if (y > GetBottomRow())
		{
			this.SetTopRow(GetBottomRow());
			TopRowOffset = bottomRowOffset;
			return;
		}

		this.SetTopRow(y);
		TopRowOffset = x - this.Height;
	}

	/// <summary>
	/// Adds row heights from the top row, starting at -TopRowOffset, through rowIndex, and fails as
	/// soon as the running bottom passes the control height. With offset 10, 40-pixel rows and
	/// Height 100, the third row ends at 110, so it is not fully visible. A row ending exactly at
	/// the edge counts as visible.
	/// </summary>
	private bool IsFullyVisible(int rowIndex)
	{
		int y = this.GetTopRow();
		int tempHeight = -TopRowOffset;

		while (true)
		{
			tempHeight += GetRowHeight(y);
			
			y++;

			if (tempHeight > this.Height)
				return false;

			if (y > rowIndex)
				break;
		}

		return true;
	}

	/// <summary>
	/// Up and Down move the selection (OnKeyDown) instead of the focus.
	/// </summary>
	protected override bool IsInputKey(Keys keyData)
	{
		return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		// While the timer is repeating, the keyboard's own auto-repeat KeyDown events are
		// swallowed, so that only the timer moves the selection.
		if (keyRepeating)
		{
			e.Handled = true;
			return;
		}
		int y;
		switch (e.KeyCode)
		{
			case Keys.Down:
				y = this.GetSelectedIndex() + 1;
				if (y < this.GetRowCount())
				{
					// Non-selectable rows are skipped, so the selection moves to the next
					// selectable row below.
					while (true)
					{
						var row = GetRow(y);
						if (row.IsSelectable)
							break;
						y++;
						if (y >= this.GetRowCount())
							break;
					}
					if (y < this.GetRowCount())
					{
						this.SetSelectedIndex(y);
						this.SelectRow(this.GetSelectedIndex(), true, SelectionType.ByKeyboard);
						// Starts the repeat timer with its 100 ms first delay, in the direction
						// just moved.
						keyRepeating = true;
						scrollDirection = ScrollDirection.Down;
						keyRepeatTimer.Interval = 100;
						keyRepeatTimer.Enabled = true;
					}
					else
						this.SelectRow(this.GetRowCount(), true, SelectionType.ByKeyboard);
				}
				break;
			case Keys.Up:
				y = this.GetSelectedIndex() - 1;
				
				if (y >= 0)
				{
					
					while (true)
					{
						var temp = GetRow(y);
						if (temp.IsSelectable)
							break;
						y--;
						if (y < 0)
							break;
					}
					

					if (y >= 0)
					{
						this.SetSelectedIndex(y);
						this.SelectRow(this.GetSelectedIndex(), true, SelectionType.ByKeyboard);
						keyRepeating = true;
						scrollDirection = ScrollDirection.Up;
						keyRepeatTimer.Interval = 100;
						keyRepeatTimer.Enabled = true;
					}
					else
						this.SelectRow(0, true, SelectionType.ByKeyboard);
				}
				break;
			case Keys.Return:
				// EnterPressed is raised before ItemActivated.
				this.OnEnterPressed();
				this.OnItemActivated();
				break;
			case Keys.Right:
				break;
			default:
				break;
		}

		base.OnKeyDown(e);
	}

	protected override void OnKeyUp(KeyEventArgs e)
	{
		// Stops the repeat begun in OnKeyDown.
		if (keyRepeatTimer.Enabled)
		{
			keyRepeatTimer.Enabled = false;
			this.keyRepeating = false;
			scrollDirection = ScrollDirection.Unknown;
		}
		base.OnKeyUp (e);
	}

	protected override void OnLostFocus(EventArgs e)
	{
		// A key released after focus has moved away does not send KeyUp here, so the repeat also
		// stops when focus is lost.
		if (keyRepeatTimer.Enabled)
		{
			keyRepeatTimer.Enabled = false;
			this.keyRepeating = false;
			scrollDirection = ScrollDirection.Unknown;
		}
		base.OnLostFocus (e);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// Runs the scroll bar layout first when the row count has changed, so rows and bar are
		// drawn at the current size.
		CheckLayout();

		// The buffer matches the client size. OnResize disposes it, and it is rebuilt here at the
		// new size.
		if (BackBuffer == null)
		{
			BackBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			BackGraphics = Graphics.FromImage(BackBuffer);
		}

		Render(BackGraphics);

		// All drawing goes into the buffer, and OnPaintBackground is empty, so the screen is
		// written once per paint.
		e.Graphics.DrawImage(this.GetBackBuffer(), 0, 0);
	}
	
	/// <summary>
	/// Renders the current content off-screen, then slides that bitmap in with PlaySlide.
	/// </summary>
	internal void AnimateSlide(AnimationDirection direction)
	{
		Bitmap bitmap2;
		Graphics graphics;
		
		bitmap2 = new Bitmap(Width,Height);
		graphics = Graphics.FromImage(bitmap2);
		
		this.DrawContent(graphics);
		
		this.PlaySlide(bitmap2,direction);
		
		if(graphics != null){graphics.Dispose();graphics=null;}
		if(bitmap2 != null){bitmap2.Dispose();bitmap2=null;}
	}

	private void PlaySlide(Bitmap image, AnimationDirection direction)
	{
		using (var targetGraphics = this.CreateGraphics())
		{
			// Moves Width/15 pixels every 15 ms, starting three quarters of the width away, and
			// blocks the calling thread meanwhile. With Width 240 the step is 16: frames at 180,
			// 164, ... 4, then the loop ends at -12 and a final frame is drawn at 0.
			int DrawSpeed = this.Width / 15;
			if (direction == AnimationDirection.RightToLeft)
			{
				int scaledWidth = (int) (this.Width * 0.75);
				int x;
				for (x = scaledWidth; x >= 0; x -= DrawSpeed)
				{
					targetGraphics.DrawImage(image, x, 0);
					Thread.Sleep(15);
				}
				if (x != 0)
					targetGraphics.DrawImage(image, 0, 0);
			}
			else
			{
				int xMax = -(int) (this.Width * 0.75);
				int x;
				for (x = xMax; x <= 0; x += DrawSpeed)
				{
					targetGraphics.DrawImage(image, x, 0);
					Thread.Sleep(15);
				}
				if (x != 0)
					targetGraphics.DrawImage(image, 0, 0);
			}
		}
	}


	/// <summary>
	/// Draws directly on the screen without waiting for a paint message, so each step of a scroll
	/// or settle animation shows at once.
	/// </summary>
	internal void RedrawNow()
	{
		using (var myGraphics = this.CreateGraphics())
			DrawContent(myGraphics);
	}

	internal void DrawContent(Graphics graphics)
	{
		CheckLayout();

		if (BackBuffer == null)
		{
			BackBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			BackGraphics = Graphics.FromImage(BackBuffer);
		}
		Render(BackGraphics);

		graphics.DrawImage(GetBackBuffer(), 0, 0);
	}
	private void CheckLayout()
	{
		// Layout is also redone while no rows are cached.
		if(layoutRowCount!=GetRowCount() || GetRows().Count == 0)
		{
			LayoutScrollBar();
			layoutRowCount = GetRowCount();
		}
	}

	/// <summary>
	/// Layer order is background, then rows, then the scroll bar on top. lastSelectedIndex is reset
	/// when the Rows cache is empty, so the next selection raises selectedIndexChanged.
	/// </summary>
	private void Render(Graphics g)
	{
		if (GetRows().Count == 0)
			lastSelectedIndex = -1;

		this.DrawBackground(g);

		int top = 0;
		// With no rows off Windows CE, each RowStyle is drawn once as a sample row. On CE only the
		// message is shown.
		if (this.GetRowCount() == 0 && Environment.OSVersion.Platform != PlatformID.WinCE)
		{
			this.DrawDesignerRows(g);
			GetScrollBar().Draw(g);
			return;
		}
		else if (this.GetRowCount()==0)	// 当前平台是CE
		{
			this.DrawMessage(g, top);
			return;
		}
	

		this.DrawRows(g);
		GetScrollBar().Draw(g);

	}
	/// <summary>
	/// Stacks one sample row for each RowStyle from the top; the cursor is drawn for styles flagged
	/// ShowCursorInDesigner.
	/// </summary>
	private void DrawDesignerRows(Graphics g)
	{
		int top;
		top = 0;
		for (int styleIndex = 0; styleIndex < RowStyleList.Count; styleIndex++)
		{
			var rowStyle = RowStyleList[styleIndex];
			if (rowStyle.ShowCursorInDesigner)
			{
				this.DrawDivider(g, top, rowStyle.RowHeight);
				this.DrawCursor(g, top, rowStyle.RowHeight);
			}
			else
			{
				this.DrawDivider(g, top, rowStyle.RowHeight);
			}
			var itemStyles = rowStyle.ItemStyles;
			for (int itemIndex = 0; itemIndex < itemStyles.Count; itemIndex++)
			{
				var itemStyle = itemStyles[itemIndex];
				this.DrawItemInDesigner(g, styleIndex, itemStyle, top);
			}
			top += rowStyle.RowHeight;
		}
	}

	/// <summary>
	/// Draws from the top row down, starting at -TopRowOffset + OverscrollTop. It stops at the end
	/// of the list, at a missing or detached row, or when the next row would start at or below the
	/// bottom edge.
	/// </summary>
	private void DrawRows(Graphics g)
	{
		#region Paramater_Check

		if (RowStyleList == null || RowStyleList.Count==0)
			throw new NullReferenceException(Messages.GetString(1082318891));
		#endregion

		int index = GetTopRow();	// get the first visible item index
		var y = -TopRowOffset + OverscrollTop;
		while (true)
		{
			if (index >= GetRowCount())
				break;

			var hitObject = this.GetRow(index);
			if (hitObject == null || hitObject.isDetached)
				break;
			RowStyle rowStyle;
			var selected = index == GetSelectedIndex();	// check whether index been selected 
			// The cursor and selected style are used only when the selected row is also
			// selectable.
			if (selected && this.rows[index].IsSelectable)
			{
				rowStyle = RowStyleList[hitObject.SelectedRowStyle];
				this.DrawDivider(g, y, rowStyle.RowHeight);
				this.DrawCursor(g, y, rowStyle.RowHeight);
			}
			else
			{
				rowStyle = RowStyleList[hitObject.NormalRowStyle];
				this.DrawDivider(g, y, rowStyle.RowHeight);
			}


			var itemStyles = rowStyle.ItemStyles;
			for (int itemIndex = 0; itemIndex < itemStyles.Count; itemIndex++)
			{
				var itemStyle = itemStyles[itemIndex];
				if (itemStyle != null)
				{
					var key = itemStyle.Name;

					RowItem rowItem;
					// Row items are created on first draw and cached in the row under the style's
					// Name, so later paints reuse them.
					if (hitObject.Items.ContainsKey(key))
						rowItem = hitObject.Items[key];
					else
					{
						this.CreateRowItem(out rowItem, index, itemStyles[itemIndex], selected);
						hitObject.Items.Add(key, rowItem);
					}
					
					var drawStyle = itemStyles[itemIndex];
					this.DrawItem(g, rowItem, index, drawStyle, y);
				}
			}

			y += rowStyle.RowHeight;
			index++;
			if (y >= this.Height)
				break;
		}
		// The scroll bar's page size becomes the number of rows just drawn.
		GetScrollBar().LargeChange = index - GetTopRow();
	}

	public int GetSelectedIndex()
	{
		return selectedIndex;
	}

	/// <summary>
	/// Accepted when the row is selectable or GetRow returns null (out of range, or the fetch
	/// failed). bottomRow is reset because the selected style may change row heights.
	/// </summary>
	public void SetSelectedIndex(int rowIndex)
	{
		var temp = this.GetRow(rowIndex);
		if (temp == null || temp.IsSelectable)
		{
			selectedIndex = rowIndex;
			SetBottomRow(-1);
		}
	}

	/// <summary>
	/// Dispatches on the style's runtime type; a style of another type draws nothing.
	/// </summary>
	private void DrawItemInDesigner(Graphics g, int styleIndex, ItemStyle style, int top)
	{
		if (style is ItemStyleText)
		{
			var textStyle = style as ItemStyleText;
			if (textStyle == null)
				return;
			textStyle.DrawInDesginer(g, top);
			return;
		}
		if (style is ItemStyleImage)
		{
			var imageStyle = style as ItemStyleImage;
			if (imageStyle == null)
				return;
			imageStyle.DrawInDesginer(g, top);
			return;
		}
		if (style is ItemStyleCheckBox)
		{
			var checkBoxStyle = style as ItemStyleCheckBox;
			if (checkBoxStyle == null)
				return;
			checkBoxStyle.DrawInDesginer(g, top);
			return;
		}
		if (style is ItemStyleRectangle)
		{
			var rectangleStyle = style as ItemStyleRectangle;
			if (rectangleStyle == null)
				return;
			rectangleStyle.DrawInDesginer(g, top);
			return;
		}
	}

	/// <summary>
	/// Dispatches on the item's DataType; when the style and item do not both cast to the matching
	/// pair, nothing is drawn.
	/// </summary>
	private void DrawItem(Graphics g, RowItem item, int rowIndex, ItemStyle style, int top)
	{
		if (item.DataType == RowItemType.RowItemText)
		{
			var textStyle = style as ItemStyleText;
			var textItem = item as RowItemText;
			if (textStyle ==null || textItem == null)
				return;
			textStyle.Draw(g, textItem, top);
			return;
		}
		if (item.DataType == RowItemType.RowItemImage)
		{
			var imageStyle = style as ItemStyleImage;
			var imageItem = item as RowItemImage;
			if (imageStyle == null || imageItem == null)
				return;
			imageStyle.Draw(g, imageItem, top);
			return;
		}
		if (item.DataType == RowItemType.RowItemCheckBox)
		{
			var checkBoxStyle = style as ItemStyleCheckBox;
			var checkBoxItem = item as RowItemCheckBox;
			if (checkBoxStyle == null || checkBoxItem == null)
				return;
			checkBoxStyle.Draw(g, checkBoxItem, top);
			return;
		}
		if (item.DataType == RowItemType.RowItemRectangle)
		{
			var rectangleStyle = style as ItemStyleRectangle;
			var rectangleItem = item as RowItemRectangle;
			if (rectangleStyle == null || rectangleItem == null)
				return;
			rectangleStyle.Draw(g, rectangleItem, top);
			return;
		}
	}

	private void DrawCursor(Graphics g, int top, int height)
	{
		if (useGradientCursor)
		{
			// The width excludes a visible scroll bar, so the cursor never lies under it.
			Rectangle rectangle = new Rectangle(0, top, this.ClientSize.Width-(this.GetScrollBar().Visible ? this.GetScrollBar().Size.Width : 0), height);
			Color c = inkColor.Color4;
			this.DrawInkCursor(g, rectangle, inkColor, c);
			return;
		}

		g.FillRectangle(
			BrushPenCache.GetBrush(SystemColors.Highlight), 
			0,
			top,
			this.ClientSize.Width - (this.GetScrollBar().Visible ? this.GetScrollBar().Size.Width : 0),
			height);
	}

	/// <summary>
	/// The cursor is rendered once into cursorCache at the size of the first bounds it gets, then
	/// stretched into later bounds. It is rebuilt after a resize, a color change or a scale change.
	/// </summary>
	private void DrawInkCursor(Graphics g, Rectangle bounds, InkColor colors, Color edgeColor)
	{
		if (cursorCache == null)
		{
			cursorCache = new Bitmap(bounds.Width,bounds.Height);
			cursorAttributes = new ImageAttributes();
			cursorAttributes.SetColorKey(transparentKey, transparentKey);

			using (Graphics cacheGraphics = Graphics.FromImage(cursorCache))
			{
				var area = new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1);
				cacheGraphics.Clear(transparentKey);
				// The static fallback flag is set only for this render and cleared after it.
				RectangleRenderer.UseGdiFallback = true;
				inkRenderer.SetRenderMode(SmoothingMode.AntiAlias);
				inkRenderer.DrawInkStroke(cacheGraphics, area, this.GetScale(), colors, edgeColor);
				RectangleRenderer.UseGdiFallback = false;
			}
		}
		// cursorAttributes keys out transparentKey, so the cleared background of the cache does
		// not cover the row.
		g.DrawImage(cursorCache, bounds, 0, 0, cursorCache.Width, cursorCache.Height,GraphicsUnit.Pixel,cursorAttributes);
	}

	private InkGradient CreateCursorGradient(InkColor colors)
	{
		var gradient = new InkGradient();
		gradient.Mode = GradientMode.TopToBottom;
		gradient.Add(new GradientStop(0, colors.Color1));
		if (!colors.Color2.Equals(Color.Empty))
			gradient.Add(new GradientStop(49, colors.Color2));
		if (!colors.Color3.Equals(Color.Empty))
			gradient.Add(new GradientStop(50, colors.Color3));
		gradient.Add(new GradientStop(100, colors.Color4));
		return gradient;
	}

	private void DrawDivider(Graphics g, int top, int height)
	{
		if (!showDividers)
			return;
		// draw divder line
		g.DrawLine(BrushPenCache.GetPen(dividerColor), 0, top + height, this.ClientSize.Width - (this.GetScrollBar().Visible ? this.GetScrollBar().Size.Width : 0), top + height);
	}

	private void DrawMessage(Graphics g, int top)
	{
		var vRectangle = g.MeasureString(message, messageFont);
		// Centered horizontally and drawn at the given top.
		g.DrawString(message, messageFont, BrushPenCache.GetBrush(this.ForeColor), (this.Width-vRectangle.Width)/2, top);
	}

	/// <summary>
	/// Tries, in order: the panel's own image, the gradient, the shared static image, the
	/// grandparent's canvas, then a clear to the parent's BackColor (or the panel's own when there
	/// is no parent). Both images share scaledBackground, so it is scaled once per size and dropped
	/// on resize or image change.
	/// </summary>
	private void DrawBackground(Graphics g)
	{
		if (g == null)
			return;
		if (backgroundImage != null)
		{
			if (scaledBackground == null)
			{
				scaledBackground = new Bitmap(this.Width, this.Height);
				using (var sg = Graphics.FromImage(scaledBackground))
				{
					var srcRect = new Rectangle(0, 0, backgroundImage.Width, backgroundImage.Height);
					var destRect = new Rectangle(0, 0, this.Width, this.Height);
					sg.DrawImage(backgroundImage, destRect, srcRect, GraphicsUnit.Pixel);
				}
			}

			g.DrawImage(scaledBackground, 0, 0);

			return;
		}
		if (this.useGradientBackground)
		{
			this.FillGradient(g);
			return;
		}
		
		if (TouchList.StaticBackgroundImage != null)
		{
			if (scaledBackground == null)
			{
				scaledBackground = new Bitmap(this.Width, this.Height);
				using (var sg = Graphics.FromImage(scaledBackground))
				{
					var srcRect = new Rectangle(0, 0, TouchList.StaticBackgroundImage.Width, TouchList.StaticBackgroundImage.Height);
					var destRect = new Rectangle(0, 0, this.Width, this.Height);
					sg.DrawImage(TouchList.StaticBackgroundImage,destRect,srcRect, GraphicsUnit.Pixel);
				}
			}

			g.DrawImage(scaledBackground, 0, 0);
			return;
		}

		// The type name comes from Messages. When the grandparent is of that type, its canvas
		// bitmap is used as the background.
		Type type = Type.GetType(Messages.GetString(1082318933));

		if (type == null || this.Parent == null || !type.IsInstanceOfType(this.Parent.Parent))
		{
			if (this.Parent == null)
			{
				g.Clear(this.BackColor);
				return;
			}
			else
			{
				g.Clear(Parent.BackColor);
				return;
			}
		}

		this.DrawParentCanvas(g, type);
	}

	private void DrawImageBackground(Graphics g)
	{
		if (backgroundImage != null)
		{
			if (scaledBackground == null)
			{
				scaledBackground = new Bitmap(this.Width, this.Height);
				using (var sg = Graphics.FromImage(scaledBackground))
				{
					var srcRect = new Rectangle(0, 0, backgroundImage.Width, backgroundImage.Height);
					var destRect = new Rectangle(0, 0, this.Width, this.Height);
					sg.DrawImage(backgroundImage, destRect, srcRect, GraphicsUnit.Pixel);
				}
			}
			g.DrawImage(scaledBackground, 0, 0);
			return;
		}
		this.ClearBackground(g);
	}

	private void DrawGradientBackground(Graphics g)
	{
		this.FillGradient(g);
	}

	private void DrawStaticBackground(Graphics g)
	{
		if (TouchList.StaticBackgroundImage != null)
		{
			if (scaledBackground == null)
			{
				scaledBackground = new Bitmap(this.Width, this.Height);
				using (var sg = Graphics.FromImage(scaledBackground))
				{
					var srcRect = new Rectangle(0, 0, TouchList.StaticBackgroundImage.Width, TouchList.StaticBackgroundImage.Height);
					var destRect = new Rectangle(0, 0, this.Width, this.Height);
					sg.DrawImage(TouchList.StaticBackgroundImage, destRect, srcRect, GraphicsUnit.Pixel);
				}
			}
			g.DrawImage(scaledBackground, 0, 0);
			return;
		}

		this.ClearBackground(g);
	}
	
	private void DrawParentBackground(Graphics g)
	{
		var type = Type.GetType(Messages.GetString(1082318933));
		if (type == null || this.Parent == null || !type.IsInstanceOfType(this.Parent.Parent))
		{
			ClearBackground(g);
			return;
		}
		
		this.DrawParentCanvas(g, type);
	}

	private void ClearBackground(Graphics g)
	{
		if (this.Parent == null)
		{
			g.Clear(this.BackColor);
			return;
		}
		g.Clear(Parent.BackColor);
	}

	/// <summary>
	/// Expects Parent to be non-null; subscribes only when the grandparent implements
	/// INotifyPropertyChanged.
	/// </summary>
	private void AttachParentNotify()
	{
		var control = this.Parent.Parent;

		if (control != null && control as INotifyPropertyChanged != null)
		{
			var notify = control as INotifyPropertyChanged;
			notify.PropertyChanged += new PropertyChangedEventHandler(OnParentPropertyChanged);
		}
	}

	private void DetachParentNotify()
	{
		var control = this.Parent.Parent;

		if (control != null && control as INotifyPropertyChanged != null)
		{
			var notify = control as INotifyPropertyChanged;
			notify.PropertyChanged -= new PropertyChangedEventHandler(OnParentPropertyChanged);
		}
	}


	private void OnParentPropertyChanged(object sender, PropertyChangedEventArgs args)
	{
	}

	/// <summary>
	/// Reads a Bitmap property by reflection from the grandparent and copies the region at the
	/// parent's Location. This makes the panel show the part of that canvas behind it. Throws
	/// MissingMethodException when the property is absent.
	/// </summary>
	private void DrawParentCanvas(Graphics g, Type canvasType)
	{
		Control vParentParent = this.Parent.Parent;
		Control vParent = this.Parent;

		PropertyInfo pInfo = canvasType.GetProperty(Messages.GetString(1082319306));

		if (pInfo != null)
		{
			var baseCanvas = (Bitmap)pInfo.GetValue(vParentParent, null);
			Rectangle destRect = new Rectangle(0, 0, this.Width, this.Height);
			Rectangle srcRect = destRect;
			srcRect.X = vParent.Location.X;
			srcRect.Y = vParent.Location.Y;
			g.DrawImage(baseCanvas, destRect, srcRect, GraphicsUnit.Pixel);
		}
		else
			throw new MissingMethodException(Messages.GetString(1082319141));
	}

	private void FillGradient(Graphics g)
	{
		// Also checked here, so no gradient is drawn while the gradient background is off.
		if (!useGradientBackground)
			return;

		GradientFill.FillGradient(g, this.ClientRectangle, gradientStartColor, gradientEndColor, gradientDirection);
	}

	private Color GetCornerColor(Bitmap image)
	{
		return image.GetPixel(0, 0);
	}

	protected override void OnPaintBackground(PaintEventArgs e)
	{

	}

	/// <summary>
	/// Only the left button starts a tap or pan. A press is a tap candidate only while taps are
	/// enabled, which is not during a scroll started by SetScrollPosition.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		if (e.Button != MouseButtons.Left)
		{
			base.OnMouseDown(e);
			return;
		}
		bottomRow = -1;
		fingerDown = true;
		tapStart = tapEnabled?new Point(e.X,e.Y):new Point(-1,-1);
		int hitPoint;
		var hitItem = HitTest(e.X, e.Y,out hitPoint);
		tapTolerance = this.GetRowHeight(hitItem) / 3;

		// A context-menu gesture shows the menu and skips both panning and taking focus.
		if(ContextMenu !=null && ContextMenuHelper.IsContextMenuGesture(e,this.Handle))
		{
			ContextMenu.Show(this,new Point(e.X,e.Y));
			return;
		}
		gestureScroller.BeginPan(e.X, e.Y);
		base.OnMouseDown(e);
		this.Focus();
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (e.Button != MouseButtons.Left)
			return;

		// Moving farther than the tolerance on either axis cancels the tap candidate.
		if (tapStart.Y != -1)
		{
			if (Math.Abs(tapStart.Y - e.Y) > tapTolerance ||
				Math.Abs(tapStart.X - e.X) > tapTolerance
				)
				tapStart = new Point(-1, -1);
		}

		gestureScroller.UpdatePan(e.X, e.Y);
	}

	/// <summary>
	/// A release within the tolerance of its press counts as a tap on the row under it. A tap on a
	/// non-selectable row or on empty space does nothing more.
	/// </summary>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		if (e.Button != MouseButtons.Left)
		{
			base.OnMouseUp(e);
			return;
		}
		if (this.IsDisposed())
			return;
		this.fingerDown = false;

		if (tapStart.Y != -1)
		{

			if (Math.Abs(tapStart.Y - e.Y) < tapTolerance &&
				Math.Abs(tapStart.X - e.X) < tapTolerance
			)
			{
				int hitRow;
				int hitPoint = HitTest(e, out hitRow);

				if (hitPoint < 0 || !this.GetRows()[hitPoint].IsSelectable)
				{
					base.OnMouseUp(e);
					return;
				}

				// With a RowItemClicked handler attached, the item under the pointer is found in
				// row coordinates (e.Y minus the row top). When its HandleClick returns true, the
				// view is redrawn before the event is raised.
				if (hitRow >= 0)
				{
					if (this.rowItemClicked != null)
					{
						var fieldName = this.GetItemNameAt(hitPoint, e.X, e.Y - hitRow);
						if (fieldName != null && fieldName.Length > 0)
						{
							var temp = this.GetRows()[hitPoint].Items[fieldName];
							if (temp.HandleClick())
							{
								this.RedrawNow();
							}
							this.OnRowItemClicked(fieldName, hitPoint);
						}
						// A handler may have disposed the control, so no further work is done
						// then.
						if (this.IsDisposed())
							return;
					}
				}
				if (hitPoint < this.GetRowCount())
				{
					this.SetSelectedIndex(hitPoint);
					this.SelectRow(this.GetSelectedIndex(), true, SelectionType.ByMouse);
					if (this.IsDisposed())
						return;
				}
			}
		}
		
		// Without overscroll the pan ends normally; otherwise tracking stops and the overscroll
		// settles.
		if (OverscrollTop == 0 && OverscrollBottom == 0)
		{
			gestureScroller.EndPan(e.X, e.Y);
		}
		else
		{
			gestureScroller.ResetTracking();
			this.OnGesture(GestureEvent.FlickFinished);
		}

		base.OnMouseUp(e);
		tapStart = new Point(-1, -1);
	}

	private int HitTest(MouseEventArgs e, out int rowTop)
	{
		return this.HitTest(e.X, e.Y, out rowTop);
	}

	/// <summary>
	/// Walks visible rows from -TopRowOffset and returns the first row whose bottom reaches y, with
	/// its top in rowTop. With offset 10, 40-pixel rows, topRow 3 and y 50: row 3 spans -10..30,
	/// row 4 spans 30..70, so the result is 4 with rowTop 30. Returns -1 when the walk runs past
	/// the last row.
	/// </summary>
	private int HitTest(int x, int y, out int rowTop)
	{
		int index = this.GetTopRow();
		int bottom = -this.TopRowOffset;
		rowTop = -1;
		while (true)
		{
			if (index < 0 || index >= this.GetRowCount())
				return -1;
			var row = this.GetRow(index);
			if (row == null || row.isDetached)
				break;
			RowStyle rowStyle;
			if (index == this.GetSelectedIndex())
			{
				rowStyle = this.RowStyleList[row.SelectedRowStyle];
			}
			else
			{
				rowStyle = this.RowStyleList[row.NormalRowStyle];
			}
			rowTop = bottom;
			bottom += rowStyle.RowHeight;
			index++;
			if (bottom >= y)
				break;
		}

		return index - 1;
	}

	/// <summary>
	/// Halves the pull on each frame with a synchronous redraw, snaps to 0 once it is at most 10
	/// scaled pixels, then draws the final frame.
	/// </summary>
	private void SettleOverscrollBottom()
	{
		int k = 2;
		do
		{
			this.RedrawNow();
			OverscrollBottom -= OverscrollBottom / k;
		} while (OverscrollBottom > 10 * ScaleFactor.Height);
		OverscrollBottom = 0;

		this.RedrawNow();
	}

	/// <summary>
	/// With OverscrollTop 100 at scale 1, frames are drawn at 100, 50, 25 and 13, then at 0.
	/// </summary>
	private void SettleOverscrollTop()
	{
		int k = 2;
		do
		{
			this.RedrawNow();
			OverscrollTop -= OverscrollTop / k;
		} while (OverscrollTop > 10 * ScaleFactor.Height);
		OverscrollTop = 0;

		this.RedrawNow();
	}

	/// <summary>
	/// Also disposes the image given to SetBackgroundImage, so the caller should not use that
	/// bitmap after disposal.
	/// </summary>
	private void ReleaseResources()
	{
		gestureScroller.ResetTracking();
		gestureScroller.SetTarget(null);
		if (inkRenderer != null)
		{
			inkRenderer.Release();
		}
		if(messageFont != null)
		{
			messageFont.Dispose();
			messageFont = null;
		}
		if (backgroundImage != null)
		{
			backgroundImage.Dispose();
			backgroundImage = null;
		}
		if (scaledBackground != null)
		{
			scaledBackground.Dispose();
			scaledBackground = null;
		}
		if (cursorCache != null)
		{
			cursorCache.Dispose();
			cursorCache = null;
		}
		if (BackGraphics != null)
		{
			BackGraphics.Dispose();
			BackGraphics = null;
		}
		if (BackBuffer != null)
		{
			BackBuffer.Dispose();
			BackBuffer = null;
		}
	}

	/// <summary>
	/// Drops every bitmap sized to the old control. OnPaint, DrawBackground and DrawInkCursor
	/// rebuild them at the new size.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		this.bottomRow = -1;
		if (scaledBackground != null)
		{
			scaledBackground.Dispose();
			scaledBackground = null;
		}
		if (cursorCache != null)
		{
			cursorCache.Dispose();
			cursorCache = null;
		}
		if (BackGraphics != null)
		{
			BackGraphics.Dispose();
			BackGraphics = null;
		}
		if (BackBuffer != null)
		{
			BackBuffer.Dispose();
			BackBuffer = null;
		}
		this.LayoutScrollBar();
	}

	/// <summary>
	/// Places the bar along the right edge at full height and shows it only when rows overflow.
	/// Each RowStyle is given the width left for rows, and the maximum is set to the row count.
	/// </summary>
	public void LayoutScrollBar()
	{
		if (scrollBar != null)
		{
			scrollBar.Size = new Size(this.GetScrollBarWidth(), this.Height);
			scrollBar.Location = new Point(this.Width - scrollBar.Size.Width, 0);
			if (this.NeedsScrollBar())
				scrollBar.Visible = true;
			else
				scrollBar.Visible = false;
			int aSizeWidth;
			if (scrollBar != null && scrollBar.Visible)
				aSizeWidth = this.Width - this.GetScrollBarWidth();
			else
				aSizeWidth = this.Width;
			int x;
			if (RowStyleList != null)
			{
				for (x = 0; x < RowStyleList.Count; x++)
				{
					RowStyleList[x].SetHeightLimit(aSizeWidth);
				}
			}

			scrollBar.Maximum = this.GetRowCount();
		}
	}

	/// <summary>
	/// Adds row heights from row 0 and returns true as soon as the total exceeds the control
	/// height.
	/// </summary>
	private bool NeedsScrollBar()
	{
		if(Row.DefaultNormalRowStyle == -1 &&
			Row.DefaultSelectedRowStyle == -1 &&
			RowStyleList.Count==0
			)
			return false;

		
		var y = 0;
		var totalHeight = 0;
		do
		{
			totalHeight += this.GetRowHeight(y);
			y++;
			if (totalHeight > this.Height)
				return true;
		} while (y < this.GetRowCount());

		return false;
	}

	protected Color GetContrastColor(Color color)
	{
		if (color.Equals(Color.Empty))
			return Color.Black;
		// A channel sum above 256 picks black: (200, 50, 20) sums to 270 and gives black, while
		// (100, 100, 50) sums to 250 and gives white. Color.Empty also gives black.
		var brightness = color.R + color.G + color.B;
		if (brightness > 256)
			return Color.Black;
		return Color.White;
	}

	protected bool SupportsAlphaDrawing()
	{
		return Environment.OSVersion.Platform != PlatformID.WinCE;
	}

	/// <summary>
	/// Returns -1 outside the list. For rows not yet loaded, or detached, it returns the shared
	/// default without fetching the row.
	/// </summary>
	protected int GetNormalRowStyleIndex(int rowIndex)
	{
		if (rowIndex < 0 || rowIndex >= this.GetRowCount())
			return -1;
		if (rowIndex >= GetRows().Count || GetRows()[rowIndex].isDetached)
			return Row.DefaultNormalRowStyle;
		return GetRows()[rowIndex].NormalRowStyle;
	}

	protected int GetSelectedRowStyleIndex(int rowIndex)
	{
		if (rowIndex < 0 || rowIndex >= this.GetRowCount())
			return -1;
		if (rowIndex >= GetRows().Count || GetRows()[rowIndex].isDetached)
			return Row.DefaultSelectedRowStyle;
		return GetRows()[rowIndex].SelectedRowStyle;
	}

	protected Row GetRow(int rowIndex)
	{
		if (rowIndex < 0 || rowIndex >= this.GetRowCount())
			return null;
		// Rows not yet loaded, or marked detached, are fetched from the parent TouchList and
		// cached. A null fetch leaves the slot unchanged.
		if (rowIndex >= GetRows().Count || GetRows()[rowIndex].isDetached)
		{
			var temp = this.FetchRow(rowIndex);
			if (temp != null)
			{
				GetRows()[rowIndex] = temp;
				GetRows()[rowIndex].isDetached = false;
			}
			return temp;
		}
		else
			return GetRows()[rowIndex];
	}

	/// <summary>
	/// Returns null unless the parent is a TouchList, which builds the row.
	/// </summary>
	protected Row FetchRow(int rowIndex)
	{
		if (this.Parent == null)
			return null;
		var temp = this.Parent as TouchList;
		if (temp == null)
			return null;
		return temp.CreateRow(rowIndex);
	}

	/// <summary>
	/// Delegates to the parent TouchList; item is null when there is no such parent.
	/// </summary>
	protected void CreateRowItem(out RowItem item, int rowIndex, ItemStyle style, bool selected)
	{
		if (this.Parent == null)
		{
			item = null;
			return;
		}
		var temp = this.Parent as TouchList;
		if (temp == null)
		{
			item = null;
			return;
		}

		temp.CreateRowItem(out item, rowIndex, style, selected);
	}

	protected override void Dispose(bool disposing)
	{
		// The flag is set before anything is released, so mouse handlers that check IsDisposed
		// stop early.
		this.disposed = true;
		this.ReleaseResources();
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Direction in which the key-repeat timer steps the selection.
	/// </summary>
	private enum ScrollDirection
	{
		Unknown = -1,
		Up = 0,
		Down = 1
	}

	private ScrollDirection scrollDirection = ScrollDirection.Unknown;

	private ScrollOffsetHandler scrollOffsetHandler;
	private FlickStateHandler flickStateHandler;

	// Fields
	private IContainer components = null;
	/// <summary>
	/// Creates the components container that Dispose releases, and scales the control by DPI.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.AutoScaleMode = AutoScaleMode.Dpi;
	}

	/// <summary>
	/// Delegate types used to re-post SetScrollPosition and OnGesture to the control's thread with
	/// BeginInvoke.
	/// </summary>
	private delegate void ScrollOffsetHandler(int p0);

	private delegate void FlickStateHandler(GestureEvent p0);
}
