/*
 * Models a vertical scroll bar that stores its range, step sizes, position and bounds, and paints
 * itself onto a supplied Graphics. Draw asks GetScrollBar for the thumb rectangle. That rectangle
 * is sized from LargeChange relative to the Maximum-Minimum span and placed in proportion to
 * Value. Draw then outlines the whole bar area.
 */
using System;
using System.Drawing;

namespace EvreRex {
	public class SimpleVScrollBar : IVScrollBar {
		private int _Value;
		private Point _Location;
		private Size _Size;
		private bool _Visible;
		private int _LargeChange;
		private int _Maximum;
		private int _Minimum;
		private int _SmallChange;
		private EventHandler _ValueChanged;

		public Color BorderColor = Color.DarkGray;
		public Color ScrollBarColor = Color.DarkGray;

		public SimpleVScrollBar() {
		}

		#region IVScrollBar Members

		public Point Location {
			get {
				return _Location;
			}
			set {
				_Location = value;
			}
		}

		public Size Size {
			get {
				return _Size;
			}
			set {
				_Size = value;
			}
		}

		public bool Visible {
			get {
				return _Visible;
			}
			set {
				_Visible = value;
			}
		}

		public int LargeChange {
			get {
				return _LargeChange;
			}
			set {
				_LargeChange = value;
			}
		}

		public int Maximum {
			get {
				return _Maximum;
			}
			set {
				_Maximum = value;
			}
		}

		public int Minimum {
			get {
				return _Minimum;
			}
			set {
				_Minimum = value;
			}
		}

		public int SmallChange {
			get {
				return _SmallChange;
			}
			set {
				_SmallChange = value;
			}
		}

		/// <summary>
		/// Out-of-range values are clamped to Minimum or Maximum rather than rejected; this setter
		/// does not raise ValueChanged.
		/// </summary>
		public int Value {
			get {
				return _Value;
			}
			set {
				if (value < Minimum) {
					_Value = Minimum;
				}else
				if (value > Maximum) {
					_Value = Maximum;
				}else
				_Value = value;
			}
		}

		public event EventHandler ValueChanged {
			add {
				_ValueChanged += value;
			}
			remove {
				_ValueChanged -= value;
			}
		}

		#endregion

		#region IUIElement Members

		public void Draw(Graphics gr) {
			if (Visible) {
				var R = GetScrollBar();

				using(var b = new SolidBrush(ScrollBarColor))
					gr.FillRectangle(b, R);

				// Width and height are reduced by one because DrawRectangle covers one pixel
				// beyond the given size, which keeps the border inside the bar.
				using(var p = new Pen(BorderColor))
				gr.DrawRectangle(p, new Rectangle(Location.X, Location.Y, Size.Width -1, Size.Height -1));
			}
		}

		private Rectangle GetScrollBar() {
			int h, w, y;
			float lch,max;
			int pos;

			w = Size.Width;
			y = Size.Height;
			lch = LargeChange;
			max = Maximum - Minimum;
			
			h = (int)(Size.Height * (lch / max));

			// The thumb height is capped at the bar height, then raised to at least the bar width;
			// with Height 100, LargeChange 20 and a span of 100 it is 20.
			if (h > y) h = y;
			if (h < w) h = w;

			float value = Value;
			pos = (int) (Size.Height * (value / max));
			// Keeps the thumb inside the bar: with Height 100 and h 20, Value 100 gives pos 100,
			// which is reduced to 80.
			if (pos > Size.Height - h)
				pos = Size.Height - h;

			// Reached when the width floor makes h exceed the height.
			if (pos < 0) pos = 0;

			return new Rectangle(Location.X, Location.Y+pos, Size.Width, h);
		}

		#endregion
	}
}
