/*
 * Declares a COM interface, matched by its GUID, that adds Add for name and value strings to
 * IProxyNamedValues, with calls going straight to the COM object. Count is declared again with new
 * because a ComImport interface's vtable is laid out only from the members it declares itself.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ProxySDKv10
{
    [Guid("F63234DE-2910-11E2-A0AC-005056C00008")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    [ComImport()]

    public interface IProxyNamedValuesEdit : IProxyNamedValues
    {
        [DispId(1)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(102)]
        void Add([MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.BStr), In] string bstrValue);
    }
}
