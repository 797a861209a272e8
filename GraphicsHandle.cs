/*
 * Wraps a native graphics pointer and converts implicitly with IntPtr both ways; the constructor
 * is private, so an instance is built by converting an IntPtr.
 */
using System;

#region Graphics handle
internal struct GraphicsHandle {
	public IntPtr Pointer;

	private GraphicsHandle(IntPtr pointer) {
		this.Pointer = pointer;
	}

	public static implicit operator IntPtr(GraphicsHandle value) {
		return value.Pointer;
	}

	public static implicit operator GraphicsHandle(IntPtr value) {
		return new GraphicsHandle(value);
	}
}
#endregion
