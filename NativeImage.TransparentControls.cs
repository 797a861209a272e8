using System;
using System.Drawing.Imaging;
using EvreRex;

/// <summary>
/// Wraps a native GDI+ image handle.
/// </summary>
internal sealed class NativeImage : IDisposable
{
    protected GdiplusStatus lastStatus;
    protected GdiplusStatus fallbackStatus;
    internal ImageHandle imageHandle;
    
        internal NativeImage() {
        }

    /// <summary>
    /// Creates an exact copy of this Image.
    /// </summary>
    /// <param name="srcImage">The Image object to be cloned.</param>
    private NativeImage(NativeImage srcImage)
    {
        // GDI+ makes a separate native image for the copy, so each wrapper owns and disposes its
        // own handle.
        NativeMethods.GdipCloneImage(srcImage.imageHandle, out imageHandle);
    }
    /// <summary>
    /// Wraps an existing native image handle.
    /// </summary>
    /// <param name="handle">The native image handle.</param>
    /// <param name="status">The status of the call that produced the handle.</param>
    internal NativeImage(ImageHandle handle, GdiplusStatus status) {
        SetNativeImage(handle);
    }

    #region IDisposable Members

    public NativeImage(IStream stream, bool useEmbeddedColorManagement)
    {
        // The loaded handle belongs to this wrapper and is released by Dispose.
        SetStatus(NativeMethods.GdipLoadImageFromStream(stream, out imageHandle));
    }

    public NativeImage(string filename, bool useEmbeddedColorManagement)
    {
    }

    public void Dispose()
    {
        if ((IntPtr)imageHandle != IntPtr.Zero)
        {
            NativeMethods.GdipDisposeImage(imageHandle);
            // Resetting the handle makes a repeated Dispose skip the native release, so a handle
            // is released at most once.
            imageHandle = default(ImageHandle);
        }
    }

    #endregion

    ~NativeImage()
    {
        
    }
    
    public static NativeImage FromStream(IStream stream, bool useEmbeddedColorManagement) {
        return new NativeImage(stream, useEmbeddedColorManagement);
    }

    /// <summary>
    /// Gets the bounding rectangle of this image.
    /// </summary>
    /// <param name="source">Receives the bounding rectangle for this image.</param>
    /// <param name="unit">Receives the unit of measure used by the bounding rectangle.</param>
    /// <returns>The status of the native call.
    /// </returns>
    public GdiplusStatus GetBounds(out ImageBounds source, out ImageUnit unit)
    {
        GdiplusStatus returnStatus = SetStatus(NativeMethods.GdipGetImageBounds(imageHandle, out source, out unit));
        return returnStatus;
    }
    /// <summary>
    /// Gets the height of this image.
    /// </summary>
    /// <returns>The height of this image.</returns>
    public uint GetHeight()
    {
        ImageBounds bounds;
        ImageUnit unit;
        // The status of GetBounds is dropped here. A failure shows only through GetLastError, not
        // through the returned height.
        GetBounds(out bounds, out unit);
        return (uint)bounds.height;
    }
    /// <summary>
    /// Gets the last error of the requests on this image.
    /// </summary>
    /// <returns>The status of the last failed method call on this image.</returns>
    public GdiplusStatus GetLastError()
    {
        return lastStatus;
    }

    /// <summary>
    /// Gets the width and height of this image.
    /// </summary>
    /// <param name="size">Receives the dimensions of this Image.</param>
    /// <returns>The status of the native call.
    /// </returns>
    public GdiplusStatus GetPhysicalDimension(out ImageDimensions size)
    {
        float width;
        float height;
        GdiplusStatus returnStatus = SetStatus(NativeMethods.GdipGetImageDimension(imageHandle, out width, out height));
        size.width = width;
        size.height = height;
        return returnStatus;
    }

    /// <summary>
    /// Gets the pixel format for this image.
    /// </summary>
    /// <returns>The System.Drawing.Imaging.PixelFormat for this Image.</returns>
    public PixelFormat GetPixelFormat()
    {
        PixelFormat pixelFormat;
        // The format is returned whatever the status, so callers need GetLastError to tell a
        // failure apart.
        SetStatus(NativeMethods.GdipGetImagePixelFormat(imageHandle, out pixelFormat));
        return pixelFormat;
    }

    /// <summary>
    /// Gets the file format of this image.
    /// </summary>
    /// <param name="formatId">Receives the GUID that identifies a raw image file format.</param>
    /// <returns>The status of the native call.</returns>
    public GdiplusStatus GetRawFormat(out Guid formatId)
    {
        GdiplusStatus returnStatus = SetStatus(NativeMethods.GdipGetImageRawFormat(imageHandle, out formatId));
        return returnStatus;
    }

    /// <summary>
    /// Gets the width of this image.
    /// </summary>
    /// <returns>The width of this image.</returns>
    public uint GetWidth()
    {
        ImageBounds bounds;
        ImageUnit unit;
        // As in GetHeight, a failed bounds query is visible only through GetLastError.
        GetBounds(out bounds, out unit);

        return (uint)bounds.width;
    }

    internal void SetNativeImage(ImageHandle handle)
    {
        // The wrapper takes ownership of the given handle, and Dispose will release it.
        imageHandle = handle;
    }

    /// <summary>
    /// Records a failed status as the last error and returns the given status.
    /// </summary>
    /// <param name="nativeStatus"></param>
    /// <returns>Returns the given status</returns>
    private GdiplusStatus SetStatus(GdiplusStatus nativeStatus)
    {
        // Only failures are recorded, so a later successful call never clears lastStatus and
        // GetLastError keeps reporting the most recent failing status. The given status is
        // returned either way.
        if (nativeStatus != GdiplusStatus.Ok)
            return lastStatus = nativeStatus;
        return nativeStatus;
    }

}
