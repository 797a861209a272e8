/*
 * Wraps native window-shell calls into paired full-screen helpers. EnterFullScreen and
 * ExitFullScreen each run three steps, and the second undoes the first in reverse order. The
 * SHFullScreen calls act on whichever window is in the foreground at call time, while the show and
 * hide pair finds its window by a class name from ResourceStrings.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static class WindowController
{
	[DllImport("coredll.dll", CharSet=CharSet.Auto)]
	private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

	[DllImport("coredll.dll", CharSet=CharSet.Auto)]
	private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

	[DllImport("coredll.dll", CharSet=CharSet.Auto)]
	private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

	[DllImport("aygshell.dll")]
	private static extern bool SHFullScreen(IntPtr hWndRequester, uint dwState);

	[DllImport("coredll.dll", SetLastError=true)]
	private static extern IntPtr GetForegroundWindow();

	/// <summary>
	/// Either shows the window (with 1) and enables it, or hides it (with 0) and disables it,
	/// acting on whatever window FindWindow returns for that class name.
	/// </summary>
	private static void SetTaskbarWindowState(bool visible)
	{
		IntPtr handle;
		try
		{
			handle = WindowController.FindWindow(ResourceStrings.GetString(1450932832), null);
			if (visible)
			{
				WindowController.ShowWindow(handle, 1);
				WindowController.EnableWindow(handle, true);
			}
			else
			{
				WindowController.ShowWindow(handle, 0);
				WindowController.EnableWindow(handle, false);
			}
		}
		finally
		{
			handle = IntPtr.Zero;
		}
	}

	/// <summary>
	/// Passes 8 to SHFullScreen when hide is true and 4 otherwise, targeting the foreground window.
	/// With no foreground window it returns false without calling SHFullScreen. Callers here ignore
	/// the result.
	/// </summary>
	private static bool ApplySipButtonFlag(bool hide)
	{
		IntPtr foregroundWindow = WindowController.GetForegroundWindow();
		if (!foregroundWindow.Equals(IntPtr.Zero))
		{
			if (hide)
			{
				return WindowController.SHFullScreen(foregroundWindow, 8u);
			}
			return WindowController.SHFullScreen(foregroundWindow, 4u);
		}
		return false;
	}

	/// <summary>
	/// Same pattern, passing 16 when show is true and 32 otherwise.
	/// </summary>
	private static bool ApplyStartIconFlag(bool show)
	{
		IntPtr foregroundWindow = WindowController.GetForegroundWindow();
		if (!foregroundWindow.Equals(IntPtr.Zero))
		{
			if (show)
			{
				return WindowController.SHFullScreen(foregroundWindow, 16u);
			}
			return WindowController.SHFullScreen(foregroundWindow, 32u);
		}
		return false;
	}

	public static void HideTaskbar()
	{
		WindowController.ApplySipButtonFlag(true);
	}

	public static void ShowTaskbar()
	{
		WindowController.ApplySipButtonFlag(false);
	}

	public static void ShowAppWindow()
	{
		WindowController.SetTaskbarWindowState(true);
	}

	public static void HideAppWindow()
	{
		WindowController.SetTaskbarWindowState(false);
	}

	public static void DisableFullScreenFlags()
	{
		WindowController.ApplyStartIconFlag(false);
	}

	public static void EnableFullScreenFlags()
	{
		WindowController.ApplyStartIconFlag(true);
	}

	public static void EnterFullScreen()
	{
		WindowController.HideTaskbar();
		WindowController.EnableFullScreenFlags();
		WindowController.ShowAppWindow();
	}

	public static void ExitFullScreen()
	{
		WindowController.DisableFullScreenFlags();
		WindowController.HideAppWindow();
		WindowController.ShowTaskbar();
	}
}
