/*
 * Sequential layout keeps these fields in declared order, so this description of size, stride,
 * format, brush and scale can cross into native code.
 */
using System.Runtime.InteropServices;
using NativeBrushRef = BrushRef;


[StructLayout(LayoutKind.Sequential)]
internal struct BitmapInfo
{
  public uint width;

  public uint height;

  public uint stride;

  public uint pixelFormat;

  public NativeBrushRef brushRef;

  public uint reserved1;

  public uint reserved2;

  public uint reserved3;

  public uint reserved4;

  public double scaleX;

  public double scaleY;

  public uint flags;
}
