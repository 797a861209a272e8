using System;
using System.Drawing;

namespace EvreRex
{
	/// <summary>
	/// The vertical scroll bar that a TouchList draws over its rows and keeps at its top row.
	/// </summary>
	public interface IVScrollBar
	{
		Point Location { get; set; }
		Size Size { get; set; }
		bool Visible { get; set; }
		int LargeChange { get; set; }
		int Maximum { get; set; }
		int Minimum { get; set; }
		int SmallChange { get; set; }
		int Value { get; set; }
		event EventHandler ValueChanged;
		void Draw(Graphics gr);
	}
}
