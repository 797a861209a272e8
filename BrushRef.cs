/*
 * Carries a raw pointer-sized brush handle and copies it to and from BrushHandle's Value; only the
 * conversion to BrushHandle is implicit.
 */
using System;

internal struct BrushRef {
	public static implicit operator BrushHandle(BrushRef native) { 
		BrushHandle result = new BrushHandle();
		result.Value=native.handle;
		return result; 
	}
	public static explicit operator BrushRef(BrushHandle result) {
		BrushRef native=new BrushRef();
		native.handle=result.Value;
		return native; 
	}
	private nint handle;
}
