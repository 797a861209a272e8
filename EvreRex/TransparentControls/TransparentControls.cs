/*
 * COM interop declarations for two GDI+ imaging interfaces, letting managed code hold native image
 * objects and call their methods. As IUnknown-based interfaces they are bound by slot, so the
 * method order must match the native interface exactly; the trailing comments name each native
 * member.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace EvreRex.TransparentControls
{
	#region COM import of GDI+ COM interfaces
	#region Interfaces
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
	[System.Runtime.InteropServices.ComVisible(true)]
	internal interface IImage
	{
		uint GetPhysicalDimension(out Size size);            //::GetPhysicalDimension()
		/// <summary>
		/// Fills NativeImageInfo, whose field order must match the native structure it receives.
		/// </summary>
		uint GetImageInfo(out NativeImageInfo info);                  //::GetImageInfo()
		uint SetImageFlags(uint flags);                                 //::SetImageFlags()
		uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL); //::Draw()
		uint PushIntoSink();                                                        //::PushIntoSink()
		uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);//::GetThumbnail()
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
	[ComVisible(true)]
	internal interface IBitmapImage
	{
		uint GetSize(out Size size);                        //::GetSize()
		uint GetPixelFormatID(out PixelFormat pixelFormat);  //::GetPixelFormatID()
		/// <summary>
		/// The locked pixel data comes back in NativeBitmapData and is given back through
		/// UnlockBits with that same structure.
		/// </summary>
		uint LockBits(ref Rectangle rect, uint flags, PixelFormat pixelFormat, out NativeBitmapData lockedBitmapData);       //::LockBits()
		uint UnlockBits(ref NativeBitmapData lockedBitmapData); //::UnlockBits()
		/// <summary>
		/// Declared without parameters, these two still hold their slots so that the order of the
		/// others stays right.
		/// </summary>
		uint GetPalette();                                                          //::GetPalette();
		uint SetPalette();                                                          //::SetPalette();
	}
	#endregion
	#endregion
}
