/*
 * Wraps the native GDI+ startup and shutdown entry points so that a MissingMethodException from
 * either call sets a shared unavailable flag instead of propagating. After a failed startup, the
 * out values are zeroed and FileNotFound is returned, and every later ShutdownGdiplus call does
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class GdiplusLoader
{
	/// <summary>
	/// Set by either wrapper on MissingMethodException and never cleared in this class;
	/// ShutdownGdiplus checks it before calling into the library.
	/// </summary>
	internal static bool GdiplusUnavailable;

	[DllImport("gdiplus", EntryPoint="GdiplusStartup")]
	internal static extern GdiplusStatus GdiplusStartup(out IntPtr token, InteropHeader input, out GdiplusStartupOutput output);

	[DllImport("gdiplus", EntryPoint="GdiplusShutdown")]
	internal static extern void GdiplusShutdown(IntPtr token);

	internal static GdiplusStatus StartupGdiplus(out IntPtr token, InteropHeader input, out GdiplusStartupOutput output)
	{
		GdiplusStatus result;
		try
		{
			result = GdiplusLoader.GdiplusStartup(out token, input, out output);
		}
		catch (MissingMethodException)
		{
			GdiplusLoader.GdiplusUnavailable = true;
			token = IntPtr.Zero;
			output = default(GdiplusStartupOutput);
			result = GdiplusStatus.FileNotFound;
		}
		return result;
	}

	internal static void ShutdownGdiplus(IntPtr token)
	{
		if (GdiplusLoader.GdiplusUnavailable)
		{
			return;
		}
		try
		{
			GdiplusLoader.GdiplusShutdown(token);
		}
		catch (MissingMethodException)
		{
			GdiplusLoader.GdiplusUnavailable = true;
		}
	}
}
