/*
 * Wraps an IntPtr in a struct with implicit conversions both ways, so either type fits where the
 * other is expected.
 */
using System;

internal struct HandleWrapper
{
	[CLSCompliant(false)]
	public IntPtr Value;

	private HandleWrapper(IntPtr e)
	{
		this.Value = e;
	}

	[CLSCompliant(false)]
	public static implicit operator IntPtr(HandleWrapper e)
	{
		return e.Value;
	}

	public static implicit operator HandleWrapper(IntPtr e)
	{
		return new HandleWrapper(e);
	}
}
