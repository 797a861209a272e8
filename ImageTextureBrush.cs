/*
 * Builds GDI+ texture brushes from a NativeImage, either tiling the whole image or a destination
 * rectangle, with an optional wrap mode or image attributes. It can also read the texture's image
 * and read or change its wrap mode. Each constructor stores the creation status directly and hands
 * the texture handle to the Brush2 base, which owns it and deletes it on Dispose.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;

internal sealed class ImageTextureBrush :Brush2 {
	// Pattern texture constructors

	public ImageTextureBrush() {
	}

	/// <summary>
	/// The image's own bounds become the texture rectangle, so the entire image is used. A failure
	/// in GetBounds is recorded on the image, not on this brush.
	/// </summary>
	public ImageTextureBrush(NativeImage image,WrapMode wrapMode) {
		NativeHandle2 texture;
		Bounds bounds;
		GraphicsUnit units;

		image.GetBounds(out bounds,out units);

		lastStatus=GdiPlus.GdipCreateTexture2(image.nativeImage,wrapMode,
			bounds.X,bounds.Y,bounds.Width,bounds.Height,out texture);

		SetNativeBrush((BrushHandle)texture);
	}

	#region Constructors

	/// <summary>
	/// Integer-rectangle form. A null attribute set is passed as an empty handle, so the texture is
	/// created with no image attributes.
	/// </summary>
	private ImageTextureBrush(NativeImage image,IntRect dstRect,ImageAttributeSet imageAttributes) {
		lastStatus=GdiPlus.GdipCreateTextureIAI(
			image.nativeImage,
			imageAttributes==null?new ImageAttributesHandle():imageAttributes.Handle,
			dstRect.X,
			dstRect.Y,
			dstRect.Width,
			dstRect.Height,
			out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}
	/// <summary>
	/// Float-rectangle form of the attribute overload, with the same null handling.
	/// </summary>
	public ImageTextureBrush(NativeImage image,Bounds dstRect,ImageAttributeSet imageAttributes) {
		lastStatus=GdiPlus.GdipCreateTextureIA(image.nativeImage,
			imageAttributes==null?new ImageAttributesHandle():imageAttributes.Handle,
			dstRect.X,dstRect.Y,dstRect.Width,dstRect.Height,out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}
	private ImageTextureBrush(NativeImage image,WrapMode wrapMode,IntRect dstRect) {
		lastStatus=GdiPlus.GdipCreateTexture2I(image.nativeImage,wrapMode,
			dstRect.X,dstRect.Y,dstRect.Width,dstRect.Height,out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}
	private ImageTextureBrush(NativeImage image,WrapMode wrapMode,Bounds dstRect) {
		lastStatus=GdiPlus.GdipCreateTexture2(image.nativeImage,wrapMode,
			dstRect.X,dstRect.Y,dstRect.Width,dstRect.Height,out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}
	/// <summary>
	/// Integer coordinates go to the I-suffixed native call and float coordinates to the float one,
	/// matching the overloads above.
	/// </summary>
	private ImageTextureBrush(NativeImage image,WrapMode wrapMode,int dstX,int dstY,int dstWidth,int dstHeight) {
		lastStatus=GdiPlus.GdipCreateTexture2I(image.nativeImage,wrapMode,
			dstX,dstY,dstWidth,dstHeight,out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}
	private ImageTextureBrush(NativeImage image,WrapMode wrapMode,float dstX,float dstY,float dstWidth,float dstHeight) {
		lastStatus=GdiPlus.GdipCreateTexture2(image.nativeImage,wrapMode,
			dstX,dstY,dstWidth,dstHeight,out NativeHandle2 texture);

		SetNativeBrush((BrushHandle)texture);
	}

	#endregion

	#region Properties

	/// <summary>
	/// Wraps the handle returned by GDI+ in a new NativeImage; that wrapper's Dispose releases the
	/// handle, independently of this brush.
	/// </summary>
	private NativeImage GetImage() {
		ImageHandle image;

		UpdateStatus(GdiPlus.GdipGetTextureImage((NativeHandle2)nativeBrush,out image));

		return new NativeImage(image,lastStatus);
	}
	/// <summary>
	/// On failure the mode is whatever the native out parameter held, so check TakeStatus before
	/// trusting it.
	/// </summary>
	private WrapMode GetWrapMode() {
		WrapMode mode;

		UpdateStatus(GdiPlus.GdipGetTextureWrapMode((NativeHandle2)nativeBrush,out mode));

		return mode;
	}
	private GdiplusStatus SetWrapMode(WrapMode value) {
		return UpdateStatus(GdiPlus.GdipSetTextureWrapMode((NativeHandle2)nativeBrush,value));
	}

	#endregion
}
