/*
 * Reads and writes proxy configuration through calls on the Db context that this instance gets
 * from its base class, and turns the returned rows into entity collections such as
 * ProxyConfigCollection, HostedSubscriptionCollection, TriggerRuleCollection and
 * TriggerParamCollection. Every method of one instance goes through that same Db context. Most
 * methods catch any failure and rethrow it as a ProxyDataException with the original as the inner
 * exception. The five trigger rule and trigger param read methods let exceptions pass through
 * unwrapped, and GetPIMVersion logs the failure and returns an empty string instead. Paged reads
 * report their total row count through an out parameter taken from the TotalCount column of the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Proxy.Entity.Common;
using Proxy.Entity.Web;
using Proxy.PrxException;

namespace Proxy.Data
{
    public class PrxConfigDataManager : ProxyDataManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref=" PrxConfigDataManager"/>.
        /// </summary>
        public PrxConfigDataManager() : base()
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// Initializes a new instance of the <see cref=" PrxConfigDataManager"/> for the given connection.
        /// </summary>
        public PrxConfigDataManager(string connectionString) : base(connectionString)
        {
        }

        /// <summary> 
        /// Returns the entire configuration as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetAllConfiguration()
        {
            // Created before the try so the method can return it; if no rows come back, the caller
            // gets an empty collection rather than null.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                // Passes null as the key instead of a specific name, and copies whatever rows come
                // back. The using block disposes the result once the loop ends, so each row is
                // copied into a ProxyConfig inside it.
                using (var result = Db.GetConfiguration(null))
                {
                    foreach(PrxConfiguration row in result)
                    {
                        // Each row becomes one key/value pair in the order the rows arrive;
                        // duplicate keys are added as separate entries, with no check here.
                        config.Add(new ProxyConfig(row.ConfigKey, row.ConfigValue));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in the call, the enumeration or the Add, is wrapped so
                // callers only have to handle ProxyDataException.
                throw new ProxyDataException("Error getting all configuration values ", ex);
            }

            return config;
        }

        /// <summary>
        /// Returns three values through out parameters rather than a collection; each is picked out
        /// of the result rows by its ConfigKey.
        /// </summary>
        public void GetNetworkConfiguration(out string networkAddress, out string networkAddressExceptions, out string trustedDeviceList)
        {
            // All three outs start as empty strings. A key missing from the result therefore comes
            // back as "" rather than null, and the compiler's rule that outs are assigned before
            // leaving is met even if the call throws.
            networkAddressExceptions = networkAddress = trustedDeviceList = string.Empty;
            try
            {
                using (var result = Db.GetNetworkConfiguration())
                {
                    // If the same key appears in more than one row, the last row wins because each
                    // match overwrites the earlier value.
                    foreach (PrxConfiguration row in result)
                    {
                        switch (row.ConfigKey)
                        {
                            // Only these three exact key names are read; matching is case
                            // sensitive, since it is a C# string switch.
                            case "LocalNetworkAddresses":
                                networkAddress = row.ConfigValue;
                                break;
                            case "LocalNetworkAddressExceptions":
                                networkAddressExceptions = row.ConfigValue;
                                break;
                            case "TrustedDeviceList":
                                trustedDeviceList = row.ConfigValue;
                                break;
                            // Rows with any other key are ignored without error.
                            default:
                                break;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Because this is thrown from the catch, the out values the caller sees are never
                // used in that case; the exception replaces the return.
                throw new ProxyDataException("Error getting network configuration values ", ex);
            }
        }

        /// <summary> 
        /// Returns the HOD configuration as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetHodConfiguration()
        {
            // Same pattern as GetAllConfiguration: an empty collection on no rows, one ProxyConfig
            // per row in row order.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                // Unlike GetConfiguration, this call takes no key, so the Db method alone decides
                // which rows make up the HOD set.
                using (var result = Db.GetHodConfiguration())
                {
                    foreach (PrxConfiguration row in result)
                    {
                        config.Add(new ProxyConfig(row.ConfigKey, row.ConfigValue));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting Hod configuration values ", ex);
            }

            return config;
        }

        /// <summary> 
        /// Returns the Access Port configuration as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetAccessConfiguration()
        {
            // Same row-to-ProxyConfig copy as the other configuration readers, fed by the access
            // configuration call.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                using (var result = Db.GetAccessConfiguration())
                {
                    foreach (PrxConfiguration row in result)
                    {
                        config.Add(new ProxyConfig(row.ConfigKey, row.ConfigValue));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are wrapped in a ProxyDataException like the other readers.
                throw new ProxyDataException("Error getting Hod configuration values ", ex);
            }

            return config;
        }

        /// <summary> 
        /// Returns the Root Url configuration as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetRootUrlConfiguration()
        {
            // Same row-to-ProxyConfig copy, fed by the root URL configuration call.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                using (var result = Db.GetRootUrlConfiguration())
                {
                    foreach (PrxConfiguration row in result)
                    {
                        config.Add(new ProxyConfig(row.ConfigKey, row.ConfigValue));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting Root Url configuration values ", ex);
            }

            return config;
        }

        /// <summary> 
        /// Returns the Web console configuration as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetWebConsoleConfiguration()
        {
            // Same row-to-ProxyConfig copy, fed by the web console configuration call.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                using (var result = Db.GetWebConsoleConfiguration())
                {
                    foreach (PrxConfiguration row in result)
                    {
                        config.Add(new ProxyConfig(row.ConfigKey, row.ConfigValue));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting Hod configuration values ", ex);
            }

            return config;
        }
        /// <summary> 
        /// Returns the entire component as a List of ConfigEntity.
        /// </summary>
        /// <returns> 
        /// Configuration Entity List <see cref=" ProxyConfigCollection"/>
        /// </returns> 
        public ProxyConfigCollection GetAllComponent()
        {
            // Reuses ProxyConfigCollection for component rows, so the key/value pair here means
            // component type and API key rather than a configuration setting.
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                using (var result = Db.GetComponent())
                {
                    foreach (PrxComponent row in result)
                    {
                        // The key is the numeric ComponentType written as a decimal string; for
                        // example, a type of 3 is stored under the key "3". The value is the row's
                        // PIMAPIKey.
                        config.Add(new ProxyConfig(row.ComponentType.ToString(), row.PIMAPIKey));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting all component values ", ex);
            }

            return (config);
        }

        public string GetPIMVersion()
        {
            // Defaults to "", which is returned both when no PIM component row exists and when the
            // read fails.
            string version = string.Empty;
            try
            {
                using (var result = Db.GetComponent())
                {
                    // Filters the component rows in memory against the integer value of
                    // ComponentType.PIM; FirstOrDefault gives null rather than throwing when there
                    // is no match.
                    var pimRow = result.Where(c => c.ComponentType == (int)ComponentType.PIM).FirstOrDefault();

                    if (pimRow != null)
                    {
                        version = pimRow.ComponentVersion;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // This method alone does not rethrow; it logs a warning and the exception, then
                // falls through to return the empty version, so callers cannot tell a failure from
                // a missing row.
                Log.LogManager.SymeVio.WriteWarning("Error getting all component values ");
                Log.LogManager.SymeVio.WriteException(ex);
            }

            return version;
        }

        public string GetConfiguration(string key)
        {
            try
            {
                // First throws when no row matches the key; that exception is caught below and
                // wrapped, so a missing key surfaces as a ProxyDataException naming the key.
                PrxConfiguration configuration = Db.GetConfiguration(key).First();
                return configuration.ConfigValue;
            }
            catch (Exception ex)
            {
                // The key is appended to the message; a null key gives a message that ends right
                // after "key ".
                throw new ProxyDataException("Error reading configuration value for key " + key, ex);
            }

        }

        public bool IsHodEnabled()
        {
            try
            {
                // Takes the first value of the result as an int; only exactly 1 yields true, so 0,
                // 2 or any other value means not licensed. An empty result makes First throw,
                // which is wrapped below.
                int hodLicense = Db.IsHodLicensed().Cast<int>().First();
                return hodLicense == 1;
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading IsHodEnabled value", ex);
            }
        }

        public bool IsModEnabled()
        {
            try
            {
                // Same rule as IsHodEnabled applied to the MOD licence result: true only when the
                // first value is 1.
                int hodLicense = Db.IsModLicensed().Cast<int>().First();
                return hodLicense == 1;
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading IsHodEnabled value", ex);
            }
        }

        public string GetOperationMode()
        {
            try
            {
                // Returns the first operating mode string unchanged; an empty result throws from
                // First and is wrapped below.
                string operatingMode = Db.GetOperatingMode().First();
                return operatingMode;
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading operation mode value", ex);
            }
        }

        /// <summary>
        /// updates configuration
        /// </summary>
        public void UpdateConfiguration(string key, string value)
        {
            try
            {
                // Writes the value for the key in one call; nothing here checks whether the key
                // already exists.
                Db.UpdateConfig(key, value);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error updating configuration", ex);
            }
        }

        /// <summary>
        /// The gateway id is nullable and both arguments are passed straight to the Db call; only
        /// the first returned row is used.
        /// </summary>
        public string GetGatewaySettingValue(Guid? gatewayId, string settingName)
        {
            try
            {
                using (var result = Db.GetGatewaySetting(gatewayId, settingName))
                {
                    // First throws when the result is empty, so that case reaches the catch below
                    // and is reported as the general read error with the empty-sequence exception
                    // inside it.
                    GatewaySettingResult row = result.First();
                    if (row != null)
                    {
                        return row.SettingValue;
                    }
                    else
                    {
                        // This not-found exception is thrown inside the try, so the catch below
                        // catches it and wraps it again; callers see "Error reading Gateway
                        // setting" with this message as the inner exception.
                        throw new ProxyDataException(string.Format("Gateway setting with name {0} for Gateway id {1} is not found.", settingName, gatewayId));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading Gateway setting", ex);
            }
        }

        public string GetPIMSettingValue(string settingName)
        {
            try
            {
                // Same lookup rule as GetGatewaySettingValue: only the first row is used, and an
                // empty result throws from First and is wrapped.
                using (var result = Db.GetPIMSetting(settingName))
                {
                    PIMSettingResult row = result.First();
                    if (row != null)
                    {
                        return row.SettingValue;
                    }
                    else
                    {
                        // Like the gateway case, this is caught by the enclosing catch and becomes
                        // the inner exception of the general PIM read error.
                        throw new ProxyDataException(string.Format("PIM setting with name {0} not found.", settingName));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading PIM setting", ex);
            }
        }
        /// <summary>
        /// Gets all PIM setting
        /// </summary>
        /// <returns><see cref="ProxyConfigCollection"/></returns>
        public ProxyConfigCollection GetAllPIMSetting()
        {
            ProxyConfigCollection config = new ProxyConfigCollection();

            try
            {
                // The same PIM setting call as GetPIMSettingValue, but with null instead of a
                // name; every returned row is copied as a SettingName/SettingValue pair.
                using (var result = Db.GetPIMSetting(null))
                {
                    foreach (PIMSettingResult row in result)
                    {
                        config.Add(new ProxyConfig(row.SettingName, row.SettingValue));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading PIM setting", ex);
            }
            return (config);
        }


        /// <summary>
        /// Gets the hosted subscription
        /// </summary>
        /// <returns><see cref="HostedSubscriptionCollection"/></returns>
        public HostedSubscriptionCollection GetHostedSubscription( int pageNumber, int pageSize, string sortExpression, string subscriptionName, out int totalCount)
        {
            // Paging, sorting and the name filter are all passed through to the Db call; this
            // method only copies the page it gets back.
            HostedSubscriptionCollection subscriptionCollection = new HostedSubscriptionCollection();
            try
            {
                // Set inside the try before the call, so an empty page leaves the count at 0.
                totalCount = 0;
                using (var result = Db.GetHostedSubscription(pageNumber, pageSize, sortExpression, subscriptionName))
                {
                    foreach (HostedSubscriptionView row in result)
                    {
                        // The count is taken from the first row whose TotalCount is non-zero; for
                        // a page of 10 rows each carrying TotalCount 57, totalCount becomes 57
                        // after the first row and is not read again.
                        if(totalCount ==0)
                        {
                            totalCount = row.TotalCount;
                        }
                        subscriptionCollection.Add(
                            new HostedSubscription(){
                                SubscriptionName = row.SubscriptionName,
                                ConcurrentUserLimit = row.ConcurrentUserLimit,
                                ManagedHostLimit = row.ManagedHostLimit,
                                LogoUploaded = row.LogoUploaded,
                                DataState = Common.Enums.DataState.Unchanged
                             }
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting hosted subscription data", ex);
            }           
            return (subscriptionCollection);
        }

            /// <summary>
        /// Gets the hosted subscription logo
        /// </summary>
        /// <returns><see cref="HostedSubscriptionLogo"/></returns>
        public HostedSubscriptionLogo GetHostedSubscriptionLogo(string subscriptionName)
        {
            try
            {
                using (var result = Db.GetHostedSubscriptionLogo(subscriptionName))
                {
                    // FirstOrDefault gives null for an unknown name, which is turned into an
                    // explicit exception below instead of a null return.
                    HostedSubscriptionLogoView row = result.FirstOrDefault();
                    if (row != null)
                    {
                        return new HostedSubscriptionLogo()
                                   {
                                        SubscriptionName = row.SubscriptionName,
                                        Logo = row.Logo,
                                   };
                    }
                    else
                    {
                        // Thrown inside the try, so it is caught below and becomes the inner
                        // exception of "Error getting hosted subscription logo".
                        throw new ProxyDataException("No subscription found for the subscription name provided.");
                    }
                    
                }
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error getting hosted subscription logo", ex);
            }
        }
        
        /// <summary>
        /// Sets the hosted subscription settings such as user count and host count
        /// </summary>
        public void SetHostedSubscription(string subscriptionName, int concurrentUserLimit, int managedHostLimit)
        {
            try
            {
                // All three values go to the Db call as given; the limits are not range checked
                // here.
                Db.SetHostedSubscription(subscriptionName, concurrentUserLimit, managedHostLimit);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error setting hosted subscription data", ex);
            }
        }
        
        /// <summary>
        /// Sets the hosted subscription logo
        /// </summary>
        public void SetHostedSubscriptionLogo(string subscriptionName, byte[] hostedSubscriptionLogo)
        {
            try
            {
                // The logo bytes are passed unchanged, with no size or format check in this
                // method.
                Db.SetHostedSubscriptionLogo(subscriptionName, hostedSubscriptionLogo);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error setting hosted subscription logo", ex);
            }
        }

        /// <summary>
        /// Deletes the hosted subscription
        /// </summary>
        public void DeleteHostedSubscription(string subscriptionName)
        {
            try
            {
                // Removes the subscription by name in one call; any Db error is wrapped below.
                Db.DeleteHostedSubscription(subscriptionName);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error deleting hosted subscription", ex);
            }
        }
        
        /// <summary>
        /// Gets the trigger rule
        /// </summary>
        /// <returns><see cref="TriggerRuleCollection"/></returns>
        public TriggerRuleCollection GetTriggerRules(int pageNumber, int rowsPerPage, string sortExpression, 
            Guid? ruleId, bool? isEnabled, int? gatewayCollection, int? eventFlags, string actionName, out int totalCount)
        {
            // Assigned before the query so the out parameter is set even when no rows come back.
            totalCount = 0;
            TriggerRuleCollection config = new TriggerRuleCollection();

            // No try/catch here, so any exception from the query or the enumeration reaches the
            // caller unwrapped, unlike the configuration readers.
            using (var result = Db.GetTriggerRule(pageNumber, rowsPerPage, sortExpression, ruleId, isEnabled, gatewayCollection, eventFlags, actionName))
            {
                TriggerRule triggerRule = null;

                foreach (PrxTriggerRuleView row in result)
                {
                    if (totalCount == 0)
                    {
                        // As in GetHostedSubscription, the first non-zero TotalCount is kept as
                        // the count of all matching rules, not just this page.
                        totalCount = row.TotalCount;
                    }

                    triggerRule = new TriggerRule()
                    {
                        IsEnabled = row.IsEnabled,
                        RuleType = row.GatewayCollection,
                        EventFlags = row.EventFlags,
                        ActionName = row.ActionName,
                        RuleId = row.RuleId
                    };
                    config.Add(triggerRule);
                }
            }
            return (config);
        }

        /// <summary>
        /// Gets the trigger rules by id
        /// </summary>
        /// <returns><see cref="TriggerRule"/></returns>
        public TriggerRule GetTriggerRuleById(Guid ruleId)
        {
            TriggerRule triggerRule = null;

            // Returns null rather than throwing when no rule has this id; exceptions from the
            // query pass through unwrapped.
            using (var result = Db.GetTriggerRuleById(ruleId))
            {
                PrxTriggerRule row = result.FirstOrDefault();
                if (row != null)
                {
                    triggerRule = new TriggerRule()
                    {
                        IsEnabled = row.IsEnabled,
                        RuleType = row.GatewayCollection,
                        EventFlags = row.EventFlags,
                        ActionName = row.ActionName,
                        RuleId = row.RuleId
                    };
                }
            }
            
            return triggerRule;
        }

        /// <summary>
        /// Gets the trigger rule params
        /// </summary>
        /// <returns><see cref="TriggerParamCollection"/></returns>
        public TriggerParamCollection GetTriggerParams(Guid ruleId)
        {
            TriggerParamCollection config = new TriggerParamCollection();

            using (var result = Db.GetTriggerParam(ruleId))
            {
                foreach (PrxTriggerParam row in result)
                {
                    // Rows from this call are all tagged Condition; the two methods below use the
                    // same shape and differ only in the Db call and the ParamType they set.
                    config.Add(new TriggerParam()
                    {
                        RuleId = row.RuleId,
                        ParamName = row.ParamName,
                        ParamType = Common.Enums.TriggerParamType.Condition,
                        ParamValue = row.ParamValue,
                        DataState = Common.Enums.DataState.Unchanged
                    });
                }
            }
            return (config);
        }

        /// <summary>
        /// Gets Trigger rule extra params
        /// </summary>
        /// <returns><see cref="TriggerParamCollection"/></returns>
        public TriggerParamCollection GetTriggerExtraParams(Guid ruleId)
        {
            TriggerParamCollection config = new TriggerParamCollection();

            using (var result = Db.GetTriggerParamEx(ruleId))
            {
                foreach (PrxTriggerParam row in result)
                {
                    config.Add(new TriggerParam()
                    {
                        RuleId = row.RuleId,
                        ParamName = row.ParamName,
                        ParamType = Common.Enums.TriggerParamType.ExtraCondition,
                        ParamValue = row.ParamValue,
                        DataState = Common.Enums.DataState.Unchanged
                    });
                }
            }

            return (config);
        }

        /// <summary>
        /// Gets the trigger rule action
        /// </summary>
        /// <returns><see cref="TriggerParamCollection"/></returns>
        public TriggerParamCollection GetTriggerActionParams(Guid ruleId)
        {
            TriggerParamCollection config = new TriggerParamCollection();
            
            using (var result = Db.GetTriggerAction(ruleId))
            {
                foreach (PrxTriggerParam row in result)
                {
                    config.Add(new TriggerParam()
                    {
                        RuleId = row.RuleId,
                        ParamName = row.ParamName,
                        ParamType = Common.Enums.TriggerParamType.Action,
                        ParamValue = row.ParamValue,
                        DataState = Common.Enums.DataState.Unchanged
                    });
                }
            }

            return (config);
        }

        /// <summary>
        /// Inserts a trigger rule
        /// </summary>
        public void InsertTriggerRule(Guid ruleId, int ruleType, bool isEnabled, int eventFlags, string actionName)
        {
            try
            {
                // The Db call takes isEnabled before ruleType, the reverse of this method's own
                // parameter order, so the arguments are deliberately reordered here.
                Db.InsertTriggerRule(ruleId, isEnabled, ruleType, eventFlags, actionName);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error inserting trigger rule", ex);
            }
        }

        /// <summary>
        /// Updates a trigger rule 
        /// </summary>
        public void UpdateTriggerRule(Guid ruleId, int ruleType, bool isEnabled, int eventFlags, string actionName)
        {
            try
            {
                // Same reordering as InsertTriggerRule: isEnabled goes before ruleType.
                Db.UpdateTriggerRule (ruleId, isEnabled, ruleType, eventFlags, actionName);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error updating trigger rule", ex);
            }
        }

        /// <summary>
        /// Deletes a trigger rule and the associated params
        /// </summary>
        public void DeleteTriggerRule(Guid ruleId)
        {
            try
            {
                // A single call; any removal of the rule's params happens inside the Db call, not
                // in this method.
                Db.DeleteTriggerRule(ruleId);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error deleting trigger rule", ex);
            }
        }

        /// <summary>
        /// Inserts a trigger parameter
        /// </summary>
        public void InsertTriggerParam(Guid ruleId, string paramType, string paramName, string paramValue)
        {
            try
            {
                // paramType is passed as a string here, while the read methods set a
                // TriggerParamType enum; the conversion between the two is up to callers.
                Db.InsertTriggerParam(ruleId, paramType, paramName, paramValue);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error inserting trigger param", ex);
            }
        }

        /// <summary>
        /// Updates a trigger parameter
        /// </summary>
        public void UpdateTriggerParam(Guid ruleId, string paramType, string paramName, string paramValue)
        {
            try
            {
                Db.UpdateTriggerParam(ruleId, paramType, paramName, paramValue);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error updating trigger param", ex);
            }
        }

        /// <summary>
        /// Deletes a trigger parameter
        /// </summary>
        public void DeleteTriggerParam(Guid ruleId, string paramType, string paramName)
        {
            try
            {
                // A param is identified by rule id, type and name together.
                Db.DeleteTriggerParam(ruleId, paramType, paramName);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error deleting trigger param", ex);
            }
        }

        public void UpdateRuleConfigHash()
        {
            try
            {
                // Stores the current UTC time as a Windows file time, the count of 100-nanosecond
                // intervals since 1601, in decimal form, under the RuleConfigHash gateway setting
                // with a null gateway id. Calls made at least one tick apart store different
                // values.
                Db.SetGatewaySetting(null, "RuleConfigHash", DateTime.UtcNow.ToFileTimeUtc().ToString());
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error setting  RuleConfigHash", ex);
            }
        }
    }
}
