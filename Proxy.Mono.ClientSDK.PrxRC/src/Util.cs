using System;
using System.Runtime.InteropServices;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public static class Util
    {
        /// <summary>
        /// Reads a sequential structure from the start of a buffer holding at least its size.
        /// </summary>
        public static T BufferToStruct<T>(byte[] Buffer)
        {
            GCHandle handle = GCHandle.Alloc(Buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
