/*
 * Holds a width and height as floats, laid out in sequence so it can be passed to native code as
 * two consecutive floats, and adds, subtracts and compares them component by component.
 */
using System.Runtime.InteropServices;

/// <summary>
/// This structure is a helper class for logical dimension require operations.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct FloatSize {
	public float Width;
	public float Height;

	public FloatSize(FloatSize size) {
		Width=size.Width;Height=size.Height;
	}
	public FloatSize(float width,float height) {
		Width=width;Height=height;
	}
	public static FloatSize operator+(FloatSize sz1,FloatSize sz2) {
		return new FloatSize(sz1.Width + sz2.Width, sz1.Height + sz2.Height);
	}
	public static FloatSize operator-(FloatSize sz1,FloatSize sz2) {
		return new FloatSize(sz1.Width - sz2.Width, sz1.Height - sz2.Height);
	}
	/// <summary>
	/// Only a boxed FloatSize can match, and components are compared with exact float equality.
	/// </summary>
	public override bool Equals(object obj) {
		if(!(obj is FloatSize)) return false;
		return IsEqual((FloatSize) obj);
	}
	public bool IsEqual(FloatSize size) {
		return (Width==size.Width)&&(Height==size.Height);
	}
	/// <summary>
	/// Empty only when both components are exactly zero, so a 0 by 5 size is not empty, unlike
	/// IntRect.IsEmpty.
	/// </summary>
	public bool IsEmpty() {
		return (Width==0.0f)&&(Height==0.0f);
	}
}
