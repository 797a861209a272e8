using System;

// struct "handle to an object" MSDN
internal struct GraphicsPathHandle
{
	private IntPtr	lfHandle;
	public static implicit operator IntPtr(GraphicsPathHandle h)
	{
		return h.lfHandle;
	}    
	/// <summary>
	/// Only the null string converts, giving a zero handle. Any other string throws
	/// ArgumentException.
	/// </summary>
	public static implicit operator GraphicsPathHandle(string name)
	{
		if (name == null) 
		{
			return new GraphicsPathHandle();
		}
		// throw exception
		throw new ArgumentException();
	}
}
