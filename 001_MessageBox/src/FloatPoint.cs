using System;

#region Point
/// <summary>
/// Two floats, X then Y, in sequential layout so the struct can be passed by ref or in arrays to
/// GDI+ calls that take float points.
/// </summary>
internal struct FloatPoint {
	public Single PositionX;
	public Single PositionY;

	public FloatPoint(FloatPoint p) {
		PositionX = p.PositionX;
		PositionY = p.PositionY;
	}

	/// <summary>
	/// Takes the width as X and the height as Y.
	/// </summary>
	public FloatPoint(FloatSize size) {
		PositionX = size.Width;
		PositionY = size.Height;
	}

	public FloatPoint(float x, float y) {
		this.PositionX = x;
		this.PositionY = y;
	}

	public static FloatPoint operator +(FloatPoint pt1, FloatPoint pt2) {
		return new FloatPoint(pt1.PositionX + pt2.PositionX, pt1.PositionY + pt2.PositionY);
	}

	public static FloatPoint operator -(FloatPoint pt1, FloatPoint pt2) {
		return new FloatPoint(pt1.PositionX - pt2.PositionX, pt1.PositionY - pt2.PositionY);
	}

	public override bool Equals(object obj) {
		// null and boxed values of any other type are never equal.
		if (obj == null || !(obj is FloatPoint)) {
			return false;
		}

		return Equals((FloatPoint)obj);
	}

	/// <summary>
	/// Exact float comparison with no tolerance, so 0.1f + 0.2f may not equal 0.3f.
	/// </summary>
	public bool Equals(FloatPoint p) {
		return ((PositionX == p.PositionX) && (PositionY == p.PositionY));
	}
}
#endregion
