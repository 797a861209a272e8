/*
 * Pointer-sized handle with implicit conversions to and from IntPtr. The private constructor means
 * values come only from the conversion or the default.
 */
using System;

internal struct NativeHandle {
	public nint Value;
	public static implicit operator IntPtr(NativeHandle value)
	{
		return value.Value;
	}
	public static implicit operator NativeHandle(IntPtr value)
	{
		return new NativeHandle(value);
	}
	private NativeHandle(IntPtr value)
	{
		this.Value = value;
	}
}
