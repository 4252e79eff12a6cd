/*
 * Exposes search results to COM clients as a collection. DispId -4 marks the enumerator that
 * for-each uses in scripting clients, and DispId 0 makes Item the default member, so
 * collection(index) calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F6323554-2910-11E2-A0AC-005056C00008")]
    public interface IPIMAccountCollection : IEnumerable
    {
        [DispId(1)]
        int Count { get; }

        [DispId(-4)]
        IEnumerator _NewEnum();

        [DispId(0)]
        IPIMAccount Item(object varIndex);

        [DispId(101)]
        bool isItem(object varIndex);

    }
}
