/*
 * Answers the questions an alert-rule editor asks: which gateway collections are offered, which
 * parameters and actions each collection has, which parameters each action takes, and the
 * localized text to show for each of them. All of the data lives in the static arrays and
 * dictionaries at the bottom, and every public method is a lookup into them. The display methods
 * then pass the resulting resource key or descriptor, together with the locale captured by the
 * constructor, to LocalizeManager.Localize or to ParamDisplayName. AlertRuleSummary combines these
 * pieces: it fills a localized template with action parameter values, the collection display name
 * and a flags phrase from EventFlagsDisplayName. The tables are shared by all instances, and only
 * the locale differs from one object to the next.
 */
using Proxy.Common.Enums;
using Proxy.SDK.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Proxy.SDK
{
    /// <summary>
    /// Each instance holds only a locale, so the object is cheap to build. The dictionary-based
    /// lookups throw KeyNotFoundException for keys that have no table entry, so callers need to
    /// pass collections and actions that appear in the maps below.
    /// </summary>
    public class AlertHelper
    {
        /// <summary>
        /// The locale string is assigned only in the constructor and passed unchanged to every
        /// LocalizeString and ParamDisplayName call this class makes.
        /// </summary>
        private string browserLocale_;

        public AlertHelper(string browserLocale)
        {
            browserLocale_ = browserLocale;
        }

        /// <summary>
        /// Casts the enum to its integer value and uses that value as an index into
        /// CollectionEnumNameArray, so each array position must equal the matching enum value. A
        /// negative value, or one of 29 or more, throws IndexOutOfRangeException. For example, the
        /// integer 12 yields "collectHostConnections".
        /// </summary>
        public string CollectionEnumName(ProxySDKv10.GatewayCollection val)
        {
            return CollectionEnumNameArray[(int)val];
        }

        /// <summary>
        /// Returns the static supportedCollections_ array itself, so every call and every helper
        /// object gets the same instance. Each collection in it has an entry in both
        /// collectionParams_ and supportedActions_, so CollectionParams and SupportedActions
        /// succeed for all of them. None of them appears in collectionExtraParams_.
        /// </summary>
        public ProxySDKv10.GatewayCollection[] SupportedCollections
        {
            get
            {
                return supportedCollections_;
            }
        }

        /// <summary>
        /// The resource key is the array string from CollectionEnumName, for example
        /// "collectActiveClients", looked up for this helper's locale.
        /// </summary>
        public string CollectionDisplayName(ProxySDKv10.GatewayCollection collect)
        {
            return LocalizeManager.Localize.LocalizeString(CollectionEnumName(collect), browserLocale_);
        }

        /// <summary>
        /// Uses the dictionary indexer, so a collection with no table, such as collectNothing,
        /// throws KeyNotFoundException. The result is the shared static descriptor array, not a new
        /// one.
        /// </summary>
        public AlertParamDescriptor[] CollectionParams(ProxySDKv10.GatewayCollection collect)
        {
            return collectionParams_[collect];
        }

        /// <summary>
        /// Only collectGroupMemberships has an entry in collectionExtraParams_, so this returns
        /// true for that collection alone. Call it before CollectionExtraParams, which throws for
        /// every other collection.
        /// </summary>
        public bool HasExtraParams(ProxySDKv10.GatewayCollection collect)
        {
            return collectionExtraParams_.ContainsKey(collect);
        }

        /// <summary>
        /// For collectGroupMemberships this returns the group descriptors, which sit alongside the
        /// host descriptors that CollectionParams returns for the same collection.
        /// </summary>
        public AlertParamDescriptor[] CollectionExtraParams(ProxySDKv10.GatewayCollection collect)
        {

            return collectionExtraParams_[collect];
        }

        /// <summary>
        /// Throws KeyNotFoundException for a collection missing from supportedActions_. That map
        /// has the same fifteen keys as collectionParams_, so any collection that CollectionParams
        /// accepts is also accepted here.
        /// </summary>
        public AlertAction[] SupportedActions(ProxySDKv10.GatewayCollection collect)
        {
            return supportedActions_[collect];
        }

        /// <summary>
        /// Forward lookup of the name that GetActionParamDisplayName(string, string) later
        /// reverses. It throws for an action that has no entry in alertActionNames_.
        /// </summary>
        public string ActionName(AlertAction action)
        {
            return alertActionNames_[action];
        }

        /// <summary>
        /// The action name string itself serves as the resource key, for example "SendEmail" as
        /// returned by ActionName.
        /// </summary>
        public string ActionDisplayName(string action)
        {
            return LocalizeManager.Localize.LocalizeString(action, browserLocale_);
        }

        /// <summary>
        /// Returns the descriptors whose names carry the "sendemail_" or "beginrecording_" prefix
        /// that GetActionParamDisplayName adds before matching. It throws for an action with no
        /// entry in actionParams_.
        /// </summary>
        public AlertParamDescriptor[] ActionParams(AlertAction action)
        {
            return actionParams_[action];
        }

        /// <summary>
        /// The enum member name from ToString is the resource key. A numeric value that matches no
        /// defined member turns into its digits, and those digits become the key.
        /// </summary>
        public string AuditEventIDDisplayName(ProxySDKv10.AuditEventID eventID)
        {
            return LocalizeManager.Localize.LocalizeString(eventID.ToString(), browserLocale_);
        }

        /// <summary>
        /// Builds a one-line rule description for display. The order of the two passes matters:
        /// named placeholders are replaced first, so only the positional {0} and {1} remain when
        /// string.Format runs. Any brace left over makes Format throw, and the catch below then
        /// leaves the result empty. That happens, for example, with a template placeholder that has
        /// no key in actionParams, or with a substituted value that itself contains braces. A null
        /// actionParams throws from the foreach, which sits outside the try.
        /// </summary>
        public string AlertRuleSummary(ProxySDKv10.GatewayCollection collect, int eventFlags, string actionName, Dictionary<string,string> actionParams)
        {
            // The resource key is the action name plus "Summary", so "SendEmail" looks up
            // "SendEmailSummary".
            string localizedSummaryResourceName = actionName + "Summary";
   
            var localizedSummary = LocalizeManager.Localize.LocalizeString(localizedSummaryResourceName, browserLocale_);
            // substitute the parameter placeholders in the localized summary template with the corresponding
            // values from actionParams
            foreach (var kvp in actionParams)
            {
                // The key is wrapped in braces to form the literal token to find, so the key "to"
                // targets "{to}".
                var paramPlaceholder = "{" + kvp.Key + "}";
                // Replace matches ordinally and case-sensitively and replaces every occurrence.
                // The dictionary key must therefore match the template's casing exactly, and a key
                // of "to" with value "ops" turns each "{to}" into "ops".
                localizedSummary = localizedSummary.Replace(paramPlaceholder, kvp.Value);
            }

            // Substitute the entity and change type names for {0} and {1}
            // From Proxy 2.0 beta: "Send email of {0} {1}", e.g. "Send email of hosts added". Note that
            // the email summary referemces the event flags, not the trigger parameter change flags.
            var retVal = "";
            // Worked case: if the localized template is "Alert {0} {1}", the collection display
            // name is "Hosts" and eventFlags is 0x40000000, the result is "Alert Hosts Added".
            // With eventFlags 0 the flags part is empty, which leaves a trailing space.
            try
            {
                retVal = string.Format(localizedSummary, CollectionDisplayName(collect), EventFlagsDisplayName(eventFlags));
            }
            catch
            {
                // ignore the error. Not a fatual error since this is only for display.
            }

            return retVal;
        }

        /// <summary>
        /// Builds a comma-separated list from three independent bit tests on eventFlags. The words
        /// are fixed English and are not passed through LocalizeString. Convert.ToBoolean on an int
        /// is true for any non-zero value. Examples: 0x40000000 gives "Added", 0x40000001 gives
        /// "Added, Modified", int.MinValue | 0x40000000 gives "Added, Deleted", and 0 gives an
        /// empty string.
        /// </summary>
        public string EventFlagsDisplayName(int eventFlags)
        {
            var flagsDisplay = string.Empty;
            // Bit 30 (0x40000000) produces "Added", which always comes first when present.
            if (Convert.ToBoolean(eventFlags & 0x40000000))
            {
                flagsDisplay += "Added";
            }

            // int.MinValue is 0x80000000, the sign bit, so any negative eventFlags value adds
            // "Deleted".
            if (Convert.ToBoolean(eventFlags & int.MinValue))
            {
                // Only insert ", " between two entities
                if (!string.IsNullOrEmpty(flagsDisplay))
                    flagsDisplay += ", ";

                flagsDisplay += "Deleted";
            }

            // The mask 0x2FFFFFFF covers bits 0 through 27 plus bit 29, and any of them adds
            // "Modified". Bit 28 (0x10000000) lies outside the mask, so a value with only that bit
            // set produces an empty string.
            if (Convert.ToBoolean(eventFlags & 0x2FFFFFFF))
            {
                // Only insert ", " between two entities
                if (!string.IsNullOrEmpty(flagsDisplay))
                    flagsDisplay += ", ";

                flagsDisplay += "Modified";
            }

            return flagsDisplay;
        }

        /// <summary>
        /// Resolves a trigger parameter name to its localized label with a linear, first-match
        /// search. TriggerParamType picks the table: the collection's own descriptors or its extra
        /// ones. Any other type, or a name that matches nothing, returns an empty string. The
        /// comparison ignores case under the current culture, so "Display" finds the "display" host
        /// descriptor.
        /// </summary>
        public string GetParamDisplayName(ProxySDKv10.GatewayCollection collect, string paramName, TriggerParamType triggerParamType)
        {
            var retVal = string.Empty;
            if (triggerParamType == TriggerParamType.CollectionParameter)
            {
                // Throws KeyNotFoundException if the collection has no entry in collectionParams_.
                // This happens before any name comparison.
                foreach (var p in CollectionParams(collect))
                {
                    if (p.ParamName.Equals(paramName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        retVal = p.ParamDisplayName(browserLocale_);
                        break;
                    }
                }
            }
            else if (triggerParamType == TriggerParamType.ExtraCollectionParameter)
            {
                // Throws KeyNotFoundException unless the collection has extra parameters, which in
                // the current tables means only collectGroupMemberships. HasExtraParams reports
                // which collections qualify.
                foreach (var p in CollectionExtraParams(collect))
                {
                    if (p.ParamName.Equals(paramName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        retVal = p.ParamDisplayName(browserLocale_);
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps an action name back to its enum value using exact, case-sensitive == comparison,
        /// unlike the case-insensitive parameter matching elsewhere in this class. A name that is
        /// not in alertActionNames_ returns paramName unchanged and unprefixed. The reverse lookup
        /// is unambiguous only because each name in that map is unique.
        /// </summary>
        public string GetActionParamDisplayName(string actionName, string paramName)
        {
            if (alertActionNames_.ContainsValue(actionName))
            {
                // ContainsValue has already confirmed a match, so FirstOrDefault finds a real pair
                // here rather than the default one.
                var action = alertActionNames_.FirstOrDefault(k => k.Value == actionName);
                return GetActionParamDisplayName(action.Key, paramName);
            }

            return paramName;
        }

        /// <summary>
        /// Both action tables store names with a lowercase action prefix, so the caller's short
        /// name is prefixed first; for example, SendEmail with "to" searches for "sendemail_to".
        /// When nothing matches, the method returns the prefixed name, not the one passed in.
        /// </summary>
        public string GetActionParamDisplayName(AlertAction alertAction, string paramName)
        {
            // action params are prefixed with the action name
            if (alertAction == AlertAction.SendEmail)
            {
                paramName = "sendemail_" + paramName;
            }
            else if (alertAction == AlertAction.BeginRecording)
            {
                paramName = "beginrecording_" + paramName;
            }

            // This is the fallback result that remains if the loop finds no descriptor with the
            // same name.
            var ret = paramName;
            // Throws KeyNotFoundException for an action with no entry in actionParams_. An action
            // other than SendEmail or BeginRecording also skips both prefix branches above.
            foreach (var p in ActionParams(alertAction))
            {
                if (p.ParamName.Equals(paramName, StringComparison.CurrentCultureIgnoreCase))
                {
                    ret = p.ParamDisplayName(browserLocale_);
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Keeps the collection's descriptors whose PropChangedFlag is non-zero, in table order, in
        /// a new list built on each call. A collection whose descriptors all have zero flags yields
        /// an empty list, as does collectSettings with its empty table. A collection absent from
        /// collectionParams_ throws.
        /// </summary>
        public List<AlertParamDescriptor> GetPropChangedFlags(ProxySDKv10.GatewayCollection collect)
        {
            var ret = new List<AlertParamDescriptor>();
            foreach (var p in CollectionParams(collect))
            {
                if (p.PropChangedFlag != 0)
                {
                    ret.Add(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// CollectionEnumName indexes this array by the integer value of GatewayCollection, so the
        /// entries must stay in enum order; inserting or removing one shifts every later name.
        /// Positions 8, 10, 11, 19 and 20 hold "collectNothing". The strings also serve as the
        /// resource keys that CollectionDisplayName localizes.
        /// </summary>
        public static string[] CollectionEnumNameArray =
                {"collectHosts",
                "collectAccounts",
                "collectSessions",
                "collectActiveRecordings",
                "collectActiveMasters",
                "collectActiveClients",
                "collectLicenses",
                "collectPollSchedules",
                "collectNothing",
                "collectGroups",
                "collectNothing",
                "collectNothing", // COLLECT_GROUP_MEMBERSHIPS_INVALID
                "collectHostConnections",
                "collectApplications",
                "collectProtocols",
                "collectPlaybacks",
                "collectSettings",
                "collectGroupMemberships",
                "collectUnmanagedHosts",
                "collectNothing",
                "collectNothing",
                "collectSessionSecurity",
                "collectGateway",
                "collectOperations",
                "collectActiveHostCtrlConnections",
                "collectActiveConcurrentUsers",
                "collectHostGroupingRules",
                "collectGatewayReports",
                "collectAuditEvents"
                } ;

        // Gateway collections that are concrete (supported)
        private static ProxySDKv10.GatewayCollection[] supportedCollections_ =
            {
                ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers,
                ProxySDKv10.GatewayCollection.collectActiveClients,
                ProxySDKv10.GatewayCollection.collectActiveMasters,
                ProxySDKv10.GatewayCollection.collectHostConnections,
                ProxySDKv10.GatewayCollection.collectAuditEvents,
            };

        /// <summary>
        /// These are the host descriptors, keyed under collectFirst in collectionParams_. The same
        /// array is also reused for collectGroupMemberships and collectUnmanagedHosts, so a change
        /// here affects all three. Each descriptor pairs a collection with a parameter name and a
        /// data type, and the Enum and Flags entries pass the enum type twice. Because name
        /// matching ignores case, "TSclientname" also matches "tsclientname".
        /// </summary>
        private static AlertParamDescriptor[] collectHostsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "display", AlertParamDataType.String, 1, 80, 16),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "station", AlertParamDataType.String, 1, 80, 256),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "protocol", AlertParamDataType.Protocol, null, null, 32),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "address", AlertParamDataType.HostAddress, 1, 64, 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "user", AlertParamDataType.String, 1, 256, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "machine", AlertParamDataType.String, 1, 15, 131072),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "serialno", AlertParamDataType.String, 1, 256),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "running", AlertParamDataType.Bool, null, null, 8),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "hostversion", AlertParamDataType.String, 1, 40),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "managed", AlertParamDataType.Bool),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "lastupdate", AlertParamDataType.time_utc, null, null, 1024),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "laststatus", AlertParamDataType.Int, int.MinValue, int.MaxValue, 2048),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "lastconnect", AlertParamDataType.time_utc, null, null, 4096),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "platform", AlertParamDataType.String, 1, 32),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "transience", AlertParamDataType.Enum, typeof(HostTransience), typeof(HostTransience)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "TSclientname", AlertParamDataType.String, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "TSclientaddr", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "isknowngateway", AlertParamDataType.Bool, null, null, 65536),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "iscontrolconnection", AlertParamDataType.Bool, null, null, 65536),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "fqdn", AlertParamDataType.String, 1, 128, 131072),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectFirst, "caps", AlertParamDataType.Flags, typeof(HostServicesEnabled), typeof(HostServicesEnabled))
        } ;

        /// <summary>
        /// Account descriptors. The "acctype" and "category" entries take their values from enum
        /// types. GetParamDisplayName reads this table and GetPropChangedFlags filters it, as with
        /// every collection table.
        /// </summary>
        private static AlertParamDescriptor[] collectAccountsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "acctname", AlertParamDataType.String, 1, 255, 8),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "acctid", AlertParamDataType.String, 1, 128),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "authority", AlertParamDataType.String, 1, 255, 32),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "acctype", AlertParamDataType.Enum, typeof(ProxyAccountType), typeof(ProxyAccountType), 32),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "email", AlertParamDataType.String, 1, 512, 16),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "dispname", AlertParamDataType.String, 1, 512, 8),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "category", AlertParamDataType.Enum, typeof(ProxySDKv10.UserCategoryEnum), typeof(ProxySDKv10.UserCategoryEnum), 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "groupids", AlertParamDataType.String, 1, int.MaxValue, 2),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "wksid", AlertParamDataType.WorkstationID, 1, 38, 4),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "station", AlertParamDataType.String, 1, 80, 4),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "acctenabled", AlertParamDataType.Bool, null, null, 32),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAccounts, "acctlastlog", AlertParamDataType.time_utc, null, null, 32)
        };

        /// <summary>
        /// Session descriptors. Names such as "time-utc" are the exact strings GetParamDisplayName
        /// compares against, so renaming one changes which trigger parameters resolve to a label.
        /// </summary>
        private static AlertParamDescriptor[] collectSessionsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "elapsed", AlertParamDataType.Int, 3600, 2678400, 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "sizebytes", AlertParamDataType.Int, 1024, 2097151, 2),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "user", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "workstationid", AlertParamDataType.WorkstationID, 1, 38, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "startedby", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "extensiontag", AlertParamDataType.String, 1, 252, 16),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "station", AlertParamDataType.String, 1, 80),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "machine", AlertParamDataType.String, 1, 15),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "time-utc", AlertParamDataType.time_utc),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "filename", AlertParamDataType.PathName, 1, 1024, 4),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "transience", AlertParamDataType.Enum, typeof(HostTransience), typeof(HostTransience)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectSessions, "authority", AlertParamDataType.String, 1, 255)
        };

        /// <summary>
        /// Recording descriptors. Many names repeat the session table, but these are separate
        /// objects, so editing one table leaves the other unchanged.
        /// </summary>
        private static AlertParamDescriptor[] collectActiveRecordingsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "elapsed", AlertParamDataType.Int, 60, 2678400),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "sizebytes", AlertParamDataType.Int, 1024, 2097151),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "user", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "startedby", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "extensiontag", AlertParamDataType.String, 1, 252),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "station", AlertParamDataType.String, 1, 80),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "machine", AlertParamDataType.String, 1, 15),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "time-utc", AlertParamDataType.time_utc),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "filename", AlertParamDataType.PathName, 1, 1024),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "authority", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "sessionkey", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "relstop", AlertParamDataType.time_utc, null, null, 2),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveRecordings, "status", AlertParamDataType.Int, int.MinValue, int.MaxValue, 4)
        };

        /// <summary>
        /// Active master descriptors. "enumservice" and "category" are enum-typed over HostService
        /// and UserCategoryEnum.
        /// </summary>
        private static AlertParamDescriptor[] collectActiveMastersParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "name", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "authname", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "protocol", AlertParamDataType.Protocol),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "hostkey", AlertParamDataType.HostKey, 1, 40, 2),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "sessionkey", AlertParamDataType.WorkstationID, 1, 38, 4),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "hasinputcontrol", AlertParamDataType.Bool, null, null, 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "enumservice", AlertParamDataType.Enum, typeof(HostService), typeof(HostService)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "programname", AlertParamDataType.String, 1, 128),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "category", AlertParamDataType.Enum, typeof(ProxySDKv10.UserCategoryEnum), typeof(ProxySDKv10.UserCategoryEnum)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveMasters, "start", AlertParamDataType.time_utc)
        };

        /// <summary>
        /// Active client descriptors: the master fields up to "address", plus "application",
        /// "category" and "start". This collection appears in supportedCollections_.
        /// </summary>
        private static AlertParamDescriptor[] collectActiveClientsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "name", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "authname", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "protocol", AlertParamDataType.Protocol),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "application", AlertParamDataType.String, 1, 128),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "category", AlertParamDataType.Enum, typeof(ProxySDKv10.UserCategoryEnum), typeof(ProxySDKv10.UserCategoryEnum)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveClients, "start", AlertParamDataType.time_utc)
        };

        /// <summary>
        /// Group descriptors. They serve both collectGroups and, through collectionExtraParams_,
        /// the extra parameters of collectGroupMemberships, so a change here affects both.
        /// </summary>
        private static AlertParamDescriptor[] collectGroupsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGroups, "key", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGroups, "name", AlertParamDataType.String, 1, 80, 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGroups, "description", AlertParamDataType.String, 1, 255, 2),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGroups, "type", AlertParamDataType.Enum, typeof(GroupType), typeof(GroupType)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGroups, "parent", AlertParamDataType.WorkstationID, 1, 38),
        };

        /// <summary>
        /// Host connection descriptors. This collection appears in supportedCollections_, so the
        /// editor uses this table directly.
        /// </summary>
        private static AlertParamDescriptor[] collectHostConnectionsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectHostConnections, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectHostConnections, "protocol", AlertParamDataType.Protocol),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectHostConnections, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectHostConnections, "enumservice", AlertParamDataType.Enum, typeof(HostService), typeof(HostService)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectHostConnections, "start", AlertParamDataType.time_utc)
        };

        /// <summary>
        /// Empty table. collectSettings still has an entry in collectionParams_, so lookups
        /// succeed, but GetParamDisplayName always returns an empty string and GetPropChangedFlags
        /// an empty list for this collection.
        /// </summary>
        private static AlertParamDescriptor[] collectSettingsParams =
        {
        };

        /// <summary>
        /// Host control connection descriptors. "transience" is enum-typed over HostTransience,
        /// like the host table's entry of the same name.
        /// </summary>
        private static AlertParamDescriptor[] collectActiveHostCtrlConnectionsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "stationname", AlertParamDataType.String, 1, 80, 8),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "protocol", AlertParamDataType.Protocol),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "isconnected", AlertParamDataType.Bool, null, null, 16),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "transience", AlertParamDataType.Enum, typeof(HostTransience), typeof(HostTransience)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "iscontrol", AlertParamDataType.Bool, null, null, 128),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "isinbound", AlertParamDataType.Bool),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "status", AlertParamDataType.Int, int.MinValue, int.MaxValue, 512),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, "starttime", AlertParamDataType.time_utc)
        };

        /// <summary>
        /// Concurrent-user descriptors for a collection in supportedCollections_. The last three
        /// entries pass an extra false argument that no other descriptor in this file uses.
        /// </summary>
        private static AlertParamDescriptor[] collectActiveConcurrentUsersParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "accountid", AlertParamDataType.String, 1, 128),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "licensecount", AlertParamDataType.Int, 1, int.MaxValue, 1),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "authenticated", AlertParamDataType.String, 1, 255),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "category", AlertParamDataType.Enum, typeof(ProxySDKv10.UserCategoryEnum), typeof(ProxySDKv10.UserCategoryEnum)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "address", AlertParamDataType.HostAddress, 1, 64),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "workstationid", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "starttime", AlertParamDataType.time_utc),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "activeclientids", AlertParamDataType.String, null, null, 4, false),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "activemasterids", AlertParamDataType.String, null, null, 8, false),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, "activemasterlicensedids", AlertParamDataType.String, null, null, 16, false)
        };

        /// <summary>
        /// Gateway report descriptors. "reporttype" is enum-typed over GatewayReportType, and the
        /// other three entries use numeric arguments.
        /// </summary>
        private static AlertParamDescriptor[] collectGatewayReportsParams =
            {
                new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGatewayReports, "reporttype",
                    AlertParamDataType.Enum,
                    typeof (ProxySDKv10.GatewayReportType), 
                    typeof (ProxySDKv10.GatewayReportType)),
                new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGatewayReports, "status",
                    AlertParamDataType.Int,
                    Int32.MinValue, Int32.MaxValue, 1),
                new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGatewayReports, "machinename", AlertParamDataType.String,
                    1, 15),
                new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectGatewayReports, "filename",
                    AlertParamDataType.PathName,
                    1, 260)
        };


        /// <summary>
        /// Audit event descriptors, with capitalized names unlike the other tables;
        /// case-insensitive matching still lets "eventid" find "EventID". This array must stay
        /// above collectionParams_ because static initializers run in textual order, so a table
        /// declared after the dictionary would be stored in it as null.
        /// </summary>
        private static AlertParamDescriptor[] collectAuditEventsParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAuditEvents, "EventType",
                AlertParamDataType.Enum,
                typeof(ProxySDKv10.AuditSeverityName),
                typeof(ProxySDKv10.AuditSeverityName)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAuditEvents, "Category",
                AlertParamDataType.Enum,
                typeof(ProxySDKv10.AuditCategoryName),
                typeof(ProxySDKv10.AuditCategoryName)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAuditEvents, "EventID", AlertParamDataType.Enum,
                typeof(ProxySDKv10.AuditEventID),
                typeof(ProxySDKv10.AuditEventID)),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAuditEvents, "ResultCode", AlertParamDataType.Int,
                Int32.MinValue, Int32.MaxValue),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectAuditEvents, "Summary", AlertParamDataType.String,
                1, 2048)
        };

        // Map of ProxyDAO gateway collection to collection param descriptors
        private static Dictionary<ProxySDKv10.GatewayCollection, AlertParamDescriptor[]> collectionParams_ =
            new Dictionary
                <ProxySDKv10.GatewayCollection, AlertParamDescriptor[]>()
{
    {ProxySDKv10.GatewayCollection.collectFirst, collectHostsParams},
    {ProxySDKv10.GatewayCollection.collectAccounts, collectAccountsParams},
    {ProxySDKv10.GatewayCollection.collectSessions, collectSessionsParams},
    {ProxySDKv10.GatewayCollection.collectActiveRecordings, collectActiveRecordingsParams},
    {ProxySDKv10.GatewayCollection.collectActiveMasters, collectActiveMastersParams},
    {ProxySDKv10.GatewayCollection.collectActiveClients, collectActiveClientsParams},
    {ProxySDKv10.GatewayCollection.collectGroups, collectGroupsParams},
    {ProxySDKv10.GatewayCollection.collectHostConnections, collectHostConnectionsParams},
    {ProxySDKv10.GatewayCollection.collectSettings, collectSettingsParams},
    {ProxySDKv10.GatewayCollection.collectGroupMemberships, collectHostsParams},
    {ProxySDKv10.GatewayCollection.collectUnmanagedHosts, collectHostsParams},
    {ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, collectActiveHostCtrlConnectionsParams },
    {ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, collectActiveConcurrentUsersParams },
    {ProxySDKv10.GatewayCollection.collectGatewayReports, collectGatewayReportsParams },
    {ProxySDKv10.GatewayCollection.collectAuditEvents, collectAuditEventsParams },
};

        // Collections that have extra parameters besides the regular collection parameters.
        // Map of ProxyDAO gateway collection to extra collection param descriptors
        private static Dictionary<ProxySDKv10.GatewayCollection, AlertParamDescriptor[]> collectionExtraParams_ =
            new Dictionary<ProxySDKv10.GatewayCollection, AlertParamDescriptor[]>()
{
    {ProxySDKv10.GatewayCollection.collectGroupMemberships, collectGroupsParams}  // Membership params
};

        // Map of Proxy gateway alert action to action name. Names must be unique
        private static Dictionary<AlertAction, string> alertActionNames_ =
            new Dictionary
                <AlertAction, string>()
{
    {AlertAction.SendEmail, "SendEmail"},
    {AlertAction.BeginRecording, "BeginRecording"},
};

        /// <summary>
        /// The host collection offers both actions. Unmanaged hosts share the host parameter table
        /// but get only SendEmail from their own list.
        /// </summary>
        private static AlertAction[] collectHostsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Accounts offer only SendEmail, so an editor listing actions for this collection shows
        /// just one choice.
        /// </summary>
        private static AlertAction[] collectAccountsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Sessions offer only SendEmail.
        /// </summary>
        private static AlertAction[] collectSessionsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Active recordings offer only SendEmail.
        /// </summary>
        private static AlertAction[] collectActiveRecordingsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Active masters offer both actions, in the same order as the host list.
        /// </summary>
        private static AlertAction[] collectActiveMastersActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Active clients offer both actions.
        /// </summary>
        private static AlertAction[] collectActiveClientsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// collectGroups offers only SendEmail, while collectGroupMemberships, which reuses this
        /// collection's descriptors as extras, offers both.
        /// </summary>
        private static AlertAction[] collectGroupsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Host connections offer both actions.
        /// </summary>
        private static AlertAction[] collectHostConnectionsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Settings offer SendEmail even though their parameter table is empty.
        /// </summary>
        private static AlertAction[] collectSettingsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Group memberships offer both actions, unlike collectGroups.
        /// </summary>
        private static AlertAction[] collectGroupMembershipsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Unmanaged hosts are limited to SendEmail even though they share the host parameters.
        /// </summary>
        private static AlertAction[] collectUnmanagedHostsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Host control connections offer both actions.
        /// </summary>
        private static AlertAction[] collectActiveHostCtrlConnectionsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Concurrent users offer both actions.
        /// </summary>
        private static AlertAction[] collectActiveConcurrentUsersActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        /// <summary>
        /// Gateway reports offer only SendEmail.
        /// </summary>
        private static AlertAction[] collectGatewayReportsActions =
        {
            AlertAction.SendEmail
        } ;

        /// <summary>
        /// Audit events offer both actions. Like every action list, this one must be declared above
        /// supportedActions_, because a list initialized after the dictionary would be stored in it
        /// as null.
        /// </summary>
        private static AlertAction[] collectAuditEventsActions =
        {
            AlertAction.SendEmail,
            AlertAction.BeginRecording
        } ;

        // Map of collection enum to supported alert actions. Not all actions are appropriate for all collections
        private static Dictionary<ProxySDKv10.GatewayCollection, AlertAction[]> supportedActions_ =
            new Dictionary
                <ProxySDKv10.GatewayCollection, AlertAction[]>()
{
    {ProxySDKv10.GatewayCollection.collectFirst, collectHostsActions},
    {ProxySDKv10.GatewayCollection.collectAccounts, collectAccountsActions},
    {ProxySDKv10.GatewayCollection.collectSessions, collectSessionsActions},
    {ProxySDKv10.GatewayCollection.collectActiveRecordings, collectActiveRecordingsActions},
    {ProxySDKv10.GatewayCollection.collectActiveMasters, collectActiveMastersActions},
    {ProxySDKv10.GatewayCollection.collectActiveClients, collectActiveClientsActions},
    {ProxySDKv10.GatewayCollection.collectGroups, collectGroupsActions},
    {ProxySDKv10.GatewayCollection.collectHostConnections, collectHostConnectionsActions},
    {ProxySDKv10.GatewayCollection.collectSettings, collectSettingsActions},
    {ProxySDKv10.GatewayCollection.collectGroupMemberships, collectGroupMembershipsActions},
    {ProxySDKv10.GatewayCollection.collectUnmanagedHosts, collectUnmanagedHostsActions},
    {ProxySDKv10.GatewayCollection.collectActiveHostCtrlConnections, collectActiveHostCtrlConnectionsActions},
    {ProxySDKv10.GatewayCollection.collectActiveConcurrentUsers, collectActiveConcurrentUsersActions},
    {ProxySDKv10.GatewayCollection.collectGatewayReports, collectGatewayReportsActions},
    {ProxySDKv10.GatewayCollection.collectAuditEvents, collectAuditEventsActions},
};

        /// <summary>
        /// SendEmail parameter descriptors, tagged collectNothing because they belong to an action
        /// rather than a collection. Every name carries the "sendemail_" prefix that
        /// GetActionParamDisplayName(AlertAction, string) adds before matching, so an entry without
        /// that prefix could not be found by its short name.
        /// </summary>
        private static AlertParamDescriptor[] actionSendEmailParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "sendemail_to", AlertParamDataType.String, 1, 4000),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "sendemail_subject", AlertParamDataType.String, 1, 4000),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "sendemail_body", AlertParamDataType.String, 1, 4000)
        } ;

        /// <summary>
        /// BeginRecording parameter descriptors, each carrying the "beginrecording_" prefix. The
        /// extension tag bound adds up to 252 + 1 + 900 = 1153. Like the SendEmail table, this
        /// array must stay above actionParams_ so that the dictionary does not capture a null.
        /// </summary>
        private static AlertParamDescriptor[] actionBeginRecordingParams =
        {
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "beginrecording_host", AlertParamDataType.WorkstationID, 1, 38),
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "beginrecording_duration", AlertParamDataType.Duration, 1, 44640),  // one month max
            new AlertParamDescriptor(ProxySDKv10.GatewayCollection.collectNothing, "beginrecording_extensiontag", AlertParamDataType.String, 1,
            252 + 1 + 900)   // extension tag plus extensiontag limit plus room for real timestamps, macros, etc.
        } ;

        // Map of alert actions to action parameter names
        private static Dictionary<AlertAction, AlertParamDescriptor[]> actionParams_ =
            new Dictionary
                <AlertAction, AlertParamDescriptor[]>()
{
    {AlertAction.SendEmail, actionSendEmailParams},
    {AlertAction.BeginRecording, actionBeginRecordingParams},
};
    }
}
