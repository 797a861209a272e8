using System.Drawing;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// A container that gives its children its drawn background, so that they can look
    /// transparent over it.
    /// </summary>
    public interface IControlBackground
    {
        Bitmap OffscreenImage { get; }
    }
}
