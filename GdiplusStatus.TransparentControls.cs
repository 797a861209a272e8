/// <summary>
/// Return codes used throughout the GDI+ API.
/// </summary>
internal enum GdiplusStatus
{
  /// <summary>
  /// Explicit consecutive values from 0 to 20 let a raw integer status cast directly to its member.
  /// Any integer outside that range casts to an unnamed value.
  /// </summary>
  Ok = 0,
  GenericError = 1,
  InvalidParameter = 2,
  OutOfMemory = 3,
  ObjectBusy = 4,
  InsufficientBuffer = 5,
  NotImplemented = 6,
  Win32Error = 7,
  WrongState = 8,
  Aborted = 9,
  FileNotFound = 10,
  ValueOverflow = 11,
  AccessDenied = 12,
  UnknownImageFormat = 13,
  FontFamilyNotFound = 14,
  FontStyleNotFound = 15,
  NotTrueTypeFont = 16,
  UnsupportedGdiplusVersion = 17,
  GdiplusNotInitialized = 18,
  PropertyNotFound = 19,
  PropertyNotSupported = 20,
}
