/*
 * Pointer-sized handle with implicit IntPtr conversions both ways and a public Value field that
 * can also be read or set directly.
 */
using System;

internal struct PointerHandle {
	public static implicit operator IntPtr(PointerHandle value)
	{
		return value.Value;
	}
	public static implicit operator PointerHandle(IntPtr value)
	{
		return new PointerHandle(value);
	}
	private PointerHandle(IntPtr value)
	{
		this.Value = value;
	}
	public nint Value;
}
