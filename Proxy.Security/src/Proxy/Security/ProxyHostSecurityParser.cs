/*
 * Turns host security entries and access masks into rights objects and display lists, using a
 * rights dictionary taken from the HostManager at construction. The dictionary maps a lookup key
 * to a table of bitmask values and their display names. Each ParseHost...Rights or
 * ParseTSUsersRights family builds a rights object. The overloads taking an IProxySecurityEntry
 * can also fill its specific rights, its general rights with their dependent specific rights, and
 * a permission text, by calling the ParseAccessRights overloads and GetPermissionText in this
 * class. GetPermissionText falls back through up to three dictionary keys before returning a
 * localized default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Proxy.Entity.Security;
using Proxy.SDK;
using ProxySDKv10;
using Proxy.Common.Enums;
using System.Security.AccessControl;
using Proxy.Common.Resources;

namespace Proxy.Security
{
    public partial class ProxyHostSecurityParser               
    {

        /// <summary>
        /// Bitmask-to-display-name tables keyed by a rights-type name. The ParseAccessRights
        /// overloads let a missing key's KeyNotFoundException propagate, while GetPermissionText
        /// catches it.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> m_ProxyHostRightsList;
        /// <summary>
        /// Supplies the localized specialPermission text that GetPermissionText uses both as its
        /// default and as its "nothing found yet" marker.
        /// </summary>
        private Localize m_localizer;

        public ProxyHostSecurityParser(HostManager hostManager)
        {
            this.m_HostManager = hostManager;
            // Keeps the dictionary as read once here; the ProxyHostRightsList property and every
            // parse in this class use this same object.
            m_ProxyHostRightsList = hostManager.HostRightsList;
            m_localizer = LocalizeManager.Localize;
        }

        public Dictionary<string, Dictionary<int, string>> ProxyHostRightsList
        {
            get { return m_ProxyHostRightsList; }
        }

        public HostManager HostManager
        {
            get
            {
                return m_HostManager;
            }
        }

        /// <summary>
        /// Parse Host Settings rights.
        /// </summary>
        public HostSettingsRights ParseHostSettingsRights(string accountName, string accountId, int accessMask, AceType aceType, string entryId)
        {
            // Account type is fixed to User here, while the next overload takes it as a parameter.
            // All twelve Parse...Rights methods pass the same fixed values (-1, false, Guid.Empty,
            // null, PropagationType.None) for the remaining constructor arguments.
            return new HostSettingsRights(accessMask, -1, accountName, accountId, Common.Enums.ProxyAccountType.User, false, Guid.Empty, null,Common.Enums.PropagationType.None, aceType, entryId);
        }

        /// <summary>
        /// This function parses Host Settings rights.
        /// </summary>
        public HostSettingsRights ParseHostSettingsRights(int accessMask, string accountName, string accountId, Common.Enums.ProxyAccountType userType, AceType aceType, string entryId)
        {
            return new HostSettingsRights(accessMask, -1, accountName, accountId, userType, false, Guid.Empty, null, PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function Parse Host Settings rights.
        /// </summary>
        public HostSettingsRights ParseHostSettingsRights(IProxySecurityEntry securityEntry, bool parseAccessMask,string locale)
        {
            // An isDeny of 1 gives AccessDenied and any other value gives AccessAllowed; the
            // entry's integer accountType is cast straight to ProxyAccountType.
            HostSettingsRights rights = new HostSettingsRights(securityEntry.accessMask, -1, securityEntry.account.accountName, securityEntry.account.accountID, (Common.Enums.ProxyAccountType)securityEntry.account.accountType, false, Guid.Empty, null,Common.Enums.PropagationType.None, (securityEntry.isDeny == 1 ? AceType.AccessDenied : AceType.AccessAllowed), securityEntry.entryID);
            // Without parseAccessMask the object keeps only the raw mask and account data; its
            // right lists, permission text and state stay as the constructor set them.
            if (parseAccessMask)
            {
                // Specific rights are parsed with no dependent key, so their DependentRights stay
                // null; each one is selected when all its bits are in the entry's mask.
                rights.SpecificRights = ParseAccessRights(rights.SpecificRightsKey, securityEntry.accessMask, null, locale);
                // General rights list, as dependents, the specific rights from SpecificRightsKey
                // whose bits fit inside each general value.
                rights.GeneralRights = ParseAccessRights(rights.GeneralRightsKey, securityEntry.accessMask, rights.SpecificRightsKey,locale);
                // Matches the whole mask against GeneralRightsKey and its fallbacks; a mask of 0
                // gives null.
                rights.PermissionString = GetPermissionText(securityEntry.accessMask, rights.GeneralRightsKey,locale);
                // State is set to Ok only after all three fields above are filled.
                rights.CurrentState = Common.Enums.DataState.Ok;
            }

            return rights;
        }


        /// <summary>
        /// Parse Host Admin rights.
        /// </summary>
        public HostAdminRights ParseHostAdminRights(string accountName, string accountId, int accessMask, AceType aceType, string entryId)
        {
            // Same construction as the settings overloads, producing HostAdminRights.
            return new HostAdminRights(accessMask, -1, accountName, accountId, Common.Enums.ProxyAccountType.User, false, Guid.Empty, null, Common.Enums.PropagationType.None, aceType, entryId);
        }

        /// <summary>
        /// This function Parse Host Admin rights.
        /// </summary>
        public HostAdminRights ParseHostAdminRights(int accessMask, string accountName, string accountId, Common.Enums.ProxyAccountType userType, AceType aceType, string entryId)
        {
            return new HostAdminRights(accessMask, -1, accountName, accountId, userType, false, Guid.Empty, null, PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function Parse Host Admin rights.
        /// </summary>
        public HostAdminRights ParseHostAdminRights(IProxySecurityEntry securityEntry, bool parseAccessMask, string locale)
        {
            // Same deny mapping and parsing steps as ParseHostSettingsRights, applied to
            // HostAdminRights.
            HostAdminRights rights = new HostAdminRights(securityEntry.accessMask, -1, securityEntry.account.accountName, securityEntry.account.accountID, (Common.Enums.ProxyAccountType)securityEntry.account.accountType, false, Guid.Empty, null, Common.Enums.PropagationType.None, (securityEntry.isDeny == 1 ? AceType.AccessDenied : AceType.AccessAllowed), securityEntry.entryID);
            if (parseAccessMask)
            {
                rights.SpecificRights = ParseAccessRights(rights.SpecificRightsKey, securityEntry.accessMask, null, locale);
                rights.GeneralRights = ParseAccessRights(rights.GeneralRightsKey, securityEntry.accessMask, rights.SpecificRightsKey,locale);
                rights.PermissionString = GetPermissionText(securityEntry.accessMask, rights.GeneralRightsKey,locale);
                rights.CurrentState = Common.Enums.DataState.Ok;
            }

            return rights;
        }


        /// <summary>
        /// Parse Host Service rights.
        /// </summary>
        public HostServiceRights ParseHostServiceRights(string accountName, string accountId, int accessMask, AceType aceType, string entryId)
        {
            return new HostServiceRights(accessMask, -1, accountName, accountId, Common.Enums.ProxyAccountType.User, false, Guid.Empty, null, Common.Enums.PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function parses Host Service rights.
        /// </summary>
        public HostServiceRights ParseHostServiceRights(int accessMask, string accountName, string accountId, Common.Enums.ProxyAccountType userType, AceType aceType, string entryId)
        {
            return new HostServiceRights(accessMask, -1, accountName, accountId, userType, false, Guid.Empty, null, PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function Parse Host Service rights.
        /// </summary>
        public HostServiceRights ParseHostServiceRights(IProxySecurityEntry securityEntry, bool parseAccessMask, string locale)
        {
            // Same steps again, for HostServiceRights.
            HostServiceRights rights = new HostServiceRights(securityEntry.accessMask, -1, securityEntry.account.accountName, securityEntry.account.accountID, (Common.Enums.ProxyAccountType)securityEntry.account.accountType, false, Guid.Empty, null, Common.Enums.PropagationType.None, (securityEntry.isDeny == 1 ? AceType.AccessDenied : AceType.AccessAllowed), securityEntry.entryID);
            if (parseAccessMask)
            {
                rights.SpecificRights = ParseAccessRights(rights.SpecificRightsKey, securityEntry.accessMask, null, locale);
                rights.GeneralRights = ParseAccessRights(rights.GeneralRightsKey, securityEntry.accessMask, rights.SpecificRightsKey,locale);
                rights.PermissionString = GetPermissionText(securityEntry.accessMask, rights.GeneralRightsKey,locale);
                rights.CurrentState = Common.Enums.DataState.Ok;
            }

            return rights;
        }


        /// <summary>
        /// Parse TS Users rights.
        /// </summary>
        public TSUsersRights ParseTSUsersRights(string accountName, string accountId, int accessMask, AceType aceType, string entryId)
        {
            return new TSUsersRights(accessMask, -1, accountName, accountId, Common.Enums.ProxyAccountType.User, false, Guid.Empty, null, Common.Enums.PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function parses TS Users rights.
        /// </summary>
        public TSUsersRights ParseTSUsersRights(int accessMask, string accountName, string accountId, Common.Enums.ProxyAccountType userType, AceType aceType, string entryId)
        {
            return new TSUsersRights(accessMask, -1, accountName, accountId, userType, false, Guid.Empty, null, PropagationType.None, aceType, entryId);
        }


        /// <summary>
        /// This function parse TS Users rights.
        /// </summary>
        public TSUsersRights ParseTSUsersRights(IProxySecurityEntry securityEntry, bool parseAccessMask, string locale)
        {
            // Same steps for TSUsersRights, using that type's own SpecificRightsKey and
            // GeneralRightsKey.
            TSUsersRights rights = new TSUsersRights(securityEntry.accessMask, -1, securityEntry.account.accountName, securityEntry.account.accountID, (Common.Enums.ProxyAccountType)securityEntry.account.accountType, false, Guid.Empty, null,Common.Enums.PropagationType.None, (securityEntry.isDeny == 1 ? AceType.AccessDenied : AceType.AccessAllowed), securityEntry.entryID);
            if (parseAccessMask)
            {
                rights.SpecificRights = ParseAccessRights(rights.SpecificRightsKey, securityEntry.accessMask, null, locale);
                rights.GeneralRights = ParseAccessRights(rights.GeneralRightsKey, securityEntry.accessMask, rights.SpecificRightsKey,locale);
                rights.PermissionString = GetPermissionText(securityEntry.accessMask, rights.GeneralRightsKey,locale);
                rights.CurrentState = Common.Enums.DataState.Ok;
            }

            return rights;
        }


        /// <summary>
        /// This function Parse Access Rights.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupkey,string locale)
        {
            // Lists every value under lookupkey in dictionary enumeration order, with its number
            // as RightName and the table text as display name; nothing is selected and no
            // dependents are attached.
            AccessRightCollecton accessRights = new AccessRightCollecton();
            foreach (int key in m_ProxyHostRightsList[lookupkey].Keys)
            {
                accessRights.Add(new AccessRight()
                {
                    BitMask = key,
                    RightName = key.ToString(),
                    RightNameDisplay = m_ProxyHostRightsList[lookupkey][key],
                    IsSelected = false
                });
            }
            return accessRights;
        }


        /// <summary>
        /// This function parses Access Rights.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupkey, string lookupSpckey, string locale)
        {
            AccessRightCollecton accessRights = new AccessRightCollecton();
            foreach (int key in m_ProxyHostRightsList[lookupkey].Keys)
            {
                DependentRightCollecton dependentRights = new DependentRightCollecton();
                // Rebuilt for each general key: the whole specific table under lookupSpckey is
                // scanned every time.
                foreach (int specKey in m_ProxyHostRightsList[lookupSpckey].Keys)
                {
                    // A specific value counts as dependent when all its bits lie inside the
                    // general value. For key 7, specKey 3 gives 3 & 7 = 3 and is added, while
                    // specKey 8 gives 0 and is not. A specKey of 0 matches every key.
                    if ((specKey & key) == specKey)
                    {
                        dependentRights.Add(new DependentRight()
                        {
                            BitMask = specKey,
                            RightName = specKey.ToString(),
                            RightNameDisplay = m_ProxyHostRightsList[lookupSpckey][specKey],
                            IsSelected = false
                        });
                    }
                }

                accessRights.Add(new AccessRight()
                {
                    BitMask = key,
                    RightName = key.ToString(),
                    RightNameDisplay = m_ProxyHostRightsList[lookupkey][key],
                    IsSelected = false,
                    DependentRights = dependentRights
                });
            }
            return accessRights;
        }



        /// <summary>
        /// This function parses Access Rights.
        /// </summary>
        public AccessRightCollecton ParseAccessRights(string lookupkey, int maxAcccessMask, string specificKey, string locale)
        {
            AccessRightCollecton accessRights = new AccessRightCollecton();
            Dictionary<int, string> dependentList = null;

            // A null or empty specificKey means there is no dependent table, and each right's
            // DependentRights stays null rather than an empty collection.
            if (!string.IsNullOrEmpty(specificKey))
            {
                dependentList = m_ProxyHostRightsList[specificKey];
            }

            foreach (var key in m_ProxyHostRightsList[lookupkey].Keys)
            {
                int i_key = key;
                DependentRightCollecton dependentRights = null;

                if (dependentList != null)
                {
                    dependentRights = new DependentRightCollecton();
                    foreach (int loop_specKey in dependentList.Keys)
                    {
                        int specKey = loop_specKey;
                        // Same containment test as the two-key overload; dependent rights are
                        // never marked selected, whatever the mask.
                        if ((specKey & i_key) == specKey)
                        {
                            dependentRights.Add(new DependentRight()
                            {
                                BitMask = specKey,
                                RightName = loop_specKey.ToString(),
                                RightNameDisplay = dependentList[loop_specKey],
                                IsSelected = false
                            });
                        }
                    }
                }

                // A right is selected only when all of its bits are in maxAcccessMask. With mask
                // 5, key 4 gives 4 & 5 = 4 and is selected, key 6 gives 4 and is not, and key 0 is
                // always selected.
                accessRights.Add(new AccessRight()
                {
                    BitMask = i_key,
                    RightName = key.ToString(),
                    RightNameDisplay = m_ProxyHostRightsList[lookupkey][key],
                    IsSelected = (i_key & maxAcccessMask) == i_key,
                    DependentRights = dependentRights
                });
            }
            return accessRights;
        }




        /// <summary>
        /// This function retrieves a general description of the permission that is assigned to a user/group.
        /// </summary>
        public string GetPermissionText(int accessMask, string rightType, string locale)
        {
            // A zero mask returns null before any lookup, not the specialPermission text.
            if (accessMask == 0) return null;

            // Starts from the localized specialPermission text; each later stage runs only while
            // the result still equals it.
            string returnStr = m_localizer.LocalizeString("specialPermission", locale);

            // Stage one looks for an exact match of the whole mask under rightType. A missing key
            // or a null rightType throws inside the try and leaves the default in place.
            try
            {
                Dictionary<int, string> nameList = m_ProxyHostRightsList[rightType];
                foreach (int key in nameList.Keys)
                {
                    if (key == accessMask)
                    {
                        returnStr = nameList[key];
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // swallow exception since this is not a critical part of the application.
            }

            // If a found name equals the specialPermission text, the later stages still run as if
            // nothing matched.
            if (returnStr.Equals(m_localizer.LocalizeString("specialPermission", locale)))
            {
                try
                {
                    // Stage two swaps every General in the key for Description, so XGeneral
                    // becomes XDescription; a null rightType throws here and is caught.
                    Dictionary<int, string> nameList = m_ProxyHostRightsList[rightType.Replace("General", "Description")];
                    foreach (int key in nameList.Keys)
                    {
                        if (key == accessMask)
                        {
                            returnStr = nameList[key];
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // swallow exception since this is not a critical part of the application.
                }
            }

            if (returnStr.Equals(m_localizer.LocalizeString("specialPermission", locale)))
            {
                try
                {
                    // Stage three removes General altogether, so XGeneral becomes X; a key without
                    // General is looked up unchanged, repeating stage one.
                    Dictionary<int, string> nameList = m_ProxyHostRightsList[rightType.Replace("General", string.Empty)];
                    foreach (int key in nameList.Keys)
                    {
                        if (key == accessMask)
                        {
                            returnStr = nameList[key];
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // swallow exception since this is not a critical part of the application.
                }
            }

            // If no stage matched, the result is the localized specialPermission text.
            return returnStr;
        }
    }
}
