/*
 * Holds a private IntPtr with no constructor and only converts implicitly to IntPtr.
 */
using System;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

internal struct ReadOnlyHandle
{
	private IntPtr handle;

	[CLSCompliant(false)]
	public static implicit operator IntPtr(ReadOnlyHandle e)
	{
		return e.handle;
	}
}
