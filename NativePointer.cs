/*
 * Wraps an IntPtr with implicit conversions in both directions; the private constructor is reached
 * through the IntPtr conversion.
 */
using System;
using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential)]
	internal struct NativePointer
	{
		private NativePointer(IntPtr hWnd)
		{
			this.Handle = hWnd;
		}

		public static implicit operator IntPtr(NativePointer pointer)
		{
			return pointer.Handle;
		}

		public static implicit operator NativePointer(IntPtr value)
		{
			return new NativePointer(value);
		}

		public IntPtr Handle;
	}
