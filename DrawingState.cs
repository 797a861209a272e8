/*
 * Sequential layout fixes the field order, so position, mode, brush and both handles marshal as
 * declared.
 */
using System;
using System.Runtime.InteropServices;
using NativeBrushRef = BrushRef;


[StructLayout(LayoutKind.Sequential)]
internal struct DrawingState
{
  public uint left;

  public uint top;

  public int mode;

  public NativeBrushRef brush;

  public IntPtr primaryHandle;

  public IntPtr secondaryHandle;
}
