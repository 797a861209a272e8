/*
 * Fills gradients through the native gradient fill, choosing the Windows CE or desktop entry point
 * at run time; the two structs below supply the vertex and mesh arrays marshaled with that call.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

/// <summary>
/// Summary description for GDIImports.
/// </summary>
internal sealed class GradientInterop
{
	[DllImport("coredll.dll", EntryPoint="GradientFill", SetLastError=true)]
	private static extern bool GradientFillCe(IntPtr hdc, GradientInterop.GradientVertex[] vertices, uint vertexCount, GradientInterop.GradientTriangle[] mesh, uint meshCount, uint mode);

	[DllImport("gdi32.dll", EntryPoint="GdiGradientFill", SetLastError=true)]
	private static extern bool GdiGradientFill(IntPtr hdc, GradientInterop.GradientVertex[] vertices, uint vertexCount, GradientInterop.GradientTriangle[] mesh, uint meshCount, uint mode);

	internal static bool FillGradient(IntPtr hdc, GradientInterop.GradientVertex[] vertices, uint vertexCount, GradientInterop.GradientTriangle[] mesh, uint meshCount, uint mode)
	{
		bool deviceContext = false;
		// Both imports share one signature, so callers pass the same arrays on either platform.
		if (Environment.OSVersion.Platform == PlatformID.WinCE)
		{
			deviceContext = GradientInterop.GradientFillCe(hdc, vertices, vertexCount, mesh, meshCount, mode);
		}
		else
		{
			deviceContext = GradientInterop.GdiGradientFill(hdc, vertices, vertexCount, mesh, meshCount, mode);
		}
		return deviceContext;
	}

	/// <summary>
	/// The fields keep this order because the array is marshaled by sequential layout to the native
	/// call.
	/// </summary>
	internal struct GradientVertex
	{
		public int X;

		public int Y;

		public ushort Red;

		public ushort Green;

		public ushort Blue;

		public ushort Alpha;

		public GradientVertex(int x, int y, Color clr) : this(x, y, (ushort) clr.R, (ushort) clr.G, (ushort) clr.B, (ushort) clr.A)
		{
		}

		public GradientVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
		{
			this.X = x;
			this.Y = y;
			// Each 8-bit channel moves into the high byte of a 16-bit value: 255 becomes 65280 and
			// 128 becomes 32768.
			this.Red = (ushort) (red << 8);
			this.Green = (ushort) (green << 8);
			this.Blue = (ushort) (blue << 8);
			this.Alpha = (ushort) (alpha << 8);
		}
	}

	/// <summary>
	/// Holds two indices into the vertex array.
	/// </summary>
	internal struct GradientTriangle
	{
		public uint UpperIndex;

		public uint LowerIndex;

		public GradientTriangle(uint uppLeft, uint lowRight)
		{
			this.UpperIndex = uppLeft;
			this.LowerIndex = lowRight;
		}
	}
}
