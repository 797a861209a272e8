/*
 * Wraps a private native pointer, readable only through implicit IntPtr conversion.
 */
using System;

#region Structures
internal struct CapHandle {
	private IntPtr handle;

	public static implicit operator IntPtr(CapHandle value) {
		return value.handle;
	}
}
#endregion
