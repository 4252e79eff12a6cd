/*
 * Searches the local machine's account database through the WinNT provider for users and groups
 * whose names start with the given text. It also defines the groupType bit values that
 * LDAPSearcher.SearchGroup builds its filters from. Both searches apply the same 0-or-1..1000
 * limit rule, trim trailing asterisks and keep only the text after the first backslash. They then
 * enumerate the computer entry's children of the wanted schema class, compare lower-cased prefixes
 * and return the matching DirectoryEntry objects in a list the caller owns.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Proxy.Identity.DirectoryServices
{
    /// <summary>
    /// ADS_GROUP_TYPE - https://docs.microsoft.com/en-us/windows/desktop/adschema/a-grouptype
    /// </summary>
    public enum ADS_GROUP_TYPE_ENUM
    {
        /* only one of the follwing to specify the Scope */
        ADS_GROUP_TYPE_GLOBAL_GROUP = 0x00000002,
        /// <summary>
        /// Shares the value 4 with ADS_GROUP_TYPE_LOCAL_GROUP, so either name may come back when
        /// that value is turned into text.
        /// </summary>
        ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 0x00000004,
        ADS_GROUP_TYPE_LOCAL_GROUP = 0x00000004,
        /// <summary>
        /// Each scope value is a single bit that is combined with SECURITY_ENABLED, whose unchecked
        /// cast stores 0x80000000 as int.MinValue, -2147483648.
        /// </summary>
        ADS_GROUP_TYPE_UNIVERSAL_GROUP = 0x00000008,
        /* one of the following Type */
        ADS_GROUP_TYPE_SECURITY_ENABLED = unchecked((int)0x80000000)
    }
    public class LocalSearcher
    {
        public string MachineName { get; private set; }

        public LocalSearcher()
        {
            this.MachineName = Environment.MachineName;
        }

        /// <summary>
        /// Matches on the account name or, failing that, on FullName, and stops once limit entries
        /// are collected. For example, "PC\ad*" becomes "ad", which matches "Admin" by name or a
        /// user whose FullName starts with "Ad". Empty text, such as a lone "*", matches every user
        /// up to the limit.
        /// </summary>
        public List<DirectoryEntry> SearchUser(string text, int limit)
        {
            List<DirectoryEntry> results = new List<DirectoryEntry>();

            // check to make sure the size limit passed in is within our realm
            if (limit == 0)
            {
                limit = SearchConstants.MAX_LIMIT;
            }
            else if (limit > 1000 || limit < 1)
            {
                throw new Exception("Limit " + limit.ToString() + " out of bounds.");
            }

            try
            {
                string sPath = "WinNT://" + this.MachineName + ",Computer";

                // remove trailing * if exists
                if (text.EndsWith("*"))
                {
                    // TrimEnd removes every trailing asterisk, so "ab**" becomes "ab".
                    text = text.TrimEnd(new char[] { '*' });
                }

                // parse the prefix or suffix, either way, we just want the samaccountname
                if (text.IndexOf(@"\") != -1)
                {
                    // Keeps only what follows the first backslash, which drops a machine or domain
                    // prefix.
                    text = text.Substring(text.IndexOf(@"\") + 1);
                }
                // Lower-cased once with the current culture, as each name is below, so the match
                // ignores case.
                string sSearchToFind = text.ToLower();

                int userCount = 0;
                using (DirectoryEntry root = new DirectoryEntry(sPath))
                {
                    // Restricts the enumeration to user objects.
                    root.Children.SchemaFilter.Add("User");

                    foreach (DirectoryEntry entry in root.Children)
                    {
                        if (entry.Name.ToLower().StartsWith(sSearchToFind))
                        {
                            results.Add(entry);
                            if (++userCount >= limit)
                            {
                                break;
                            }
                            // Skips the FullName check, so an entry that matched by name is not
                            // added twice.
                            continue;
                        }

                        // FullName may have no value; such an entry is then matched on its name only.
                        object fullName = entry.Properties["FullName"].Value;
                        if (fullName != null && fullName.ToString().ToLower().StartsWith(sSearchToFind))
                        {
                            results.Add(entry);
                            if (++userCount >= limit)
                            {
                                break;
                            }
                            continue;
                        }
                    } // end foreach (DirectoryEntry entry in root.Children)
                }
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        /// <summary>
        /// Works like SearchUser but for local groups and matches on the group name only. The
        /// backslash prefix is stripped inside the using block, before enumeration starts.
        /// </summary>
        public List<DirectoryEntry> SearchGroup(string text, int limit)
        {
            List<DirectoryEntry> results = new List<DirectoryEntry>();

            if (limit == 0)
            {
                limit = SearchConstants.MAX_LIMIT;
            }
            else if (limit > 1000 || limit < 1)
            {
                throw new Exception("Limit " + limit.ToString() + " out of bounds.");

            }
            try
            {
                string sPath = "WinNT://" + this.MachineName + ",Computer";

                // remove trailing * if exists
                if (text.EndsWith("*"))
                {
                    text = text.TrimEnd(new char[] { '*' });
                }

                using (DirectoryEntry root = new DirectoryEntry(sPath))
                {
                    root.Children.SchemaFilter.Add("Group");
                    if (text.IndexOf(@"\") != -1)
                    {
                         text = text.Substring(text.IndexOf(@"\")+1);
                    }

                    int userCount = 0;
                    // search
                    foreach (DirectoryEntry entry in root.Children)
                    {
                        if (entry.Name.ToLower().StartsWith(text.ToLower()))
                        {
                            results.Add(entry);
                            if (++userCount >= limit)
                            {
                                break;
                            }
                        }

                    } // end foreach (DirectoryEntry entry in root.Children)
                }
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }


    }
}
