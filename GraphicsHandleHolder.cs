/*
 * Wraps one native graphics pointer in a sequential struct for marshaling.
 */
using System;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential)]
internal struct GraphicsHandleHolder
{
  private System.IntPtr nativeGraphics;
}
