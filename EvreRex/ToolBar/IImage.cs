/*
 * Declares COM interop definitions for an imaging API: an image interface for drawing, info and
 * thumbnails, and a bitmap interface for locking pixels. Sequential structs carry image info and
 * locked pixel data across the native boundary. Callers pair LockBits with UnlockBits on the same
 * BitmapData.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

/// <summary>
/// The field order and sequential layout must match the native struct exactly, since the native
/// side fills it through the out parameter of GetImageInfo.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ImageInfo
{
    /// <summary>
    /// These four 32-bit fields together take the 16 bytes of the raw format identifier.
    /// </summary>
    public uint RawDataFormatA;
    public uint RawDataFormatB;
    public uint RawDataFormatC;
    public uint RawDataFormatD;
    public PixelFormat PixelFormat;
    public uint Width;
    public uint Height;
    public uint TileWidth;
    public uint TileHeight;
    public double Xdpi;
    public double Ydpi;
    public uint Flags;
}

/// <summary>
/// Filled by LockBits; Scan0 points at the first locked row and Stride gives the bytes between
/// rows.
/// </summary>
[StructLayout(LayoutKind.Sequential)]  
internal struct BitmapData  
{  
    public uint Width;  
    public uint Height;  
    public int Stride;  
    public PixelFormat PixelFormat;  
    public IntPtr Scan0;  
    public IntPtr Reserved;  
}

namespace EvreRex.ToolBar
{
    /// <summary>
    /// COM binds methods by declaration order, so each method must stay in its vtable slot after
    /// the IUnknown methods.
    /// </summary>
    [ComImport]
    [Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    internal interface IImage
    {
        /// <summary>
        /// PreserveSig returns the native HRESULT as a uint instead of throwing, so callers must
        /// check it; zero means success.
        /// </summary>
        [PreserveSig]
        uint GetPhysicalDimension(out Size size);
        
        [PreserveSig]
        uint GetImageInfo(out ImageInfo info);
        
        [PreserveSig]
        uint SetImageFlags(uint flags);
        
        [PreserveSig]
        uint Draw(IntPtr hdc, 
            ref Rectangle dstRect,
            IntPtr NULL);
        
        [PreserveSig]
        uint PushIntoSink();
        
        [PreserveSig]
        uint GetThumbnail(uint thumbWidth, 
            uint thumbHeight,
            out IImage thumbImage);

    }

    [ComImport]
    [Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    internal interface IBitmapImage
    {
        [PreserveSig]
        uint GetSize(out Size size);
        
        [PreserveSig]
        uint GetPixelFormatID(out PixelFormat pixelFormat);
        
        [PreserveSig]
        uint LockBits(ref Rectangle rect, 
            uint flags, 
            PixelFormat pixelFormat,
            out BitmapData lockedBitmapData);
        
        /// <summary>
        /// Takes the struct that LockBits returned, by reference, to release the same lock.
        /// </summary>
        [PreserveSig]
        uint UnlockBits(ref BitmapData lockedBitmapData);  
        [PreserveSig]  
        uint GetPalette();  
        [PreserveSig]  
        uint SetPalette();

    }

}
