using System;
using System.Runtime.InteropServices;


#region Native structure definitions



/// <summary>
/// Two pointer-sized fields, kept in sequential layout so the marshalled size and order stay the
/// same.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct GdiplusStartupOutput
{
    IntPtr ptr;
    IntPtr ptr2;
}

/// <summary>
/// The field order and types fix the native layout, so reordering or resizing any field changes the
/// marshalled offsets. long is 8 bytes here and Guid is 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct MSGBOXPARAMS
{
    /// <summary>
    /// Marshalled as a pointer to a null-terminated UTF-16 string.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    public string Title;
    public int Flags;
    public long Cookie;
    public SIZE Origin;
    public SIZE Extent;
    public SIZE Bounds;
    public int Width;
    public int Height;
    public Guid Identifier;
    public int Mode;
    public int Reserved;
}

/// <summary>
/// Wraps a single native handle by value, so it marshals exactly like an IntPtr.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct RegionHandle
{
    IntPtr ptr;
}

[StructLayout(LayoutKind.Sequential)]
internal struct MatrixHandle
{
    IntPtr ptr;
}

[StructLayout(LayoutKind.Sequential)]
internal struct ImageAttributesHandle
{
    IntPtr ptr;
}

/// <summary>
/// X and Y are 32-bit ints laid out in order, matching a native pair of LONG values.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SIZE
{
    public int X;
    public int Y;
}

#endregion

namespace EvreRex.MessageBox
{
    #region Custom Type Enums
    /// <summary>
    /// Enum used to determine the Gradient fill direction
    /// </summary>
    public enum GradientFillDirection : int
    {
        TopToBottom = 0,
        LeftToRight = 1,
    }

    /// <summary>
    /// Represents the text to be displayed in the buttons 
    /// of the <see cref="MessageBox"/>.
    /// </summary>
    public enum MessageBoxButtons
    {
        /// <summary>
        /// The message box will contain one button: "Close". 
        /// </summary>
        Dismiss,
        /// <summary>
        /// The message box will contain one button: OK.
        /// </summary>
        OK,
       /// <summary>
       /// The message box will contain two buttons: OK and Cancel.
       /// </summary>
       OKCancel,
       /// <summary>
       /// The message box will contain two buttons: Yes and No.
       /// </summary>
       YesNo,
       /// <summary>
       /// The message box will contain three buttons: Abort, Retry, 
       /// and Ignore.
       /// </summary>
       AbortRetryIgnore,
       /// <summary>
       /// The message box will contain Yes, No, and Cancel buttons.
       /// </summary>
       YesNoCancel,
       /// <summary>
       /// The message box will contain Retry and Cancel buttons.
       /// </summary>
       RetryCancel
    }

    #endregion
}
