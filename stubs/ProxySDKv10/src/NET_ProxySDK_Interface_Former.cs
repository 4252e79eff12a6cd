// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
  
  
  /// <summary>
  /// Default member is key, at DispId 0, so late-bound callers that read the object's value get its
  /// key string.
  /// </summary>
  [Guid("F63233F4-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  [DefaultMember("key")]
  public interface IProxyGWActiveMaster
  {
    /// <summary>
    /// The key returned here is the string that identifies this master within the active-masters
    /// collection.
    /// </summary>
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string key { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// The value is a COM-style integer flag rather than a bool, so test it against zero instead of
    /// comparing it to 1.
    /// </summary>
    [DispId(9)]
    int hasInputControl { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(101)]
    void takeInputControl([In] int bUnconditional);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(102)]
    void releaseInputControl();
  }
  
  
  [Guid("F63233F3-2910-11E2-A0AC-005056C00008")]
  [DefaultMember("Item")]
  [ComImport]
  public interface IProxyGWActiveMasters : IEnumerable
  {
    /// <summary>
    /// DispId -4 is the COM _NewEnum slot. EnumeratorToEnumVariantMarshaler adapts the returned
    /// IEnumVARIANT to IEnumerator, so foreach works over the active masters.
    /// </summary>
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();

    /// <summary>
    /// The index travels as a VARIANT (UnmanagedType.Struct), so the caller can pass any value that
    /// marshals to a VARIANT. DispId 0 makes Item the default member, which matches
    /// DefaultMember("Item").
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWActiveMaster Item([In] [MarshalAs(UnmanagedType.Struct)] object varIndex);
  }
  
  
  [Guid("F63233F2-2910-11E2-A0AC-005056C00008")]
  [DefaultMember("key")]
  [ComImport]
  public interface IProxyGWActiveRecording
  {
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string key { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// The value is a double with a getter and a setter, so it can be changed while the recording
    /// is still active. Units are not stated in this declaration.
    /// </summary>
    [DispId(7)]
    double relativeStopTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] set; }

    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ProxyRecordedSessionMetadata metadata { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(100)]
    void endRecording();

    [DispId(8)]
    int status { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; }
  }
  
  
  [DefaultMember("Item")]
  [Guid("F63233F1-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  public interface IProxyGWActiveRecordings : IEnumerable
  {
    /// <summary>
    /// DispId -4 is the COM _NewEnum slot, and the marshaler exposes the gateway's IEnumVARIANT as
    /// an IEnumerator for foreach.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();

    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IProxyGWActiveRecording Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);
  }
  
  
  [Guid("F632354D-2910-11E2-A0AC-005056C00008")]
  [DefaultMember("Item")]
  [ComImport]
  public interface IProxyGWGatewayReports : IEnumerable
  {
    /// <summary>
    /// DispId -4 marks this as the COM _NewEnum member, and the custom marshaler wraps the
    /// gateway's IEnumVARIANT so that a C# foreach over the reports works. Without this attribute
    /// pair, enumeration through IEnumerable would not bind to the COM enumerator.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [DispId(-4)]
    new IEnumerator GetEnumerator();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWGatewayReport Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);
  }
  
  
  [DefaultMember("key")]
  [ComImport]
  [Guid("F63233C3-2910-11E2-A0AC-005056C00008")]
  public interface IProxyGWActiveHost
  {
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string key { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(100)]
    void disconnectHost();
  }
  
  
  [DefaultMember("Item")]
  [Guid("F63233C4-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  public interface IProxyGWActiveHosts : IEnumerable
  {
    /// <summary>
    /// Unlike the other collections, this interface declares no DispId -4 GetEnumerator, even
    /// though it inherits IEnumerable. Go through Item for access, since foreach has no COM
    /// enumerator declared here to bind to.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWActiveHost Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);
  }

  [Guid("F6323335-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  [DefaultMember("key")]
  public interface IProxyGWActiveClient
  {
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string key { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(101)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void disconnectClient();
  }
  
  
  [Guid("F6323334-2910-11E2-A0AC-005056C00008")]
  [DefaultMember("Item")]
  [ComImport]
  public interface IProxyGWActiveClients : IEnumerable
  {
    /// <summary>
    /// DispId -4 is the COM _NewEnum slot, and the marshaler turns the returned IEnumVARIANT into
    /// an IEnumerator so active clients can be walked with foreach.
    /// </summary>
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(0)]
    IProxyGWActiveClient Item([MarshalAs(UnmanagedType.Struct), In] object varIndex);
  }
  
  
  [DefaultMember("key")]
  [Guid("F632350D-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  public interface IProxyGWActiveConcurrentUser
  {
    [DispId(0)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string key { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(1)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string tokenID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(2)]
    string identityID { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }

    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(3)]
    string accountID { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(4)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string authenticated { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(5)]
    UserCategoryEnum userCategory { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
  }
  
  
  [Guid("F632354E-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  public interface IProxyGWGatewayReport
  {
    [DispId(1)]
    GatewayReportType reportType { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(2)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// The value comes back as a VARIANT boxed in object. Check its runtime type before casting it,
    /// for example to DateTime.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(3)]
    object dateTime { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

    /// <summary>
    /// long here is 64-bit, so report sizes above 2 GB fit without overflow.
    /// </summary>
    [DispId(4)]
    long sizeBytes { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }

    /// <summary>
    /// UnmanagedType.Error marshals the value as an HRESULT into an int. Callers should therefore
    /// read it as an HRESULT code rather than as a count.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Error)]
    [DispId(6)]
    int status { [DispId(6)] [return: MarshalAs(UnmanagedType.Error)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(100)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    string getContents();

    /// <summary>
    /// This removes the report, so further calls on this object may fail afterwards. Read
    /// getContents first if the contents are needed.
    /// </summary>
    [DispId(102)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void deleteReport();
  }
  
  
  [Guid("F6323324-2910-11E2-A0AC-005056C00008")]
  [ComImport]
  public interface IProxyGW
  {
    [DispId(1)]
    IProxyGWSettings settings { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(7)]
    IProxyCustomization customization { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

    [DispId(5)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string appname { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// IndexerName makes COM see this indexer as the property "apptags". Each index gets and sets a
    /// BSTR.
    /// </summary>
    [IndexerName("apptags")]
    [DispId(6)]
    string this[[In] int nIndex] { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] set; }

    /// <summary>
    /// All three strings are passed as BSTRs. pCertError is an interface that is passed in along
    /// with them.
    /// </summary>
    [DispId(101)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void connectToGatewayByName([In] [MarshalAs(UnmanagedType.BStr)] string bstrProtocol, [MarshalAs(UnmanagedType.BStr), In] string bstrStationSpecifier, [MarshalAs(UnmanagedType.BStr), In] string bstrCredentials, [MarshalAs(UnmanagedType.Interface), In] IProxyCertError pCertError);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(103)]
    void disconnect();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(106)]
    IProxyGWGroups getAllGroups();

    [DispId(107)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IProxyGWActiveClients getActiveClients();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(108)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWActiveMasters getActiveMasters();

    [DispId(109)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IProxyGWActiveRecordings getActiveRecordings();

    [DispId(110)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWActiveHosts getActiveHosts();

    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(111)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IProxyGWHostCtrlConnections getActiveHostCtrlConnections();

    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(4)]
    IProxyVersion Version { [return: MarshalAs(UnmanagedType.Interface)] [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(9)]
    IProxyStation currentStation { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(17)]
    int displayMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] set; }

    /// <summary>
    /// eFlags and bEnable are plain ints. bEnable follows the COM convention where nonzero means
    /// enable. bstrKey narrows the notifications to one item of the collection chosen by eVal.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(115)]
    void enableChangeNotifications([In] GatewayCollection eVal, [In] int eFlags, [In] [MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int bEnable);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(117)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWHost lookupHost([In] [MarshalAs(UnmanagedType.BStr)] string bstrHostKey);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(120)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWSession lookupSession([In] [MarshalAs(UnmanagedType.BStr)] string bstrSessionKey);

    /// <summary>
    /// dSeconds is a double duration. The call returns the live recording handle, and endRecording
    /// on that handle stops it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(121)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWActiveRecording beginRecording([In] [MarshalAs(UnmanagedType.BStr)] string bstrHostKey, [In] double dSeconds, [In] [MarshalAs(UnmanagedType.BStr)] string bstrFileName, [In] int eFlags, [In] [MarshalAs(UnmanagedType.BStr)] string bstrExtensionTag);

    /// <summary>
    /// This string property can be read and written, and it is marshalled as a BSTR in both
    /// directions.
    /// </summary>
    [DispId(19)]
    string networkDisplayName { [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(134)]
    void InvalidateMaxAccess([In] ProxySecurityType sectype, [In] [MarshalAs(UnmanagedType.BStr)] string bstrAccessID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(135)]
    void beginSysInfoReport();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(136)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProxyGWGatewayReports getGatewayReports([In] GatewayReportType eType);

    /// <summary>
    /// The value comes back through COM as the gateway's current authenticated user.
    /// </summary>
    [DispId(23)]
    IProxyGWActiveConcurrentUser currentAuthenticatedUser { [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
