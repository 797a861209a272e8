/*
 * Wraps an IntPtr that converts implicitly to and from IntPtr, giving brush handles their own
 * type.
 */
using System;

internal struct NativeBrushHandle
{
	public IntPtr Value;

	private NativeBrushHandle(IntPtr x)
	{
		this.Value = x;
	}

	public static implicit operator IntPtr(NativeBrushHandle handle)
	{
		return handle.Value;
	}

	public static implicit operator NativeBrushHandle(IntPtr value)
	{
		return new NativeBrushHandle(value);
	}
}
