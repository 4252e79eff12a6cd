// Stand-in for the security, account and certificate objects of the gateway's ProxySDKv10 COM
// type library that the gateway SDK (047) and its security library (048) create and read: plain
// managed objects holding what the callers set, and the error-message lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ProxySDKv10
{
    /// <summary>A security object: its rights list and the caller's own maximum access.</summary>
    public interface IProxySecurity
    {
        int maxAccess { get; }
    }

    public interface IProxyAccessRights : IEnumerable
    {
    }

    /// <summary>One named access right: a specific or general bit mask, or a description (type 0).</summary>
    public interface IProxyAccessRight
    {
        ProxyAccessRightType rightType { get; }
        int bitmask { get; }
        string name { get; }
    }

    public class ProxyUserAccount : IProxyUserAccount
    {
        public string accountName { get; set; }
        public string accountID { get; set; }
        public string accountAuthority { get; set; }
        public ProxyAccountType accountType { get; set; }
        public string emailAddress { get; set; }
        public string displayName { get; set; }
    }

    public class ProxyUserAccounts : IEnumerable
    {
        readonly List<IProxyUserAccount> m_Accounts = new List<IProxyUserAccount>();

        public IProxyUserAccount addItemByName(string bstrName, string bstrID, string bstrAuthority, ProxyAccountType eType, string bstrEmail, string bstrDisplayName)
        {
            var account = new ProxyUserAccount { accountName = bstrName, accountID = bstrID, accountAuthority = bstrAuthority, accountType = eType, emailAddress = bstrEmail, displayName = bstrDisplayName };
            m_Accounts.Add(account);
            return account;
        }

        public IEnumerator GetEnumerator() => m_Accounts.GetEnumerator();
    }

    public class ProxySecurityEntry : IProxySecurityEntry
    {
        public IProxyUserAccount account { get; set; }
        public int accessMask { get; set; }
        public int isDeny { get; set; }
        public int doesPropagate { get; set; }
        public int isInherited { get; set; }
        public string entryID { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
    }

    public class ProxySecurityEntries : IProxySecurityEntries
    {
        readonly List<IProxySecurityEntry> m_Entries = new List<IProxySecurityEntry>();

        public IProxySecurityEntry addItem(IProxyUserAccount pUserAccount, int lAccessMask, int bDoesPropagate, int bIsInherited, int bIsDeny)
        {
            var entry = new ProxySecurityEntry { account = pUserAccount, accessMask = lAccessMask, doesPropagate = bDoesPropagate, isInherited = bIsInherited, isDeny = bIsDeny };
            m_Entries.Add(entry);
            return entry;
        }

        public IEnumerator GetEnumerator() => m_Entries.GetEnumerator();
    }

    public class ProxySecurityDescriptor : IProxySecurityDescriptor
    {
        public IProxySecurityEntries securityEntries { get; set; } = new ProxySecurityEntries();
        public int doesInherit { get; set; }
    }

    public class ProxyEncodedCert : IProxyEncodedCert
    {
        public byte[] data { get; set; }
        public string name { get; set; }
        public string thumbprint { get; set; }
        public int encoding { get; set; }
    }

    public class ProxyCertError : IProxyCertError
    {
        public CertErrorAction action { get; set; }
        public IProxyEncodedCert cert { get; set; }
        public int error { get; set; }
    }

    /// <summary>
    /// Looks up the text of an HRESULT: the system's text for a Win32 error, the runtime's for other
    /// known codes; the gateway's own codes (its message table isn't here) read "Error 0x…".
    /// </summary>
    public class ProxyErrorInfo
    {
        public string MessageForID(uint id)
        {
            if (id == 0)
            {
                return "The operation completed successfully.";
            }
            if ((id & 0xFFFF0000) == 0x80070000)
            {
                return new Win32Exception((int)(id & 0xFFFF)).Message;
            }
            string message = Marshal.GetExceptionForHR(unchecked((int)id))?.Message;
            return string.IsNullOrEmpty(message) || message.StartsWith("Exception of type") ? string.Format("Error 0x{0:X8}", id) : message;
        }
    }
}
