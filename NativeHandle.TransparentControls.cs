/*
 * Wraps one private native pointer in a sequential struct for marshaling.
 */
using System;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandle
{
  private IntPtr handle;
}
