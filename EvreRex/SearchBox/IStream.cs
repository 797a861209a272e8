/*
 * Declares a COM stream interface for runtime interop: ComImport with InterfaceIsIUnknown makes
 * the runtime call these methods by slot, so their order must stay as declared. Byte counts and
 * positions come back through raw IntPtr out-pointers, and Stat fills a StorageStatistics record.
 */
using System;
using System.Runtime.InteropServices;

namespace EvreRex.SearchBox
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000000c-0000-0000-C000-000000000046")]
    internal interface IStream
    {
        void Read([Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] pv, int cb, IntPtr pcbRead);
        void Write([MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] pv, int cb, IntPtr pcbWritten);

        void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition);
        void SetSize(long libNewSize);

        void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten);

        void Commit(int grfCommitFlags);
        void Revert();

        void LockRegion(long libOffset, long cb, int dwLockType);
        void UnlockRegion(long libOffset, long cb, int dwLockType);

        void Stat(out StorageStatistics pstatstg, int grfStatFlag);
        void Clone(out IStream ppstm);
    }
}
