/*
 * Wraps a GDI+ image handle. The image can be loaded from a stream, cloned from another wrapper or
 * adopted as an existing handle, then queried for bounds, size, pixel format and raw format, and
 * released by Dispose. Query failures are kept in lastStatus, which GetLastStatus reads without
 * clearing.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;

internal sealed class NativeImage : IDisposable
{
	#region Constructor

	internal NativeImage() { }

	private NativeImage(NativeImage cloneImage)
	{
		// The clone gets its own native image, so both wrappers must be disposed independently.
		GdiPlus.GdipCloneImage(cloneImage.nativeImage, out this.nativeImage);
	}
	internal NativeImage(ImageHandle nativeImage,GdiplusStatus status)
	{
		SetNativeImage(nativeImage);
	}
	public NativeImage(EvreRex.SearchBox.IStream stream,Boolean useEmbeddedColorManagement)
	{
		// A failing load is recorded in lastStatus through UpdateStatus.
		UpdateStatus(GdiPlus.GdipLoadImageFromStream(stream,out this.nativeImage));
	}
	public NativeImage(String filename,Boolean useEmbeddedColorManagement)
	{
	}

	#endregion

	#region Implicit Interface

	public void Dispose() {
		// Zeroing the handle after the native dispose makes a repeated Dispose skip the native
		// call.
		if((IntPtr)nativeImage!=IntPtr.Zero) {
			GdiPlus.GdipDisposeImage(nativeImage);
			nativeImage=(ImageHandle)(string)null;

			
		}
	}

	#endregion

	protected GdiplusStatus lastStatus;
	protected GdiplusStatus lastError;
	internal ImageHandle nativeImage;

	private void OnDestroy() {
	}

	#region Creator

	public static NativeImage FromStream(EvreRex.SearchBox.IStream stream,Boolean useEmbeddedColorManagement) {
		return new NativeImage(stream,useEmbeddedColorManagement);
	}

	#endregion

	#region AccessBitmapData

	public GdiplusStatus GetBounds(out Bounds rect,out GraphicsUnit units) {
		return UpdateStatus(GdiPlus.GdipGetImageBounds(nativeImage,out rect,out units));
	}
	/// <summary>
	/// The float bounds are cast to uint, so a height of 12.7 becomes 12. If the query fails, the
	/// value is whatever the native call wrote.
	/// </summary>
	public uint GetHeight() {
		Bounds rect;
		GraphicsUnit units;

		GetBounds(out rect,out units);

		return (uint) rect.Height;
	}
	public GdiplusStatus GetLastStatus() {
		return lastStatus;
	}
	/// <summary>
	/// dimension is filled even when the call fails, so check the returned status.
	/// </summary>
	public GdiplusStatus GetDimension(out FloatSize dimension) {
		float width,height;

		GdiplusStatus result=UpdateStatus(GdiPlus.GdipGetImageDimension(nativeImage,out width,out height));

		dimension.Width=width;
		dimension.Height=height;

		return result;
	}
	public System.Drawing.Imaging.PixelFormat GetPixelFormat() {
		PixelFormat format;

		UpdateStatus(GdiPlus.GdipGetImagePixelFormat(nativeImage,out format));

		return format;
	}
	/// <summary>
	/// format receives the GUID that identifies the file format the image was decoded from.
	/// </summary>
	public GdiplusStatus GetRawFormat(out Guid format) {
		return UpdateStatus(GdiPlus.GdipGetImageRawFormat(nativeImage,out format));
	}
	public uint GetWidth() {
		Bounds rect;
		GraphicsUnit units;

		GetBounds(out rect,out units);

		return (uint) rect.Width;
	}
	internal void SetNativeImage(ImageHandle nativeImg)
	{
		this.nativeImage=nativeImg;
	}

	protected GdiplusStatus UpdateStatus(GdiplusStatus nstatus) {
		if(nstatus!=GdiplusStatus.Ok) return lastStatus=nstatus;
		return nstatus;
	}
	#endregion
}
