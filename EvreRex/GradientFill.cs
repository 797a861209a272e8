using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvreRex
{
	/// <summary>
	/// This class is used to draw a gradient fill for the specified graphics
	/// </summary>
	public sealed class GradientFill
	{
		#region enums

		/// <summary>
		/// The fill direction for the gradient
		/// </summary>
		public enum FillDirection
		{
			/// <summary>
			/// Gradient will go from Left to Right
			/// </summary>
			LeftToRight = 0,

			/// <summary>
			/// Gradient will go from Top to Bottom
			/// </summary>
			TopToBottom = 1,
		}

		#endregion

		#region Methods

        /// <summary>
        /// Fills from startColor at the top-left corner to endColor at the bottom-right, along the
        /// axis given by fillDir. Returns the result of the native call.
        /// </summary>
        internal static bool FillGradient(Graphics grfx, Rectangle rectangle, Color startColor, Color endColor, FillDirection fillDir)
        {
            GradientFiller.GradientVertex[] tvx = new GradientFiller.GradientVertex[2];
            tvx[0] = new GradientFiller.GradientVertex(rectangle.X, rectangle.Y, startColor);
            tvx[1] = new GradientFiller.GradientVertex(rectangle.Right, rectangle.Bottom, endColor);

			// One rectangle spanning vertex 0 and vertex 1.
			GradientFiller.GradientRect[]	grect =
			new GradientFiller.GradientRect[1]{new GradientFiller.GradientRect (0,1)};
		
            IntPtr hdc = grfx.GetHdc();
			// FillDirection values 0 and 1 are passed through as the GDI horizontal and vertical
			// rectangle modes. The checked cast throws on a negative value.
			bool fRet	=	GradientFiller.FillGradient(hdc,tvx,(uint)tvx.Length,grect,checked((uint)grect.Length),checked((uint)fillDir));

            // The device context must be handed back before this Graphics is used again.
            grfx.ReleaseHdc (hdc);

			return fRet;
        }

		#endregion
	}
}
