/*
 * A Windows Forms user control that wraps a TouchList docked to fill it and shows a flat array of
 * strings as rows. Most appearance properties pass straight through to the inner list, while the
 * layout properties edit item styles inside two row styles built at construction: index 0 for
 * normal rows and index 1 for the selected row, each holding left image, text, subtext and right
 * image in that order. Setting Items hands the strings to a GatheringManager shared with the inner
 * list and sets the row count, and selection and key events from the inner list are raised again
 * as this control's own events. The constructor must compute the DPI scale factor before building
 * the list, since row heights are scaled from it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace EvreRex
{
	public class TouchListLite : UserControl
	{
		#region Variables
		/// <summary>
		/// The inner list that does the drawing and input; created in InitializeTouchList and
		/// docked to fill this control, so most properties below forward to it.
		/// </summary>
		private TouchList m_list;
		/// <summary>
		/// The strings shown as rows, index i feeding row i; starts as an empty array.
		/// </summary>
		private string[] m_items;
		/// <summary>
		/// Kept alongside Items; setting it neither changes rows nor refreshes the control.
		/// </summary>
		private object[] m_tags;
		/// <summary>
		/// Shared with the inner list in InitializeTouchList, so the lines from Items and the image
		/// list reach the rows through this object.
		/// </summary>
		private GatheringManager m_gatheringManager = new GatheringManager();
		private IContainer components;
		#endregion

		#region Constructor
		public TouchListLite()
		{
			InitializeComponent();
			// The scale factor must be set before InitializeTouchList, because InitializeRowStyles
			// multiplies the 36-pixel base row height by it; at 120 DPI, 36 × 1.25 gives 45.
			RowPanel.ScaleFactor = CurrentScaleFactor;
			// Empty arrays rather than null, so Items.Length and GatherRowItem work before any
			// items are set.
			m_items = new string[] { };
			m_tags = new object[] { };

			InitializeTouchList();
			// The default image list is handed to the rows like one that is set.
			ImageList = m_ImageList;
		}
		#endregion

		#region Styles
		#region RowStyles
		/// <summary>
		/// Shared by all instances; ShouldSerializeNormalRowStructure compares this control's
		/// normal style against DefaultNormalRow as a baseline.
		/// </summary>
		internal static RowStyle DefaultNormalRow = new RowStyle();
		internal static RowStyle DefaultSelectedRow = new RowStyle();
		/// <summary>
		/// Replaced in InitializeRowStyles by the normal style that becomes RowStyles[0]; RowHeight
		/// reads its height from here.
		/// </summary>
		private RowStyle m_rowNormalStyle = new RowStyle();
		private RowStyle m_rowSelectedStyle = new RowStyle();

		public Color ScrollBarColor
		{
			get
			{
				return m_list.ScrollBarColor;
			}
			set
			{
				m_list.ScrollBarColor = value;
			}
		}

		/// <summary>
		/// This returns true only when the color differs from DarkGray, so only a non-DarkGray
		/// color is serialized.
		/// </summary>
		protected virtual bool ShouldSerializeScrollBarColor()
		{
			return !Color.DarkGray.Equals(ScrollBarColor);
		}

		public bool UseGradientBackground
		{
			get
			{
				return m_list.UseGradientBackground;
			}
			set
			{
				m_list.UseGradientBackground = value;
			}
		}

		/// <summary>
		/// InitializeTouchList turns the gradient background on, so only the off state differs from
		/// the default and is written by the designer.
		/// </summary>
		protected bool ShouldSerializeUseGradientBackground()
		{
			return UseGradientBackground == false;
		}

		public GradientFill.FillDirection BackgroundFillDirection
		{
			get
			{
				return m_list.BackgroundFillDirection;
			}
			set
			{
				m_list.BackgroundFillDirection = value;
			}
		}

		/// <summary>
		/// LeftToRight is the baseline; any other direction is serialized.
		/// </summary>
		protected bool ShouldSerializeBackgroundFillDirection()
		{
			return (BackgroundFillDirection != GradientFill.FillDirection.LeftToRight);
		}

		/// <summary>
		/// Both the base control and the inner list get the color, so the list, which covers the
		/// whole control, matches it.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				m_list.BackColor = value;
			}
		}

		public Color BackgroundStartColor
		{
			get
			{
				return m_list.BackgroundStartColor;
			}
			set
			{
				m_list.BackgroundStartColor = value;
			}
		}

		public Color BackgroundEndColor
		{
			get
			{
				return m_list.BackgroundEndColor;
			}
			set
			{
				m_list.BackgroundEndColor = value;
			}
		}

		/// <summary>
		/// Invalidate makes the inner list repaint so the new cursor gradient shows.
		/// </summary>
		public InkColor CursorGradientBackground
		{
			get
			{
				return m_list.CursorGradientBackground;
			}
			set
			{
				m_list.CursorGradientBackground = value;
				m_list.Invalidate();
			}
		}

		/// <summary>
		/// Serialized whenever a gradient object is set; InitializeTouchList sets one, so this
		/// stays true unless the property is set to null.
		/// </summary>
		protected virtual bool ShouldSerializeCursorGradientBackground()
		{
			return m_list.CursorGradientBackground != null;
		}

		public bool UseGradientCursor
		{
			get
			{
				return m_list.UseGradientCursor;
			}
			set
			{
				m_list.UseGradientCursor = value;
			}
		}

		/// <summary>
		/// InitializeTouchList turns the gradient cursor on, so only false is written.
		/// </summary>
		protected bool ShouldSerializeUseGradientCursor()
		{
			return UseGradientCursor == false;
		}

		public int CursorRadius
		{
			get
			{
				return m_list.CursorRadius;
			}
			set
			{
				m_list.CursorRadius = value;
				m_list.ForceRefresh();
			}
		}

		/// <summary>
		/// The radius starts at 0 in InitializeTouchList, so any other value is serialized.
		/// </summary>
		protected bool ShouldSerializeCursorRadius()
		{
			return CursorRadius != 0;
		}

		public bool SeparatorEnabled
		{
			get
			{
				return m_list.SeparatorEnabled;
			}
			set
			{
				m_list.SeparatorEnabled = value;
				m_list.Invalidate();
			}
		}

		/// <summary>
		/// Serialized only when separators are turned off.
		/// </summary>
		protected bool ShouldSerializeSeparatorEnabled()
		{
			return SeparatorEnabled == false;
		}

		public Color SeparatorColor
		{
			get
			{
				return m_list.SeparatorColor;
			}
			set
			{
				m_list.SeparatorColor = value;
				m_list.ForceRefresh();
			}
		}

		/// <summary>
		/// LightGray is the baseline; any other separator color is serialized.
		/// </summary>
		protected bool ShouldSerializeSeparatorColor()
		{
			return m_list.SeparatorColor.Equals(Color.LightGray) == false;
		}

		public Bitmap BackgroundImage
		{
			get
			{
				return m_list.BackgroundImage;
			}
			set
			{
				m_list.BackgroundImage = value;
			}
		}

		public bool OverScrollingEnabled
		{
			get
			{
				return m_list.OverScrollingEnabled;
			}
			set
			{
				m_list.OverScrollingEnabled = value;
			}
		}

		/// <summary>
		/// Serialized only when over-scrolling is turned off.
		/// </summary>
		protected virtual bool ShouldSerializeOverScrollingEnabled()
		{
			return OverScrollingEnabled == false;
		}

		/// <summary>
		/// Reads from m_rowNormalStyle but writes to both entries of the inner list's RowStyles;
		/// after InitializeRowStyles the first entry is that same object, so the getter sees the
		/// new value.
		/// </summary>
		public int RowHeight
		{
			get
			{
				return m_rowNormalStyle.RowHeight;
			}
			set
			{
				// Both styles get the same height so a row keeps its size when it becomes
				// selected.
				m_list.RowStyles[0].RowHeight = value;
				m_list.RowStyles[1].RowHeight = value;
				ReDraw();
			}
		}

		/// <summary>
		/// Compares against the unscaled 36: at 96 DPI the initial height is exactly 36 and is not
		/// written, while at 144 DPI it starts at 54 and is.
		/// </summary>
		protected bool ShouldSerializeRowHeight()
		{
			return m_rowNormalStyle.RowHeight != 36;
		}
		#endregion

		#region NormalRowStructure
		#region Public Methods
		internal RowStyle GetNormalRowStyle()
		{
			return m_rowNormalStyle;
		}

		/// <summary>
		/// Replaces only the field that RowHeight and ShouldSerializeNormalRowStructure read; the
		/// entries in the inner list's RowStyles stay as they are.
		/// </summary>
		internal void SetNormalRowStyle(RowStyle aStyle)
		{
			m_rowNormalStyle = aStyle;
		}
		#endregion

		/// <summary>
		/// False when there is no normal style, true when the row height or the number of item
		/// styles differs from DefaultNormalRow, false otherwise.
		/// </summary>
		protected virtual bool ShouldSerializeNormalRowStructure()
		{
			bool result = false;
			if (m_rowNormalStyle == null)
				return false;
			if (m_rowNormalStyle.RowHeight != DefaultNormalRow.RowHeight || m_rowNormalStyle.ItemStyles.Count != DefaultNormalRow.ItemStyles.Count)
				return true;
			return result;
		}
		#endregion

		#region SelectedRowStructure
		#region Public Methods
		internal RowStyle GetSelectedRowStyle()
		{
			return m_rowSelectedStyle;
		}

		internal void SetSelectedRowStyle(RowStyle aStyle)
		{
			m_rowSelectedStyle = aStyle;
		}
		#endregion

		/// <summary>
		/// Asks the designer to serialize the selected row structure in every case.
		/// </summary>
		protected virtual bool ShouldSerializeSelectedRowStructure()
		{
			return true;
		}
		#endregion
		#endregion
		#region Items
		public string[] Items
		{
			get
			{
				return m_items;
			}
			set
			{
				m_items = value;
				// With items present and nothing selected, the first row becomes selected; an
				// existing selection index is kept as it is.
				if (m_items.Length > 0 && m_list.SelectedIndex == -1) {
					m_list.SetSelectedIndexValue(0);
				}
				// An empty array clears the selection to -1.
				if (m_items.Length == 0) {
					m_list.SetSelectedIndexValue(-1);
				}
				// Rows are cleared before the new lines and count are handed over, then the list
				// is refreshed; setting {"A","B"} with no selection selects row 0 and sets
				// AllRowsCount to 2.
				m_list.Rows.Clear();
				m_gatheringManager.SetLines(m_items);
				m_list.AllRowsCount = m_items.Length;
				m_list.ForceRefresh();
			}
		}
		public object[] Tags
		{
			get
			{
				return m_tags;
			}
			set
			{
				m_tags = value;
			}
		}
		#endregion

		#region ImageList
		/// <summary>
		/// Starts as a fresh image list, which the constructor then passes through the setter so it
		/// is wired up like any assigned list.
		/// </summary>
		TImageList m_ImageList = new TImageList();
		public TImageList ImageList
		{
			get
			{
				return m_ImageList;
			}
			set
			{
				// The handler is detached from the old list first, so changes to a replaced list
				// no longer refresh this control.
				if (m_ImageList != null)
				{
					m_ImageList.PropertyChanged -= new PropertyChangedEventHandler(TImageList_PropertyChanged);
				}
				m_ImageList = value;
				// The gathering manager gets the same list, and the new list's PropertyChanged is
				// hooked so its changes refresh the inner list.
				m_gatheringManager.imageList = m_ImageList;
				m_ImageList.PropertyChanged += new PropertyChangedEventHandler(TImageList_PropertyChanged);
				Invalidate();
			}
		}

		/// <summary>
		/// Any property change on the image list forces the inner list to refresh so rows show the
		/// updated images.
		/// </summary>
		void TImageList_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			m_list.ForceRefresh();
		}
		#endregion

		#region Events
		public event EventHandler ItemEnteredEvent;
		/// <summary>
		/// Raised from the inner list's EnterKeyPressed handler set up in InitializeTouchList.
		/// </summary>
		private void InvokeItemEntered()
		{
			if (ItemEnteredEvent != null)
				ItemEnteredEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Backing field for the private onSelectedItemChanging event; OnSelectedItemChanging
		/// invokes this field directly.
		/// </summary>
		private SelectedItemChangingHandler m_onSelectedItemChanging;
		private event SelectedItemChangingHandler onSelectedItemChanging
		{
			add
			{
				m_onSelectedItemChanging += value;
			}
			remove
			{
				m_onSelectedItemChanging -= value;
			}
		}

		public event EventHandler SelectedItemChanged;
		public event EventHandler SelectedItemPressed;
		/// <summary>
		/// Reached through m_list_SelectedItemPressed when the inner list reports its selected item
		/// pressed.
		/// </summary>
		protected virtual void OnSelectedItemPressed()
		{
			if (SelectedItemPressed != null)
				SelectedItemPressed(this, EventArgs.Empty);
		}
		#endregion

		#region InitializingControl
		private void InitializeTouchList()
		{
			// Indices 0 and 1 match the order in which InitializeRowStyles adds the normal and
			// selected styles; changing one without the other makes rows use the wrong style.
			Row.DefaultNormalRowStyle = 0;
			Row.DefaultSelectedRowStyle = 1;
			m_list = new TouchList();
			m_list.Dock = DockStyle.Fill;
			m_gatheringManager.SetLines(m_items);
			m_list.GatheringManager = m_gatheringManager;

			// The gradient cursor, gradient background and radius 0 set here are the defaults the
			// ShouldSerialize methods compare against.
			m_list.UseGradientCursor = true;
			m_list.CursorGradientBackground = new InkColor();
			m_list.CursorGradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			m_list.CursorGradientBackground.Color2 = Color.Empty;
			m_list.CursorGradientBackground.Color3 = Color.Empty;
			m_list.CursorGradientBackground.Color4 = Color.FromArgb(33, 33, 33);

			m_list.CursorRadius = 0;
			m_list.UseGradientBackground = true;

			// Index changes in the inner list are raised again as this control's
			// SelectedItemChanged, dropping the inner event's arguments.
			m_list.SelectedIndexChanged += new SelectedIndexChangedEventHandler(delegate(object sender, SelectedIndexChangedEventArgs args) 
				{ OnSelectedItemChanged(); });
			m_list.SelectedItemPressed += new EventHandler(m_list_SelectedItemPressed);
			// ItemEnteredEvent is raised after the index is written back, so handlers reading
			// SelectedItemIndex see the list's current row.
			m_list.EnterKeyPressed += delegate(object sender, EventArgs args) 
			{ 
				SelectedItemIndex = m_list.SelectedIndex; 
				InvokeItemEntered();
			};
			m_list.AllRowsCount = 0;

			// Row styles are built here, so the style helpers below can index RowStyles[0] and
			// RowStyles[1] once the constructor has run.
			InitializeRowStyles();
			Controls.Add(m_list);
		}

		/// <summary>
		/// These eight helpers fetch item styles by position: within each row style 0 is the left
		/// image, 1 the text, 2 the subtext and 3 the right image, as added in InitializeRowStyles;
		/// the One helpers read the normal style and the Two helpers the selected one. With a
		/// reordered list, as yields null and the property using it throws.
		/// </summary>
		ItemStyleImage ItmyStLeftImageOne()
		{
			return m_list.RowStyles[0].ItemStyles[0] as ItemStyleImage;
		}

		ItemStyleImage ItmyStLeftImageTwo()
		{
			return m_list.RowStyles[1].ItemStyles[0] as ItemStyleImage;
		}

		ItemStyleText ItmyStTextImageOne()
		{
			return m_list.RowStyles[0].ItemStyles[1] as ItemStyleText;
		}

		ItemStyleText ItmyStTextImageTwo()
		{
			return m_list.RowStyles[1].ItemStyles[1] as ItemStyleText;
		}

		ItemStyleText ItmyStSubTextImageOne()
		{
			return m_list.RowStyles[0].ItemStyles[2] as ItemStyleText;
		}

		ItemStyleText ItmyStSubTextImageTwo()
		{
			return m_list.RowStyles[1].ItemStyles[2] as ItemStyleText;
		}

		ItemStyleImage ItmyStRightImageOne()
		{
			return m_list.RowStyles[0].ItemStyles[3] as ItemStyleImage;
		}

		ItemStyleImage ItmyStRightImageTwo()
		{
			return m_list.RowStyles[1].ItemStyles[3] as ItemStyleImage;
		}

		/// <summary>
		/// Fonts, margins, alignments and stretching are written to both styles at once so a row
		/// does not shift or resize when selected, while fore colors have separate normal and
		/// selected properties.
		/// </summary>
		public Font Text1Font
		{
			get
			{
				return ItmyStTextImageOne().Font;
			}
			set
			{
				ItmyStTextImageOne().Font = ItmyStTextImageTwo().Font = value;
				ReDraw();
			}
		}

		/// <summary>
		/// Changes only the normal row's text color; Text1ForeColorSelected covers the selected
		/// row.
		/// </summary>
		public Color Text1ForeColor
		{
			get
			{
				return ItmyStTextImageOne().ForeColor;
			}
			set
			{
				ItmyStTextImageOne().ForeColor = value;
				ReDraw();
			}
		}

		public Color Text1ForeColorSelected
		{
			get
			{
				return ItmyStTextImageTwo().ForeColor;
			}
			set
			{
				ItmyStTextImageTwo().ForeColor = value;
				ReDraw();
			}
		}

		public Color Text2ForeColor
		{
			get
			{
				return ItmyStSubTextImageOne().ForeColor;
			}
			set
			{
				ItmyStSubTextImageOne().ForeColor = value;
				ReDraw();
			}
		}

		public Color Text2ForeColorSelected
		{
			get
			{
				return ItmyStSubTextImageTwo().ForeColor;
			}
			set
			{
				ItmyStSubTextImageTwo().ForeColor = value;
				ReDraw();
			}
		}

		public Font Text2Font
		{
			get
			{
				return ItmyStSubTextImageOne().Font;
			}
			set
			{
				ItmyStSubTextImageOne().Font = ItmyStSubTextImageTwo().Font = value;
				ReDraw();
			}
		}

		public bool LeftImageStretchImage
		{
			get
			{
				return ItmyStLeftImageOne().StretchImage;
			}
			set
			{
				ItmyStLeftImageOne().StretchImage = ItmyStLeftImageTwo().StretchImage = value;
				ReDraw();
			}
		}

		public bool RightImageStretchImage
		{
			get
			{
				return ItmyStRightImageOne().StretchImage;
			}
			set
			{
				ItmyStRightImageOne().StretchImage = ItmyStRightImageTwo().StretchImage = value;
				ReDraw();
			}
		}

		public int LeftImageMarginLeft
		{
			get
			{
				return ItmyStLeftImageOne().MarginLeft;
			}
			set
			{
				ItmyStLeftImageOne().MarginLeft = ItmyStLeftImageTwo().MarginLeft = value;
				ReDraw();
			}
		}

		public int LeftImageMarginRight
		{
			get
			{
				return ItmyStLeftImageOne().MarginRight;
			}
			set
			{
				ItmyStLeftImageOne().MarginRight = ItmyStLeftImageTwo().MarginRight = value;
				ReDraw();
			}
		}

		public int LeftImageMarginTop
		{
			get
			{
				return ItmyStLeftImageOne().MarginTop;
			}
			set
			{
				ItmyStLeftImageOne().MarginTop = ItmyStLeftImageTwo().MarginTop = value;
				ReDraw();
			}
		}

		public int LeftImageMarginBottom
		{
			get
			{
				return ItmyStLeftImageOne().MarginBottom;
			}
			set
			{
				ItmyStLeftImageOne().MarginBottom = ItmyStLeftImageTwo().MarginBottom = value;
				ReDraw();
			}
		}

		public int RightImageMarginLeft
		{
			get
			{
				return ItmyStRightImageOne().MarginLeft;
			}
			set
			{
				ItmyStRightImageOne().MarginLeft = ItmyStRightImageTwo().MarginLeft = value;
				ReDraw();
			}
		}

		public int RightImageMarginRight
		{
			get
			{
				return ItmyStRightImageOne().MarginRight;
			}
			set
			{
				ItmyStRightImageOne().MarginRight = ItmyStRightImageTwo().MarginRight = value;
				ReDraw();
			}
		}

		public int RightImageMarginTop
		{
			get
			{
				return ItmyStRightImageOne().MarginTop;
			}
			set
			{
				ItmyStRightImageOne().MarginTop = ItmyStRightImageTwo().MarginTop = value;
				ReDraw();
			}
		}

		public int RightImageMarginBottom
		{
			get
			{
				return ItmyStRightImageOne().MarginBottom;
			}
			set
			{
				ItmyStRightImageOne().MarginBottom = ItmyStRightImageTwo().MarginBottom = value;
				ReDraw();
			}
		}

		public int Text1MarginLeft
		{
			get
			{
				return ItmyStTextImageOne().MarginLeft;
			}
			set
			{
				ItmyStTextImageOne().MarginLeft = ItmyStTextImageTwo().MarginLeft = value;
				ReDraw();
			}
		}

		public int Text1MarginRight
		{
			get
			{
				return ItmyStTextImageOne().MarginRight;
			}
			set
			{
				ItmyStTextImageOne().MarginRight = ItmyStTextImageTwo().MarginRight = value;
				ReDraw();
			}
		}

		public int Text1MarginTop
		{
			get
			{
				return ItmyStTextImageOne().MarginTop;
			}
			set
			{
				ItmyStTextImageOne().MarginTop = ItmyStTextImageTwo().MarginTop = value;
				ReDraw();
			}
		}

		public int Text1MarginBottom
		{
			get
			{
				return ItmyStTextImageOne().MarginBottom;
			}
			set
			{
				ItmyStTextImageOne().MarginBottom = ItmyStTextImageTwo().MarginBottom = value;
				ReDraw();
			}
		}

		public int Text2MarginLeft
		{
			get
			{
				return ItmyStSubTextImageOne().MarginLeft;
			}
			set
			{
				ItmyStSubTextImageOne().MarginLeft = ItmyStSubTextImageTwo().MarginLeft = value;
				ReDraw();
			}
		}

		public int Text2MarginRight
		{
			get
			{
				return ItmyStSubTextImageOne().MarginRight;
			}
			set
			{
				ItmyStSubTextImageOne().MarginRight = ItmyStSubTextImageTwo().MarginRight = value;
				ReDraw();
			}
		}

		public int Text2MarginTop
		{
			get
			{
				return ItmyStSubTextImageOne().MarginTop;
			}
			set
			{
				ItmyStSubTextImageOne().MarginTop = ItmyStSubTextImageTwo().MarginTop = value;
				ReDraw();
			}
		}

		public int Text2MarginBottom
		{
			get
			{
				return ItmyStSubTextImageOne().MarginBottom;
			}
			set
			{
				ItmyStSubTextImageOne().MarginBottom = ItmyStSubTextImageTwo().MarginBottom = value;
				ReDraw();
			}
		}

		public Alignment LeftImageAlignment
		{
			get
			{
				return ItmyStLeftImageOne().Alignment;
			}
			set
			{
				ItmyStLeftImageOne().Alignment = ItmyStLeftImageTwo().Alignment = value;
				ReDraw();
			}
		}

		public Alignment Text1Alignment
		{
			get
			{
				return ItmyStTextImageOne().Alignment;
			}
			set
			{
				ItmyStTextImageOne().Alignment = ItmyStTextImageTwo().Alignment = value;
				ReDraw();
			}
		}

		public Alignment Text2Alignment
		{
			get
			{
				return ItmyStSubTextImageOne().Alignment;
			}
			set
			{
				ItmyStSubTextImageOne().Alignment = ItmyStSubTextImageTwo().Alignment = value;
				ReDraw();
			}
		}

		public Alignment RightImageAlignment
		{
			get
			{
				return ItmyStRightImageOne().Alignment;
			}
			set
			{
				ItmyStRightImageOne().Alignment = ItmyStRightImageTwo().Alignment = value;
				ReDraw();
			}
		}

		/// <summary>
		/// Every style setter ends here so the inner list redraws with the changed styles.
		/// </summary>
		private void ReDraw()
		{
			m_list.UpdateControl();
		}

		/// <summary>
		/// Builds the normal and selected row styles, each with four item styles in fixed order,
		/// and adds them to the inner list; the helpers above and Row's default indices rely on
		/// that order.
		/// </summary>
		private void InitializeRowStyles()
		{
			m_rowNormalStyle = new RowStyle();
			ItemStyleImage itmyStLeftImage = new ItemStyleImage();
			itmyStLeftImage.Alignment = Alignment.MiddleLeft;
			itmyStLeftImage.MarginBottom = 0;
			itmyStLeftImage.MarginTop = 0;
			itmyStLeftImage.MarginLeft = 4;
			// The left image sits 4 from the left edge with a right margin of 200, and the right
			// image further down mirrors it with 200 on the left and 4 on the right.
			itmyStLeftImage.MarginRight = 200;
			itmyStLeftImage.DataType = RowItemType.RowItemImage;
			itmyStLeftImage.Name = "LeftImage";
			m_rowNormalStyle.ItemStyles.Add(itmyStLeftImage);

			ItemStyleText itmyStText = new ItemStyleText();
			itmyStText.Alignment = Alignment.MiddleLeft;
			// Text keeps 16 free at the bottom and SubText 16 at the top, mirrored, so the two
			// lines are offset vertically; both keep 40 on each side.
			itmyStText.MarginBottom = 16;
			itmyStText.MarginLeft = 40;
			itmyStText.MarginRight = 40;
			itmyStText.DataType = RowItemType.RowItemText;
			itmyStText.Font = new Font("Verdana", 8, FontStyle.Regular);
			itmyStText.ForeColor = Color.DimGray;
			itmyStText.Name = "Text";
			m_rowNormalStyle.ItemStyles.Add(itmyStText);

			ItemStyleText itmyStSubText = new ItemStyleText();
			itmyStSubText.Alignment = Alignment.MiddleLeft;
			itmyStSubText.MarginTop = 16;
			itmyStSubText.MarginLeft = 40;
			itmyStSubText.MarginRight = 40;
			itmyStSubText.DataType = RowItemType.RowItemText;
			itmyStSubText.Font = new Font("Verdana", 8, FontStyle.Regular);
			itmyStSubText.ForeColor = Color.DimGray;
			itmyStSubText.Name = "SubText";
			m_rowNormalStyle.ItemStyles.Add(itmyStSubText);

			ItemStyleImage itmyStRightImage = new ItemStyleImage();
			itmyStRightImage.Alignment = Alignment.MiddleRight;
			itmyStRightImage.MarginBottom = 0;
			itmyStRightImage.MarginTop = 0;
			itmyStRightImage.MarginLeft = 200;
			itmyStRightImage.MarginRight = 4;
			itmyStRightImage.DataType = RowItemType.RowItemImage;
			itmyStRightImage.Name = "RightImage";
			m_rowNormalStyle.ItemStyles.Add(itmyStRightImage);

			// Style names are looked up from the message table by numeric key.
			m_rowNormalStyle.Name = Messages.GetString(1082319103);
			// Height scales with DPI: 36 at 96 DPI and 54 at 144 DPI; the cast drops any fraction.
			m_rowNormalStyle.RowHeight = (int)(36 * RowPanel.ScaleFactor.Height);

			// The selected style repeats the normal layout item for item, differing only in white
			// text and ShowCursorInDesigner.
			RowStyle rowSelectedStyle = new RowStyle();

			ItemStyleImage itmySelLeftImage = new ItemStyleImage();
			itmySelLeftImage.Alignment = Alignment.MiddleLeft;
			itmySelLeftImage.MarginBottom = 0;
			itmySelLeftImage.MarginTop = 0;
			itmySelLeftImage.MarginLeft = 4;
			itmySelLeftImage.MarginRight = 200;
			itmySelLeftImage.DataType = RowItemType.RowItemImage;
			itmySelLeftImage.Name = "LeftImage";
			rowSelectedStyle.ItemStyles.Add(itmySelLeftImage);

			ItemStyleText itmySelText = new ItemStyleText();
			itmySelText.Alignment = Alignment.MiddleLeft;
			itmySelText.MarginBottom = 16;
			itmySelText.MarginLeft = 40;
			itmySelText.MarginRight = 40;
			itmySelText.DataType = RowItemType.RowItemText;
			itmySelText.Font = new Font("Verdana", 8, FontStyle.Regular);
			itmySelText.ForeColor = Color.White;
			itmySelText.Name = "Text";
			rowSelectedStyle.ItemStyles.Add(itmySelText);

			ItemStyleText itmySelSubText = new ItemStyleText();
			itmySelSubText.Alignment = Alignment.MiddleLeft;
			itmySelSubText.MarginTop = 16;
			itmySelSubText.MarginLeft = 40;
			itmySelSubText.MarginRight = 40;
			itmySelSubText.DataType = RowItemType.RowItemText;
			itmySelSubText.Font = new Font("Verdana", 8, FontStyle.Regular);
			itmySelSubText.ForeColor = Color.White;
			itmySelSubText.Name = "SubText";
			rowSelectedStyle.ItemStyles.Add(itmySelSubText);

			ItemStyleImage itmySelRightImage = new ItemStyleImage();
			itmySelRightImage.Alignment = Alignment.MiddleRight;
			itmySelRightImage.MarginBottom = 0;
			itmySelRightImage.MarginTop = 0;
			itmySelRightImage.MarginLeft = 200;
			itmySelRightImage.MarginRight = 4;
			itmySelRightImage.DataType = RowItemType.RowItemImage;
			itmySelRightImage.Name = "RightImage";
			rowSelectedStyle.ItemStyles.Add(itmySelRightImage);

			rowSelectedStyle.Name = Messages.GetString(1082319062);
			rowSelectedStyle.ShowCursorInDesigner = true;
			rowSelectedStyle.RowHeight = (int)(36 * RowPanel.ScaleFactor.Height);

			// The add order fixes the indices: normal becomes 0 and selected 1.
			m_list.RowStyles.Add(m_rowNormalStyle);
			m_list.RowStyles.Add(rowSelectedStyle);
		}
		#endregion

		#region Private Methods
		void m_list_SelectedItemPressed(object sender, EventArgs e)
		{
			OnSelectedItemPressed();
		}

		/// <summary>
		/// Converts the control's DPI to a factor relative to 96; at 120 DPI both axes give 1.25.
		/// </summary>
		private SizeF CurrentScaleFactor
		{
			get
			{
				SizeF size = base.CurrentAutoScaleDimensions;
				return new SizeF(size.Width / 96, base.CurrentAutoScaleDimensions.Height / 96);
			}
		}
		#endregion

		#region Events
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Left empty so the base class paints no background under the docked inner list, which
		/// covers the whole control and draws its own.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// Handlers may set Cancel on the args to stop SelectedItemIndex from applying the new
		/// index.
		/// </summary>
		protected virtual void OnSelectedItemChanging(IndexEventArgs e)
		{
			if (m_onSelectedItemChanging != null)
				m_onSelectedItemChanging(this, e);
		}

		protected virtual void OnSelectedItemChanged()
		{
			if (SelectedItemChanged != null)
				SelectedItemChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Properties
		public int SelectedItemIndex
		{
			get{ return m_list.SelectedIndex;}
			set
			{
				// Assigning the current index does nothing, so no changing event fires for it.
				if (m_list.SelectedIndex != value)
				{
					// The args carry the old index first and the requested one second; moving from
					// 2 to 5 builds IndexEventArgs(2, 5).
					IndexEventArgs e = new IndexEventArgs(m_list.SelectedIndex, value);
					OnSelectedItemChanging(e);
					if (!e.Cancel)
					{
						// The value is stored, then applied as a selection with
						// SelectionType.Unknown, then the list is refreshed.
						m_list.SetSelectedIndexValue(value);
						m_list.SelectIndex(m_list.SelectedIndex, false, SelectionType.Unknown);
						m_list.ForceRefresh();
					}
				}
			}
		}
		#endregion

		#region Helper
		/// <summary>
		/// Hides the inner list and moves focus to this control.
		/// </summary>
		void DeactivateList()
		{
			m_list.Visible = false;
			this.Focus();
		}

		internal void GatherRowItem(out RowItem anItem, int anRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
		{
			// Rows past the end of Items get a blank RowItem; with Items {"A","B"}, row 2 gets
			// one.
			if (anRowIndex >= m_items.Length)
			{
				anItem = new RowItem();
				return;
			}
			// Every text-typed style gets the row's string, so Text and SubText both show
			// m_items[anRowIndex] and row 1 gives "B"; image styles fall through to a blank
			// RowItem.
			if (aRowItemStyle.DataType == RowItemType.RowItemText)
			{
				RowItemText newItem = new RowItemText();
				newItem.Text = m_items[anRowIndex];
				anItem = newItem;
				return;
			}
			anItem = new RowItem();
		}
		#endregion

		#region Disposing
		/// <summary>
		/// The designer container is disposed only when called from Dispose, not from a finalizer,
		/// before the base releases the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Dpi mode makes CurrentAutoScaleDimensions report the screen DPI that CurrentScaleFactor
		/// divides by 96.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}

		/// <summary>
		/// Signature of the private selection-changing event; handlers receive the old and new
		/// index in IndexEventArgs.
		/// </summary>
		private delegate void SelectedItemChangingHandler(object sender, IndexEventArgs e);
	}
}
