/*
 * Pointer-sized handle readable as IntPtr. Its only inbound conversion is from a null string,
 * which gives a zero handle; a non-null string throws ArgumentException.
 */
using System;
using System.Drawing.Imaging;

internal struct NullableHandle {
	public static implicit operator IntPtr(NullableHandle value) {
		return value.handle;
	}
	public static implicit operator NullableHandle(string value) {
		if (value != null)
		{
			throw new ArgumentException();
		}

		return new NullableHandle();
	}
	private nint handle;
}
