/*
 * Declares a delegate with the four-argument Win32 window-procedure shape, returning IntPtr.
 */
using System;

internal delegate IntPtr NativeWindowProc(
    IntPtr hWnd, UInt32 msg,
    IntPtr wParam, IntPtr lParam);
