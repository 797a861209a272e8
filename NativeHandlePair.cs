/*
 * Holds two private native pointers in declared order, marshaled as one value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandlePair
{
  private System.IntPtr firstHandle;
  private System.IntPtr secondHandle;
}
