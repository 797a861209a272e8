/// <summary>
/// Creates GDI+ texture brushes from a GdiplusImage. Each constructor calls one GdiplusNative
/// texture function with the image's fc handle, assigns that call's return value to cn and passes
/// the new texture to cq. Overloads differ in taking a wrap mode or image attributes, and integer
/// or float bounds. The private getter and setter methods reach the texture by casting co to
/// NativeTextureHandle.
/// </summary>
internal sealed class ImageTextureBrush : BrushBase
{
	public ImageTextureBrush()
	{
	}

	/// <summary>
	/// wrapMode is passed to the native call here. The texture is created with the
	/// bounds that image.fd gives back, and brush is not used.
	/// </summary>
	public ImageTextureBrush(GdiplusImage image, WrapMode wrapMode)
	{
		NativeTextureHandle texture;
		FloatBounds bounds;
		NativeBrushHandle brush;
		image.fd(out bounds, out brush);
		cn = GdiplusNative.GdipCreateTexture2(image.fc, wrapMode, bounds.ee, bounds.ef, bounds.eg, bounds.eh, out texture);
		cq((NativeObject)texture);
	}

	private ImageTextureBrush(GdiplusImage image, IntBounds bounds, NativeImageAttributes attributes)
	{
		NativeHandle attributesHandle;
		NativeTextureHandle texture;
		// A null attributes argument is accepted: a default NativeHandle goes to the native call
		// in its place.
		if (attributes == null)
		{
			NativeHandle emptyHandle;
			emptyHandle = default(NativeHandle);
			attributesHandle = emptyHandle;
		}
		else
			attributesHandle = attributes.attributesHandle;

		// Integer bounds go to the I-suffixed native variants, float bounds to the others; the
		// four fields fill the x, y, width, height positions in that order.
		this.cn = GdiplusNative.GdipCreateTextureIAI(image.fc, attributesHandle, bounds.dw, bounds.dx, bounds.dy, bounds.dz, out texture);
		cq((NativeObject)texture);
	}

	public ImageTextureBrush(GdiplusImage image, FloatBounds bounds, NativeImageAttributes attributes)
	{
		NativeHandle attributesHandle;
		NativeTextureHandle texture;
		if (attributes == null)
		{
			NativeHandle emptyHandle;
			emptyHandle = default(NativeHandle);
			attributesHandle = emptyHandle;
		}
		else
			attributesHandle = attributes.attributesHandle;

		this.cn = GdiplusNative.GdipCreateTextureIA(image.fc, attributesHandle, bounds.ee, bounds.ef, bounds.eg, bounds.eh, out texture);
		cq((NativeObject)texture);
	}

	private ImageTextureBrush(GdiplusImage image, WrapMode wrapMode, IntBounds bounds)
	{
		NativeTextureHandle texture;
		this.cn = GdiplusNative.GdipCreateTexture2I(image.fc, wrapMode, bounds.dw, bounds.dx, bounds.dy, bounds.dz, out texture);
		cq((NativeObject)texture);
	}

	private ImageTextureBrush(GdiplusImage image, WrapMode wrapMode, FloatBounds bounds)
	{
		NativeTextureHandle texture;
		this.cn = GdiplusNative.GdipCreateTexture2(image.fc, wrapMode, bounds.ee, bounds.ef, bounds.eg, bounds.eh, out texture);
		cq((NativeObject)texture);
	}

	/// <summary>
	/// Same native call as the IntBounds overload, with the rectangle given as four separate
	/// values.
	/// </summary>
	private ImageTextureBrush(GdiplusImage image, WrapMode wrapMode, int x, int y, int width, int height)
	{
		NativeTextureHandle texture;
		this.cn = GdiplusNative.GdipCreateTexture2I(image.fc, wrapMode, x, y, width, height, out texture);
		cq((NativeObject)texture);
	}

	private ImageTextureBrush(GdiplusImage image, WrapMode wrapMode, float x, float y, float width, float height)
	{
		NativeTextureHandle texture;
		this.cn = GdiplusNative.GdipCreateTexture2(image.fc, wrapMode, x, y, width, height, out texture);
		cq((NativeObject)texture);
	}

	private GdiplusImage GetImage()
	{
		NativeImage image;
		cq(GdiplusNative.GdipGetTextureImage((NativeTextureHandle)co, out image));
		// The returned wrapper is built from the native image and this brush's cn value.
		return new GdiplusImage(image, this.cn);
	}

	private WrapMode GetWrapMode()
	{
		WrapMode wrapMode;
		cq(GdiplusNative.GdipGetTextureWrapMode((NativeTextureHandle)co, out wrapMode));
		return wrapMode;
	}

	/// <summary>
	/// Unlike the getters, this hands back the status that cq returns instead of discarding it.
	/// </summary>
	private GdiplusStatus SetWrapMode(WrapMode wrapMode)
	{
		return cq(GdiplusNative.GdipSetTextureWrapMode((NativeTextureHandle)co, wrapMode));
	}
}
