/*
 * Searches Active Directory for users and security groups through the LDAP provider, and maps each
 * domain this computer can see from its NetBIOS name to its DNS name. The constructor finds the
 * computer's domain, logs its trusts and calls DiscoverDomains. DiscoverDomains fills DomainHash
 * from the partitions container and the trustedDomain objects, then sets CurrentNetBIOSName from
 * that map. SearchUser and SearchGroup strip a leading NetBIOS prefix from the text and escape it
 * through the lazily built translator. They then run a starts-with subtree search capped at 1 to
 * 1000 results, and SearchGroup also reads CurrentDomainName to choose which group scopes match.
 */
using Proxy.Identity.Log;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;

namespace Proxy.Identity.DirectoryServices
{
    /// <summary>
    /// Holds the result cap used by both searchers; a search given a limit of 0 uses MAX_LIMIT
    /// instead.
    /// </summary>
    public class SearchConstants
    {
        /// <summary>
        /// Public, static and writable. SearchUser checks its upper bound against this field, while
        /// the other searches compare with the literal 1000, so changing it moves SearchUser's
        /// bound and the value every search uses for a limit of 0.
        /// </summary>
        public static int MAX_LIMIT = 1000;
    }

    public class LDAPSearcher
    {
        /// <summary>
        /// Set only by the constructor from the computer's domain; it stays null when the domain
        /// lookup throws before assigning it.
        /// </summary>
        public string CurrentDomainName { get; private set; }
        /// <summary>
        /// Set by DiscoverDomains to the DomainHash key whose value equals CurrentDomainName; it
        /// stays null if no crossRef entry for the current domain was found.
        /// </summary>
        public string CurrentNetBIOSName { get; private set; }
        /// <summary>
        /// Backing field for the translator property; it is null until first use and is then built
        /// once by CreateTranslator.
        /// </summary>
        private Dictionary<string, string> translator_;

        /// <summary>
        /// Maps NetBIOS name to DNS domain name; keys are unique because Dictionary.Add throws on a
        /// duplicate.
        /// </summary>
        private Dictionary<string, string> domainHash;
        /// <summary>
        /// Returns the field itself, so callers see the entries DiscoverDomains added and share the
        /// same instance.
        /// </summary>
        public Dictionary<string, string> DomainHash
        {
            get { return this.domainHash; }
        }

        /// <summary>
        /// Never throws on lookup failure. When the machine is not in a domain, CurrentDomainName
        /// stays null and DomainHash stays empty.
        /// </summary>
        public LDAPSearcher(bool useLDAPS)
        {
            // Created before the try, so DomainHash is never null even when the domain lookup
            // throws.
            domainHash = new Dictionary<string, string>();

            try
            {
                // Throws ActiveDirectoryObjectNotFoundException when the computer is not joined to
                // a domain; that case is caught below.
                Domain domain = Domain.GetComputerDomain();
                this.CurrentDomainName = domain.Name;
                LogManager.SymeVio.WriteInfo("LDAPSearcher(useLDAPS={0}) running in domain {1} looking for related domains", useLDAPS.ToString(), this.CurrentDomainName);

                // The trusts are only logged here; DomainHash is filled from the directory by
                // DiscoverDomains instead.
                var rels = domain.GetAllTrustRelationships();
                foreach (TrustRelationshipInformation tri in rels)
                {
                    LogManager.SymeVio.WriteInfo("- relationship source={0} target={1} type={2} direction={3}", tri.SourceName, tri.TargetName, tri.TrustType, tri.TrustDirection);
                }
                // method will fill up local hash table that holds DomainDictionaryEntry list
                DiscoverDomains(useLDAPS);
            }
            catch (ActiveDirectoryObjectNotFoundException)
            {
                LogManager.SymeVio.WriteWarning("This computer is not joined to a domain.");
            }
            catch (Exception ex)
            {
                // Any other failure, including one during trust enumeration before DiscoverDomains
                // runs, leaves DomainHash empty.
                LogManager.SymeVio.WriteWarning("LDAPSearcher::LDAPSearcher");
                LogManager.SymeVio.WriteException(ex);
            }
        }

        public SearchResultCollection SearchUser(string domainName, string text, string netBiosName, bool useLDAPS, int limit)
        {
            SearchResultCollection results = null;

            // check to make sure the size limit passed in is within our realm
            if (limit == 0)
            {
                limit = SearchConstants.MAX_LIMIT;
            }
            else if (limit > SearchConstants.MAX_LIMIT || limit < 1)
            {
                // Negative values and values above MAX_LIMIT are rejected here, before any
                // directory call.
                throw new Exception("Limit " + limit.ToString() + " out of bounds.");
            }

            try
            {
                string sPath = "LDAP://" + domainName;

                using (DirectoryEntry entry = new DirectoryEntry(sPath))
                {
                    // Secure binds with the caller's Windows credentials and ReadonlyServer lets a
                    // read-only domain controller answer; useLDAPS adds SecureSocketsLayer for an
                    // encrypted connection.
                    entry.AuthenticationType = useLDAPS ? AuthenticationTypes.SecureSocketsLayer | AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer : AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer;
                    using (DirectorySearcher search = new DirectorySearcher(entry)) // you actually use this...
                    {
                        // Only these attributes are requested for each result, so a caller that
                        // needs another attribute requires an addition here.
                        search.PropertiesToLoad.AddRange(new string[] { "samaccountname", "userprincipalname", "displayname", "name", "objectsid", "mail", "cn" });

                        // need to remove netBiosName from search text...
                        if (text.StartsWith(netBiosName + @"\", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Drops the prefix plus the backslash, so Length + 1 characters. The
                            // comparison ignores case, so "corp\" is stripped as well as "CORP\".
                            text = text.Substring(netBiosName.Length + 1);
                        }

                        // check for wildcard
                        if (text.Equals("*"))
                        {
                            // A lone "*" becomes empty, so the filter reads (samAccountName=*) and
                            // matches any value; any other text is treated as a prefix.
                            text = string.Empty;
                        }

                        // EscapeInputString turns =, \, /, ( and ) into hex escapes, so those
                        // characters in the text are matched literally rather than read as filter
                        // syntax. The * after each {0} makes every clause a starts-with match.
                        string filterQuery = string.Format("(&(&(objectCategory=person)(objectClass=user))(|(samAccountName={0}*)(userPrincipalName={0}*)(cn={0}*)(givenName={0}*)(sn={0}*)))", EscapeInputString(text));
                        search.Filter = filterQuery;
                        search.SearchScope = SearchScope.Subtree;
                        // Caps how many entries FindAll returns.
                        search.SizeLimit = limit;
                        results = search.FindAll();
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged, with its stack trace; the using blocks have
                // already disposed the searcher and the entry.
                throw;
            }
            return results;
        }

        /// <summary>
        /// Follows the same flow as SearchUser, but matches group objects by account name or cn and
        /// chooses group scopes by domain. Inside CurrentDomainName it matches any security-enabled
        /// group; for other domains it matches only global or universal ones. The domain comparison
        /// ignores case.
        /// </summary>
        public SearchResultCollection SearchGroup(string domainName, string text, string netBiosName, bool useLDAPS, int limit)
        {
            SearchResultCollection results = null;

            if(limit == 0)
            {
                limit = SearchConstants.MAX_LIMIT;
            }
            else if(limit > 1000 || limit < 1)
            {
                throw new Exception("Limit " + limit.ToString() + " out of bounds.");

            }


            try
            {
                string sPath = "LDAP://" + domainName;

                using (DirectoryEntry entry = new DirectoryEntry(sPath))
                {
                    entry.AuthenticationType = useLDAPS ? AuthenticationTypes.SecureSocketsLayer | AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer : AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer;
                    using (DirectorySearcher search = new DirectorySearcher(entry)) // you actually use this...
                    {
                        search.PropertiesToLoad.AddRange(new string[] {"samaccountname", "name", "objectsid", "mail", "cn"});

                        // need to remove netBiosName from search text...
                        if (text.StartsWith(netBiosName + @"\", StringComparison.CurrentCultureIgnoreCase))
                        {
                            text = text.Substring(netBiosName.Length + 1);
                        }

                        // check for wildcard
                        if (text.Equals("*"))
                        {
                            text = string.Empty;
                        }

                        // groupType:1.2.840.113556.1.4.803 is the bitwise-AND matching rule: a
                        // group matches when every bit of the given value is set in its groupType.
                        // Convert.ToInt32 yields signed values: security-enabled alone is
                        // -2147483648 (0x80000000), and global plus security-enabled is
                        // -2147483646 (0x80000002).
                        string filterQuery = string.Empty;
                        // CurrentDomainName is null when the machine is not domain-joined: every
                        // domain is then another domain.
                        if (string.Equals(this.CurrentDomainName, domainName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // current domain: any security group
                            filterQuery = string.Format("(&(&(objectCategory=group)(objectClass=group))(groupType:1.2.840.113556.1.4.803:={0})(|(samAccountName={1}*)(cn={1}*)))", Convert.ToInt32(ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED), EscapeInputString(text) );
                        }
                        else
                        {
                            // other domain: global and universal security groups only
                            filterQuery = string.Format("(|(&(&(objectCategory=group)(objectClass=group))(groupType:1.2.840.113556.1.4.803:={0})(|(samAccountName={2}*)(cn={2}*)))(&(&(objectCategory=group)(objectClass=group))(groupType:1.2.840.113556.1.4.803:={1})(|(samAccountName={2}*)(cn={2}*))))", Convert.ToInt32(ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP|ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED), Convert.ToInt32(ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP| ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED), EscapeInputString(text));
                        }

                        search.Filter = filterQuery;
                        search.SearchScope = SearchScope.Subtree;
                        search.SizeLimit = limit;
                        // As with SearchUser, the caller owns the returned collection.
                        results = search.FindAll();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        /// <summary>
        /// return escaped version of input string passed to it.
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public string EscapeInputString(string inVal)
        {
            StringBuilder retVal = new StringBuilder();
            // Each character found in the translator is replaced by its escape and the others are
            // copied, so "a(b)" becomes "a\28b\29". inVal must not be null, because foreach over
            // null throws.
            foreach (char c in inVal)
            {
                if (this.translator.ContainsKey(c.ToString()))
                {
                    retVal.Append(this.translator[c.ToString()]);
                }
                else
                {
                    retVal.Append(c);
                }
            }
            return retVal.ToString();
        }

        /// <summary>
        /// Rebuilds DomainHash in two passes, then derives CurrentNetBIOSName. First, the crossRef
        /// in CN=Partitions of the configuration naming context gives this domain's NetBIOS name.
        /// Second, the trustedDomain objects under CN=System of the default naming context add
        /// flatName to trustPartner for each trust. All failures are logged and swallowed, so an
        /// error in the trust pass keeps the current domain's entry, while an earlier error leaves
        /// the map empty.
        /// </summary>
        private void DiscoverDomains(bool useLDAPS)
        {
            try
            {
                LogManager.SymeVio.WriteInfo("DiscoverDomains... useLDAPS={0}", useLDAPS.ToString());
                // Cleared first, so the Add calls below never collide with keys from an earlier
                // run.
                domainHash.Clear();

                // get full list of domains...
                LogManager.SymeVio.WriteInfo("Reading Current Domain");

                using (DirectoryEntry rootDSE = new DirectoryEntry("LDAP://" + this.CurrentDomainName + "/RootDSE"))
                {
                    LogManager.SymeVio.WriteInfo(string.Format("Connecting to: {0}", "LDAP://" + this.CurrentDomainName + "/RootDSE"));
                    rootDSE.AuthenticationType = useLDAPS ? AuthenticationTypes.SecureSocketsLayer | AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer : AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer;

                    // get domain component root
                    var root_ = rootDSE.Properties["defaultNamingContext"];
                    // The domain's root DN, used below to reach CN=System.
                    string root = (string)root_.Value;
                    LogManager.SymeVio.WriteInfo("root={0}", root);

                    // get root naming context
                    var configcontext_ = rootDSE.Properties["configurationNamingContext"];
                    // The configuration partition, which holds CN=Partitions with one crossRef
                    // object per domain.
                    string configContext = (string)configcontext_.Value;
                    LogManager.SymeVio.WriteInfo("configContext={0}", configContext);

                    // read child partitions of configuration context...
                    using (DirectoryEntry rootObj = new DirectoryEntry("LDAP://CN=Partitions," + configContext))
                    {
                        rootObj.AuthenticationType = useLDAPS ? AuthenticationTypes.SecureSocketsLayer | AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer : AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer;
                        LogManager.SymeVio.WriteInfo("rootObj path={0}", rootObj.Path);

                        DirectorySearcher searchParent = new DirectorySearcher(rootObj);

                        searchParent.SearchScope = SearchScope.OneLevel;
                        searchParent.PropertiesToLoad.Add("netbiosname");
                        // Matches the crossRef whose dnsRoot is this domain and that has a NetBIOS
                        // name. FindOne returns null when nothing matches, which leaves the
                        // current domain out of the map.
                        string filterQuery = string.Format("(&(objectcategory=Crossref)(dnsRoot={0})(netBIOSName=*))", this.CurrentDomainName);
                        searchParent.Filter = filterQuery;

                        SearchResult results = searchParent.FindOne();
                        if (null != results)
                        {
                            LogManager.SymeVio.WriteInfo("netbiosname={0}, CurrentDomainName={1}", results.Properties["netbiosname"][0].ToString(), this.CurrentDomainName);
                            // Keyed by NetBIOS name with the DNS name as the value, the same shape
                            // the trust entries use.
                            domainHash.Add(results.Properties["netbiosname"][0].ToString(), this.CurrentDomainName);
                        }
                    } // end using (DirectoryEntry rootObj = new DirectoryEntry("LDAP://CN=Partitions," + configContext))


                    // now look at trusted domains..
                    try
                    {
                        LogManager.SymeVio.WriteInfo("Search Trusted Domain(s)");

                        using (DirectoryEntry entry = new DirectoryEntry("LDAP://CN=System," + root))
                        {
                            entry.AuthenticationType = useLDAPS ? AuthenticationTypes.SecureSocketsLayer | AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer : AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer;
                            LogManager.SymeVio.WriteInfo("searchParent path={0}", entry.Path);

                            using (DirectorySearcher searchAll = new DirectorySearcher(entry))
                            {
                                // set collection for properties to retrieve (faster than FindAll as it can be from indexed values...)
                                searchAll.PropertiesToLoad.AddRange(new string[] { "flatName", "trustPartner"});

                                // (objectclass=trustedDomain)
                                string filterQuery = "(objectClass=trustedDomain)";
                                searchAll.Filter = filterQuery;
                                // Reads only the direct children of CN=System, where the
                                // trustedDomain objects sit.
                                searchAll.SearchScope = SearchScope.OneLevel;

                                SearchResultCollection results = searchAll.FindAll();
                                if (null != results)
                                {
                                    LogManager.SymeVio.WriteInfo("Result collection has " + results.Count.ToString() + " members.");

                                    foreach (SearchResult res in results)
                                    {
                                        try
                                        {
                                            LogManager.SymeVio.WriteInfo("trusted domain netbiosname={0}, dnsname={1}", res.Properties["flatName"][0].ToString(), res.Properties["trustPartner"][0].ToString());
                                            // A duplicate NetBIOS key or an absent flatName or
                                            // trustPartner value throws here; the catch below logs
                                            // it and skips only that trust.
                                            domainHash.Add(res.Properties["flatName"][0].ToString(), res.Properties["trustPartner"][0].ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            LogManager.SymeVio.WriteWarning("Error reading domain information");
                                            LogManager.SymeVio.WriteException(ex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.SymeVio.WriteWarning("LDAPSearcher::DiscoverDomains::TrustedDomain - Error looking up trusted domains");
                        LogManager.SymeVio.WriteException(ex);
                    }


                    // find our own NetBIOS name
                    foreach (string domainName in domainHash.Values)
                    {
                        // Ordinal, case-sensitive comparison. The crossRef entry stores
                        // CurrentDomainName itself, so it always matches, while a trust entry
                        // holding the same DNS name in different case does not.
                        if (this.CurrentDomainName.Equals(domainName))
                        {
                            // First takes the first key, in enumeration order, whose value
                            // matches; when several values match, each pass of the loop assigns
                            // that same key again.
                            this.CurrentNetBIOSName = domainHash.Where(g => g.Value.Equals(domainName)).First().Key;
                            LogManager.SymeVio.WriteInfo("CurrentNetBIOSName={0}", this.CurrentNetBIOSName);

                        }
                    }
                } // end using (DirectoryEntry rootDSE = new DirectoryEntry("LDAP://" + this.CurrentDomainName + "/RootDSE"))

                LogManager.SymeVio.WriteInfo("DiscoverDomains.....");
            }
            catch (Exception ex)
            {
                // A failure reading RootDSE or the partitions container ends discovery here and
                // leaves CurrentNetBIOSName null.
                LogManager.SymeVio.WriteWarning("LDAPSearcher::DiscoverDomains - Error looking up trusted domains");
                LogManager.SymeVio.WriteException(ex);
            }

        } // End DiscoverDomains

        /// <summary>
        /// Maps each listed filter-syntax character, held as a one-character string, to a backslash
        /// followed by two hex digits of its character code.
        /// </summary>
        private void CreateTranslator()
        {
            this.translator_ = new Dictionary<string, string>();
            this.translator_.Add("=",@"\3d");
            this.translator_.Add("\\",@"\5c");
            this.translator_.Add("/", @"\2f");
            this.translator_.Add("(", @"\28");
            this.translator_.Add(")", @"\29");
        }
        /// <summary>
        /// Builds the table on first read, so EscapeInputString needs no setup call.
        /// </summary>
        private Dictionary<string, string> translator
        {
            get
            {
                if (null == translator_) { CreateTranslator(); }
                return this.translator_;
            }
        }

    }
}
