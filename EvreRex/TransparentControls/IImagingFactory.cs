using System;
using System.Runtime.InteropServices;

namespace EvreRex.TransparentControls
{
	/// <summary>
	/// The Windows CE imaging factory, which loads images from files and memory. Its methods keep
	/// their vtable order; only Windows CE branches reach it.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("327ABDA7-072B-11D3-9D7B-0000F81EF32E")]
	internal interface IImagingFactory
	{
		[PreserveSig]
		uint CreateImageFromStream(IntPtr stream, out IImage image);

		[PreserveSig]
		uint CreateImageFromFile([MarshalAs(UnmanagedType.LPWStr)] string filename, out IImage image);

		[PreserveSig]
		uint CreateImageFromBuffer(byte[] buffer, uint size, uint disposalFlag, out IImage image);
	}
}
