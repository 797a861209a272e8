using System;
using System.Windows.Forms;

/// <summary>
/// Stand-in for the Windows CE shell's tap-and-hold recognition, which tells whether a press on
/// the list asks for its context menu. That shell is not here, so no press is such a gesture.
/// </summary>
internal static class ContextMenuHelper
{
	internal static bool IsContextMenuGesture(MouseEventArgs e, IntPtr handle)
	{
		return false;
	}
}
