/*
 * Declares the vertex and rectangle layouts for the Win32 gradient fill call and sends
 * FillGradient to the Windows CE export or to the desktop gdi32 export, depending on the platform
 * it runs on.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

internal sealed class GradientFiller {

	
	#region Structures

	public struct GradientVertex
	{
		/// <summary>
		/// Color channels are widened to ushort before the shift, so the 8-bit value lands in the
		/// high byte.
		/// </summary>
		public GradientVertex( int xpos,int ypos,Color color)
			: this(xpos, ypos, (ushort)color.R, (ushort)color.G, (ushort)color.B, (ushort)color.A)
		{ }

		public GradientVertex( int xpos, int ypos, ushort red, ushort green, ushort blue, ushort alpha)
		{
			this.X = xpos;
			this.Y = ypos;
			// The native vertex wants 16-bit channels with the color in the high byte, so red 200
			// becomes 51200 (0xC800).
			this.Red = (ushort)(red << 8);
			this.Green = (ushort)(green << 8);
			this.Blue = (ushort)(blue << 8);
			this.Alpha = (ushort)(alpha << 8);
		}

		public int X;
		public int Y;
		public ushort Red;
		public ushort Green;
		public ushort Blue;
		public ushort Alpha;
	}

	/// <summary>
	/// Indices into the vertex array for the two corners of one rectangle in the mesh.
	/// </summary>
	public struct GradientRect
	{
		public GradientRect(uint vert1, uint vert2)
		{
			this.UpperLeft = vert1;
			this.LowerRight = vert2;
		}
		public uint UpperLeft;
		public uint LowerRight;
	}

	#endregion Structures

	#region Methods

	[DllImport( "coredll.dll", EntryPoint="GradientFill", SetLastError=true )]
	private static extern bool GradientFill(
		IntPtr hdc,
		GradientFiller.GradientVertex[] pVertex,
		uint dwNumVertex,
		GradientFiller.GradientRect[] pMesh,
		uint dwNumMesh,
		uint dwMode );

	// Desktop (NT/2000)
	[DllImport( "gdi32.dll", EntryPoint="GdiGradientFill", SetLastError=true )]
	private static extern bool GdiGradientFill(
		IntPtr hdc,
		GradientFiller.GradientVertex[] pVertex,
		uint dwNumVertex,
		GradientFiller.GradientRect[] pMesh,
		uint dwNumMesh,
		uint dwMode );

	/// <summary>
	/// The counts are passed through unchanged, so the native call reads that many entries and they
	/// must not exceed the array lengths. The result is the native success flag; because
	/// SetLastError is set, the error code can be read with Marshal.GetLastWin32Error after a
	/// failure.
	/// </summary>
	internal static bool FillGradient(
		IntPtr hdc,
		GradientFiller.GradientVertex[] pVertex,
		uint dwNumVertex,
		GradientFiller.GradientRect[] pMesh,
		uint dwNumMesh,
		uint dwMode )
	{
		bool succ = false;

		if ( Environment.OSVersion.Platform == PlatformID.WinCE )
			succ = GradientFill( hdc, pVertex, dwNumVertex, pMesh, dwNumMesh, dwMode );
		else
			succ = GdiGradientFill( hdc, pVertex, dwNumVertex, pMesh, dwNumMesh, dwMode );

		return succ;
	}

	#endregion Methods
}
