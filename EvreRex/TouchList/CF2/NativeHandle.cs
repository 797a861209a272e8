/*
 * Wraps an IntPtr in a sequential-layout struct that converts implicitly back to IntPtr.
 */
using System;
using System.Runtime.InteropServices;
namespace EvreRex.TouchList.CF2
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct NativeHandle
	{
		public static implicit operator IntPtr(NativeHandle handle)
		{
			return handle.Value;
		}

		internal IntPtr Value;
	}
}
