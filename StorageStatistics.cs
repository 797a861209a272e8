/*
 * Sequential, Unicode-layout record that IStream.Stat fills; Name is marshalled as a
 * wide-character string pointer, and the three times use FileTime.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
internal struct StorageStatistics
{
    [MarshalAs(UnmanagedType.LPWStr)]
    public String Name;

    public Int32 Type;

    public Int64 Size;

    public FileTime ModifiedTime;

    public FileTime CreationTime;

    public FileTime AccessTime;

    public Int32 Mode;

    public Int32 LocksSupported;

    public Guid ClassId;

    public Int32 StateBits;

    public Int32 Reserved;
}
