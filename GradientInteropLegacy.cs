/*
 * Gives GradientRenderer a platform-dependent gradient fill: on Windows CE it calls GradientFill
 * from coredll.dll, elsewhere GdiGradientFill from gdi32.dll, passing the public vertex and mesh
 * structs declared below.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

internal sealed class GradientInteropLegacy
{
    [DllImport("coredll.dll", EntryPoint="GradientFill", SetLastError=true)]
	private static extern bool GradientFillCe(IntPtr hdc, GradientInteropLegacy.PlainGradientVertex[] vertices, uint vertexCount, GradientInteropLegacy.PlainGradientTriangle[] mesh, uint meshCount, uint mode);

	[DllImport("gdi32.dll", EntryPoint="GdiGradientFill", SetLastError=true)]
	private static extern bool GdiGradientFill(IntPtr hdc, GradientInteropLegacy.PlainGradientVertex[] vertices, uint vertexCount, GradientInteropLegacy.PlainGradientTriangle[] mesh, uint meshCount, uint mode);

	internal static bool FillGradient(IntPtr hdc, GradientInteropLegacy.PlainGradientVertex[] vertices, uint vertexCount, GradientInteropLegacy.PlainGradientTriangle[] mesh, uint meshCount, uint mode)
	{
		bool flag = false;
		// The platform is checked on each call, and the native boolean is returned as is; because
		// SetLastError is set, a caller can read the error code after a false result.
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			flag = GradientInteropLegacy.GradientFillCe(hdc, vertices, vertexCount, mesh, meshCount, mode);
		}
		else
		{
			flag = GradientInteropLegacy.GdiGradientFill(hdc, vertices, vertexCount, mesh, meshCount, mode);
		}
		return flag;
	}

	public struct PlainGradientVertex
	{
		public int X;

		public int Y;

		public ushort Red;

		public ushort Green;

		public ushort Blue;

		public ushort Alpha;

		public PlainGradientVertex(int x, int y, Color clr) : this(x, y, (ushort) clr.R, (ushort) clr.G, (ushort) clr.B, (ushort) clr.A)
		{
		}

		/// <summary>
		/// The Color overload feeds this one, and the shift by 8 scales 0 to 255 into the native
		/// 16-bit range, so 64 becomes 16384.
		/// </summary>
		public PlainGradientVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
		{
			this.X = x;
			this.Y = y;
			this.Red = (ushort) (red << 8);
			this.Green = (ushort) (green << 8);
			this.Blue = (ushort) (blue << 8);
			this.Alpha = (ushort) (alpha << 8);
		}
	}

	/// <summary>
	/// GradientRenderer builds one of these with indices 0 and 1 for its two corner vertices.
	/// </summary>
	public struct PlainGradientTriangle
	{
		public uint UpperIndex;

		public uint LowerIndex;

		public PlainGradientTriangle(uint uppLeft, uint lowRight)
		{
			this.UpperIndex = uppLeft;
			this.LowerIndex = lowRight;
		}
	}
}
