/*
 * Fills areas with colour gradients through the native GradientFill call, choosing the coredll.dll
 * export on Windows CE and gdi32.dll's GdiGradientFill elsewhere. The nested structs follow the
 * TRIVERTEX and GRADIENT_RECT layouts that call reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

internal sealed class NativeGradient
{

    // Methods
    [DllImport("coredll.dll", EntryPoint = "GradientFill", SetLastError = true)]
    private static extern bool GradientFill(IntPtr hdc, GradientVertex[] vertices, uint vertexCount, GradientRect[] meshes, uint meshCount, uint mode);

	[DllImport("gdi32.dll", EntryPoint = "GdiGradientFill", SetLastError = true)]
	private static extern bool GdiGradientFill(IntPtr hdc, GradientVertex[] vertices, uint vertexCount, GradientRect[] meshes, uint meshCount, uint mode);
    
	/// <summary>
	/// Returns the native result, false on failure; vertexCount and meshCount must match the
	/// lengths of the arrays passed.
	/// </summary>
	internal static bool FillGradientTriangles(IntPtr hdc, GradientVertex[] vertices, uint vertexCount, GradientRect[] meshes, uint meshCount, uint mode)
	{
		bool ret = false;
		if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
			ret = GradientFill(hdc, vertices, vertexCount, meshes, meshCount, mode);
		else
			ret = GdiGradientFill(hdc, vertices, vertexCount, meshes, meshCount, mode);

		return ret;
	}


    // Nested Types
    public struct GradientVertex
    {
        public GradientVertex(int x, int y, Color color)
            : this(x, y, color.R, color.G, color.B, color.A)
        {
        }

        public GradientVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
        {
            X = x;
            Y = y;
            // TRIVERTEX channels are 16-bit, so each 8-bit value moves into the high byte: 255
            // becomes 0xFF00 (65280), 128 becomes 0x8000.
            Red = (ushort)(red << 8);
            Green = (ushort)(green << 8);
            Blue = (ushort)(blue << 8);
            Alpha = (ushort)(alpha << 8);
        }

        // Fields
        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;
    }

    public struct GradientRect
    {
        /// <summary>
        /// Indices into the vertex array; FillGradient passes 0 and 1, its top-left and
        /// bottom-right vertices.
        /// </summary>
        public GradientRect(uint upperIndex, uint lowerIndex)
        {
            UpperIndex = upperIndex;
            LowerIndex = lowerIndex;
        }

        // Fields
        public uint UpperIndex;
        public uint LowerIndex;
    }
}
