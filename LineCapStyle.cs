/*
 * Pointer-sized value exposed only through an implicit IntPtr conversion.
 */
using System;

internal struct LineCapStyle {
	public static implicit operator IntPtr(LineCapStyle value)
	{
		return value.value;
	}
	private nint value;
}
