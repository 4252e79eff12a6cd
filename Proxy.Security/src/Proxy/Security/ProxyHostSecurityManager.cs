/*
 * Exposes remote-host security operations by forwarding them to one ProxyHostSecurityHelper and
 * one ProxyHostSecurityParser, which the constructor builds together. The parser is created first
 * from the HostManager and then handed to the helper, so both work from the same parser and its
 * rights dictionary. Reads and writes of host, service, settings, admin and TS user security go to
 * the helper. Access-right parsing and permission text come from the parser. Only CheckPermission
 * and SearchRemoteHostADByName do work of their own: a bitmask test, and mapping helper search
 * results into ADSearchResult items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proxy.Security;
using Proxy.SDK;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.Interface.Log;
using Proxy.Log;
using ProxySDKv10;
using ProxyAccountType = Proxy.Common.Enums.ProxyAccountType;
using Proxy.Common.Enums;

namespace Proxy.Security
{
    /// <summary>
    /// This class provides functonality of accessing security data on remote host. 
    /// </summary>
	public sealed class ProxyHostSecurityManager            
    {        
        /// <summary>
        /// Logger taken from LogManager.SymeVio; used here only to log the start and end of
        /// construction.
        /// </summary>
        ISymeVio m_SymeVio;
        ProxyHostSecurityHelper m_HostSecurityHelper;
        ProxyHostSecurityParser m_HostSecurityParser;

        /// <summary>
        /// Returns the parser's dictionary object itself, so changes made through it are seen by
        /// every later parse on this manager.
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> ProxyHostRightsList
        {
            get { return this.m_HostSecurityParser.ProxyHostRightsList;}
        }


        /// <summary>
        /// Initializes the class.
        /// </summary>
        public ProxyHostSecurityManager(HostManager hostManager)
        {            
            m_SymeVio = LogManager.SymeVio;
            m_SymeVio.WriteInfo("Begin Proxy Security Manager object.");
                       
            // Order matters: the helper's constructor takes the parser, so the parser must exist
            // before the helper is created.
            m_HostSecurityParser = new ProxyHostSecurityParser(hostManager);
            m_HostSecurityHelper = new ProxyHostSecurityHelper(m_HostSecurityParser);
            
            m_SymeVio.WriteInfo("End Proxy Security Manager object.");      
        }

        /// <summary>
        /// True only when every bit requested in accessMask is also set in rights.AccessMask. For
        /// example, rights 7 with request 5 gives 7 &amp; 5 = 5, so true, while request 8 gives 0,
        /// so false. A request of 0 always passes.
        /// </summary>
        public bool CheckPermission(int accessMask, SecurityRights rights)
        {
            return (rights.AccessMask & accessMask) == accessMask;
        }

        public RemoteHostSecurity GetRemoteHostSecurity(string locale, bool readSvcSec, bool readSetSec, bool readAdmSec)
        {
            return m_HostSecurityHelper.GetRemoteHostSecurity(locale, readSvcSec, readSetSec, readAdmSec); 
        }

        /// <summary>
        /// Gets the remote host security for the given account.
        /// </summary>
        public ProxyRemoteHostSecurityCollection GetRemoteSecurityForUser(string accountSid, string locale)
        {
            return m_HostSecurityHelper.GetRemoteHostSecurityForUser(accountSid, locale);
        }

        public ProxyRemoteHostSecurity GetRemoteHostPermission()
        {
            return m_HostSecurityHelper.GetRemoteHostPermission();
        }

        /// <summary>
        /// All six read/edit flags go to the helper as given; this method does no checking of its
        /// own.
        /// </summary>
        public void SetRemoteHostSecurity(RemoteHostSecurity hstSec, bool readSvcSec, bool editSvcSec, bool readSetSec, bool editSetSec, bool readAdmSec, bool editAdmSec)
        {
            this.m_HostSecurityHelper.SetRemoteHostSecurity(hstSec, readSvcSec, editSvcSec, readSetSec, editSetSec, readAdmSec, editAdmSec);
        }

        /// <summary>
        /// Gets TS user security for the host.
        /// </summary>
        public TSUsersSecurity GetTSUsersSecurity(string locale)
        {
            return m_HostSecurityHelper.GetTSUsersSecurity(locale);
        }

        public ProxyTSUsersSecurity GetTSUsersPermission()
        {
            return m_HostSecurityHelper.GetTSUsersPermission();
        }

        /// <summary>
        /// Sets the TS user security.
        /// </summary>
        public void SetTSUsersSecurity(TSUsersSecurity hstSec, bool readTSSec, bool editTSSec)
        {
            m_HostSecurityHelper.SetTSUsersSecurity(hstSec, readTSSec, editTSSec);
        }

        /// <summary>
        /// This function parses different access rights based on the locale and lookupKey.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupkey,string locale)
        {
            // Forwarded to the parser; all three ParseAccessRights overloads read the same rights
            // dictionary that ProxyHostRightsList returns.
            return this.m_HostSecurityParser.ParseAccessRights(lookupkey,locale);
        }

        /// <summary>
        /// This function parses different access rights based on the locale and lookupKey.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupKey, string lookupSpckey, string locale)
        {
            return this.m_HostSecurityParser.ParseAccessRights(lookupKey, lookupSpckey, locale);
        }

        /// <summary>
        /// This function parses different access rights based on the locale and lookupKey.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupkey, int acccessMask, string specificKey, string locale)
        {
            return this.m_HostSecurityParser.ParseAccessRights(lookupkey, acccessMask, specificKey, locale);
        }

        public string GetPermissionText(int accessMask, string rightType, string locale)
        {
            return this.m_HostSecurityParser.GetPermissionText(accessMask, rightType, locale);
        }


        /// <summary>
        /// This function obtains Searchable Domains.
        /// </summary>
        public DomainInfoCollection SearchableDomains(out string currentDomain, bool readSvcSec, bool readSetSec, bool readAdmSec, bool readTSUSers)
        {
            // currentDomain is assigned by the helper call through the out parameter, and the four
            // flags are passed through unchanged.
            return m_HostSecurityHelper.GetSearchableDomains(out currentDomain, readSvcSec, readSetSec, readAdmSec,readTSUSers);
        }

        /// <summary>
        /// This function search remote host AD by name.
        /// </summary>
        public ADSearchResultCollection SearchRemoteHostADByName(string domainName, string prefix, ProxyAccountType accountType, out int outTotalCount, bool readSvcSec, bool readSetSec, bool readAdmSec)
        {
            ADSearchResultCollection adUsers = new ADSearchResultCollection();
            // The out count must be set on every path; it stays 0 when accountType is neither User
            // nor Group and no search runs.
            outTotalCount = 0;

            ProxyUserAccounts userAccounts = null;
            if (accountType == ProxyAccountType.User)
            {
                userAccounts = m_HostSecurityHelper.SearchRemoteHostUser(domainName, prefix, out outTotalCount, readSvcSec, readSetSec, readAdmSec);
            }
            else if (accountType == ProxyAccountType.Group)
            {
                userAccounts = m_HostSecurityHelper.SearchRemoteHostGroup(domainName, prefix, out outTotalCount, readSvcSec, readSetSec, readAdmSec);
            }

            // A null result, including the case where no search ran, yields an empty collection
            // rather than null.
            if (userAccounts != null)
            {
                foreach (IProxyUserAccount user in userAccounts)
                {
                    adUsers.Add(new ADSearchResult() 
                    {
                        AccountName = user.accountName.Contains(@"\") == false && user.accountName.Contains("@") == false ? domainName + @"\" + user.accountName:user.accountName,
                        DisplayName = user.displayName,
                        EmailAddress = user.emailAddress,
                        AccountId = user.accountID,
                        AccountType = user.accountType
                    });
                }
            }

            return adUsers;
        }
    }
}
