// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace ProxySDKv10
{


    /// <summary>
    /// Member order in a ComImport interface defines its vtable slots and must match the native
    /// interface exactly. This one extends IProxyGWSettings3, and its own slots follow the
    /// inherited ones.
    /// </summary>
    [ComImport()]
    [Guid("F6323580-2910-11E2-A0AC-005056C00008")]
    public interface IProxyGWSettings4 : IProxyGWSettings3
    {

        [DispId(94)]
        string hodAdditionalGateways
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(94)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(94)]
            set;
        }
    }

    /// <summary>
    /// Every accessor is InternalCall with an explicit DispId; reordering members shifts vtable
    /// slots and breaks early-bound calls even if the DispIds stay the same.
    /// </summary>
    [ComImport()]
    [DefaultMember("gatewayDisplayName")]
    [Guid("F6323354-2910-11E2-A0AC-005056C00008")]
    public interface IProxyGatewayConfig
    {

        [DispId(99)]
        string gatewayKey
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(99)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(99)]
            set;
        }

        /// <summary>
        /// DispId 0 marks the default value, matching DefaultMember above: reading the object
        /// itself from late-bound code yields the display name.
        /// </summary>
        [DispId(0)]
        string gatewayDisplayName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            set;
        }

        [DispId(1)]
        string gatewayStationSpecifier
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            set;
        }

        [DispId(2)]
        string gatewayNetworkAddress
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            set;
        }

        [DispId(3)]
        string gatewayProtocol
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            set;
        }

        /// <summary>
        /// Deletes this gateway configuration on the COM side; the wrapper object still exists
        /// afterward but no longer refers to stored settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        void deleteGatewayConfig();

        [DispId(6)]
        GatewayConfigControlMode gatewayControlMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            set;
        }

        [DispId(201)]
        string gatewayGUID
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(201)]
            set;
        }

        [DispId(202)]
        string gatewayAuthenticatedIdentity
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(202)]
            set;
        }

        [DispId(203)]
        string gatewaySharedSecret
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(203)]
            set;
        }

        /// <summary>
        /// Marshaled as a VARIANT (UnmanagedType.Struct), so the value arrives boxed as object and
        /// callers must check its runtime type before use.
        /// </summary>
        [DispId(204)]
        object gatewayLastUpdate
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(204)]
            set;
        }

        /// <summary>
        /// Also a VARIANT, marshaled the same way as gatewayLastUpdate.
        /// </summary>
        [DispId(205)]
        object gatewayLastConnect
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            get;
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(205)]
            set;
        }

        [DispId(206)]
        int gatewayLastStatus
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(206)]
            set;
        }

        [DispId(207)]
        GatewayConfigSecurityModel gatewaySecurityModel
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(207)]
            set;
        }

        /// <summary>
        /// Typed int and not bool, so the value is whatever integer the COM side returns; don't
        /// assume it is only 0 or 1.
        /// </summary>
        [DispId(208)]
        int gatewayIsConnectionActive
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(208)]
            set;
        }

        [DispId(209)]
        int gatewayIsDuplicate
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(209)]
            set;
        }

        [DispId(16)]
        int gatewayOrdinal
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(16)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(16)]
            set;
        }

        /// <summary>
        /// Marshaled as a COM interface pointer, so getter and setter pass a COM reference to
        /// IProxyCertError rather than a copy.
        /// </summary>
        [DispId(19)]
        IProxyCertError gatewayCertError
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(19)]
            get;
            [param: In, MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(19)]
            set;
        }

        [DispId(211)]
        int gatewayIsControlConnection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(211)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(211)]
            set;
        }
    }

    [ComImport()]
    [Guid("F6323355-2910-11E2-A0AC-005056C00008")]
    [DefaultMember("Item")]
    public interface IProxyGatewayConfigs : System.Collections.IEnumerable
    {

        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// IEnumerable.GetEnumerator is redeclared with "new" so the COM DISPID_NEWENUM (-4) member
        /// is bound; the custom marshaler wraps the returned IEnumVARIANT as an IEnumerator, which
        /// lets foreach work on this collection.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes Item the default member, so indexer-style access from late-bound clients
        /// routes here. The index is passed as a VARIANT, so it is typed object rather than int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        IProxyGatewayConfig Item([In, MarshalAs(UnmanagedType.Struct)] object varIndex);
    }

    [ComImport()]
    [Guid("F632354B-2910-11E2-A0AC-005056C00008")]
    public interface IProxyHAHostReport
    {

        [DispId(1)]
        HostReportType reportType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(2)]
        string filename
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// Returned as a VARIANT and boxed in object; check its runtime type before converting it.
        /// </summary>
        [DispId(3)]
        object dateTime
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            get;
        }

        /// <summary>
        /// A C# long is 64-bit, so the native property must also be a 64-bit integer or the value
        /// will be misread.
        /// </summary>
        [DispId(4)]
        long sizeBytes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
        }

        /// <summary>
        /// UnmanagedType.Error marshals this as an HRESULT-typed value, so it is read as a raw int
        /// status code and not thrown as an exception.
        /// </summary>
        [DispId(6)]
        int status
        {
            [return: MarshalAs(UnmanagedType.Error)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            get;
        }

        /// <summary>
        /// Returns the whole report as one BSTR, so the full contents are held in memory at once.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        string getContents();

        /// <summary>
        /// Deletes this report on the COM side; the wrapper object is not cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(102)]
        void deleteReport();
    }

    [ComImport()]
    [Guid("F632354A-2910-11E2-A0AC-005056C00008")]
    [DefaultMember("Item")]
    public interface IProxyHAHostReports : System.Collections.IEnumerable
    {

        /// <summary>
        /// Same pattern as the configs collection: DispId -4 is the standard enumerator slot, and
        /// EnumeratorToEnumVariantMarshaler turns the COM IEnumVARIANT into a .NET IEnumerator for
        /// foreach.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Default member taking a VARIANT index, like the configs collection; the argument is
        /// marshaled as a VARIANT struct and so is typed object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        IProxyHAHostReport Item([In, MarshalAs(UnmanagedType.Struct)] object varIndex);
    }
}
