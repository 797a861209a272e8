/*
 * Pointer-sized line cap handle readable as IntPtr. Only a null string converts into it, giving a
 * zero handle; any other string throws.
 */
using System;

internal struct LineCapHandle
{
	public static implicit operator IntPtr(LineCapHandle value)
	{
		return value.handle;
	}
	public static implicit operator LineCapHandle(String value)
	{
		if (value==null) return new LineCapHandle();
		throw new ArgumentException();
	}
	private nint handle;
}
