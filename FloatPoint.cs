/*
 * Pair of single-precision coordinates passed as float points to native drawing calls. It can be
 * copied, built from a size's width and height, added and subtracted componentwise, and compared
 * by exact equality on both coordinates.
 */
using System;

#region Point
internal struct FloatPoint {
	public Single X;
	public Single Y;

	public FloatPoint(FloatPoint p) {
		X = p.X;
		Y = p.Y;
	}

	public FloatPoint(FloatSize size) {
		X = size.Width;
		Y = size.Height;
	}

	public FloatPoint(float x, float y) {
		this.X = x;
		this.Y = y;
	}

	public static FloatPoint operator +(FloatPoint pt1, FloatPoint pt2) {
		return new FloatPoint(pt1.X + pt2.X, pt1.Y + pt2.Y);
	}

	public static FloatPoint operator -(FloatPoint pt1, FloatPoint pt2) {
		return new FloatPoint(pt1.X - pt2.X, pt1.Y - pt2.Y);
	}

	/// <summary>
	/// Null and any object that is not a FloatPoint compare unequal; otherwise both coordinates
	/// must match exactly.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null || !(obj is FloatPoint)) {
			return false;
		}

		return Equals((FloatPoint)obj);
	}

	public bool Equals(FloatPoint p) {
		return ((X == p.X) && (Y == p.Y));
	}
}
#endregion
