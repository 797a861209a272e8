/*
 * A two-float offset with component-wise addition and subtraction and exact float equality. It can
 * be built from another Offset, from a Position, or from two floats.
 */
using System.Runtime.InteropServices;
namespace EvreRex.TouchList.CF2
{
	[ComVisible(false)]
	[StructLayout(LayoutKind.Sequential)]
	internal struct Offset
	{
		public Offset(Offset a)
		{
			this.X = a.X;
			this.Y = a.Y;
		}

		public static Offset operator +(Offset a, Offset a_1)
		{
			// For example, (1, 2) + (3, -1) gives (4, 1).
			return new Offset(a.X + a_1.X, a.Y + a_1.Y);
		}

		public static Offset operator -(Offset a, Offset a_1)
		{
			return new Offset(a.X - a_1.X, a.Y - a_1.Y);
		}

		public override bool Equals(object a)
		{
			// Returns false for null or any non-Offset object before unboxing.
			return null != a && a is Offset && this.Equals2((Offset)a);
		}

		public bool Equals2(Offset other)
		{
			return this.X == other.X && this.Y == other.Y;
		}

		public Offset(Position point)
		{
			X = point.vc;
			Y = point.vd;
		}

		public Offset(float _x, float _y)
		{
			this.X = _x;
			this.Y = _y;
		}
		public float X;

		public float Y;
	}
}
