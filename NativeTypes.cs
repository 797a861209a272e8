/*
 * Internal value types and contracts shared with native code and the gesture handling: structures
 * laid out to match native records filled by interop calls, opaque handle wrappers, a gesture
 * enum, and the sink interface through which gestures reach a scrollable view. Field order in the
 * structs matters, since their sequential layout maps fields by position.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using ItemEventArgs = EvreRex.IndexEventArgs;

internal enum GestureEvent
{
	FingerLift = 0,
	FingerFlick = 1,
	FlickFinished = 2
}

internal struct NativeBitmapData
{
	public uint Width;
	public uint Height;
	public int Stride;
	public PixelFormat PixelFormatId;
	public IntPtr Scan0;
	public IntPtr Reserved;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct NativeShellInfo
{
	/// <summary>
	/// Marshalled as a pointer to a wide string, matching the Unicode charset of the struct.
	/// </summary>
	[MarshalAs(UnmanagedType.LPWStr)]
	public string Name;
	public int Flags;
	public long Size;
	public NativeSize Origin;
	public NativeSize Extent;
	public NativeSize Margin;
	public int Style;
	public int ExStyle;
	public Guid ClassId;
	public int Id;
	public int Data;
}

/// <summary>
/// A single private pointer keeps the struct the size of a native handle while managed code can't
/// read it.
/// </summary>
internal struct NativeDeviceHandle
{
	private IntPtr handle;
}

internal interface IGestureSink
{
	void ScrollBy(int offset);
	void SetScrollPosition(int position);
	void OnGesture(GestureEvent gesture);
	void ResetGesture();
	SizeF GetScaleFactor();
}

internal struct NativeSize
{
	public int Width;
	public int Height;
}

internal struct NativeSurfaceHandle
{
	private IntPtr handle;
}

internal struct NativeImageInfo
{
	public uint Width;
	public uint Height;
	public uint TileWidth;
	public uint TileHeight;
	public PixelFormat PixelFormatId;
	public uint Flags;
	public uint ImageType;
	public uint Stride;
	public uint Reserved;
	public double HorizontalResolution;
	public double VerticalResolution;
	public uint ColorCount;
}

internal struct NativeArgb
{
	/// <summary>
	/// Blue, green, red, alpha is the byte order of a 32-bit ARGB pixel in little-endian memory.
	/// </summary>
	public byte Blue;
	public byte Green;
	public byte Red;
	public byte Alpha;
}

internal delegate void ItemEventHandler(object sender, ItemEventArgs e);
