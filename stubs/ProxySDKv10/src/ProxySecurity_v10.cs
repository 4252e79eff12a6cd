// Stand-in for the gateway's ProxySDKv10 COM type library: declarations the gateway SDK (047) and its
// security library (048) carried, moved here so one copy serves every part.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Reflection;

namespace ProxySDKv10
{
    /// <summary>
    /// COM interface bound by GUID and DispIds; these must match the toolkit's type library, not
    /// the member order or names.
    /// </summary>
    [Guid("F6323526-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    public interface IProxySecurity_v9 : IProxySecurity
    {
        IProxyAccessRights GetProxyAccessRights();

        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAuthorities();
        /// <summary>
        /// The search returns at most nLimit entries and sets pbMoreData nonzero when more matches
        /// exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(103)]
        ProxyUserAccounts SearchAuthorityForUsers([MarshalAs(UnmanagedType.BStr), In] string bstrAuthority, [MarshalAs(UnmanagedType.BStr), In] string bstrPrefix, [In] int nLimit, out int pbMoreData);
        [DispId(104)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProxyUserAccounts SearchAuthorityForGroups([MarshalAs(UnmanagedType.BStr), In] string bstrAuthority, [In, MarshalAs(UnmanagedType.BStr)] string bstrPrefix, [In] int nLimit, out int pbMoreData);

        /// <summary>
        /// DispId 4 is shared by getter and setter, so both reach the same COM property.
        /// </summary>
        [DispId(4)]
        IProxySecurityDescriptor security
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [param: In, MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            set;
        }
    }
    [Guid("F6323527-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    public interface IProxySecurityDescriptor
    {
        [DispId(1)]
        IProxySecurityEntries securityEntries
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In, MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall),DispId(1)]
            set;
        }

        /// <summary>
        /// Booleans in these interfaces are passed as int, where zero means false and nonzero means
        /// true.
        /// </summary>
        [DispId(2)]
        int doesInherit
        {
            [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall),DispId(2)]
            set;
        }
    }
    /// <summary>
    /// DefaultMember "Item" makes this collection indexable by default in late-bound callers.
    /// </summary>
    [Guid("F6323528-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    [DefaultMember("Item")]
    public interface IProxySecurityEntries : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator id; the custom marshaler turns the returned
        /// IEnumVARIANT into a .NET IEnumerator so foreach works.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// The int flags follow the same zero-or-nonzero rule; lAccessMask is passed through to the
        /// toolkit unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(102)]
        IProxySecurityEntry addItem([MarshalAs(UnmanagedType.Interface), In] IProxyUserAccount pUserAccount, [In] int lAccessMask, [In] int bDoesPropagate, [In] int bIsInherited, [In] int bIsDeny);
    }

    [Guid("F6323529-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    public interface IProxySecurityEntry
    {
        [DispId(1)]
        IProxyUserAccount account
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [param: MarshalAs(UnmanagedType.Interface), In]
            set;
        }

        [DispId(2)]
        int accessMask
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            set;
        }

        [DispId(5)]
        int isDeny
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            set;
        }

        /// <summary>
        /// Read-only: the toolkit assigns the entry id.
        /// </summary>
        [DispId(6)]
        string entryID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [Guid("F632352B-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    public interface IProxyUserAccount
    {
        [DispId(1)]
        string accountName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [param: MarshalAs(UnmanagedType.BStr), In]
            set;
        }

        [DispId(2)]
        string accountID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        string accountAuthority { get; set; }

        [DispId(4)]
        ProxyAccountType accountType
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            set;
        }

        [DispId(5)]
        string emailAddress
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(6)]
        string displayName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
