/*
 * Pairs an integer width and height in sequential order for native calls.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct IntSize
{
  public int width;
  public int height;
}
