/*
 * Holds a raw IntPtr that converts implicitly into a new NativeHandle and is built from one only
 * by explicit cast.
 */
using System;

internal struct NativeHandleWrapper
{
	private IntPtr value;

    public static implicit operator NativeHandle(NativeHandleWrapper wrapper)
	{
        NativeHandle handle = new NativeHandle();
        handle.Value = wrapper.value;
		return handle;
	}

	public static explicit operator NativeHandleWrapper(NativeHandle handle)
	{
		return new NativeHandleWrapper{value = handle.Value};
	}
}
