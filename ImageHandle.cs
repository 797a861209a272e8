/*
 * Wraps a pointer-sized image handle that converts to and from IntPtr. The string conversion only
 * lets null produce an empty handle, and any non-null string throws ArgumentException.
 */
using System;
using System.Drawing.Imaging;

internal struct ImageHandle {
	private nint handle;
	public static implicit operator ImageHandle(string value) {
		if(value != null)
		{
			throw new ArgumentException();
		}
		return new ImageHandle();
	}
	public static implicit operator ImageHandle(IntPtr nativeimage) { 
		ImageHandle result=new ImageHandle();
		result.handle=nativeimage;
		return result; 
	}
	public static implicit operator IntPtr(ImageHandle value) { return value.handle;}
}
