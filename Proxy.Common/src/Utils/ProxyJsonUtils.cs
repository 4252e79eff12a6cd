using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Proxy.Common.Enums;

namespace Proxy.Common.Utils
{
	/// <summary>
	/// ProxyJsonUtils provides static methods for reading/writing JSON objects representing Proxy information
	/// </summary>
    public class ProxyJsonUtils
    {
        const int kMaxAdditionalGateways_ = 8;

        /// <summary>
        /// Create a JSON formatted string. All string parameters
        /// are expected to be JSON compliant. No validation is performed.
        /// </summary>
        public string CreateJsonString(HODFileDeliveryMode mode, string stationName, int connPerm, int connPermTimeout,
                                  int lockWksOnDef, string hodTagName, string hodTagValue,
                                  string gatewaySpecifierInternal, string gatewayprotocolInternal, 
                                  string gatewaySpecifierExternal, string gatewayprotocolExternal,
                                  string additionalGatewayConfigs, int hstSvcsEnabled, string gatewayId, string subscriptionName,
                                  string currentUserModeProfile, string customProfileDef)
        {
            JObject jsonObject = CreateJsonObject(stationName, connPerm, connPermTimeout, lockWksOnDef, hodTagName,
                hodTagValue, gatewaySpecifierInternal, gatewayprotocolInternal, gatewaySpecifierExternal,
                gatewayprotocolExternal, additionalGatewayConfigs, hstSvcsEnabled, gatewayId, subscriptionName,
                currentUserModeProfile, customProfileDef);

            // File delivery gets indented, readable output; every other mode gets compact
            // single-line JSON.
            return jsonObject.ToString( mode == HODFileDeliveryMode.File
                ? Newtonsoft.Json.Formatting.Indented
                : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Parse the additional gateway config list into an existing JArray
        /// </summary>
        public void ParseAdditionalGateways( string additionalGatewayConfigs, ref JArray gateways, ref int ordinal)
        {
            // Additional gateways are passed as an optional parameter formatted as a JSON array as follows:
            //    [ { "protocol" : "AG_aSSL", "stationspecifier" : "gateway.example:443", "GUID" : "{7DAD8125-ECB6-4caf-90EA-7D4C906594B4}" } ]
            // Alternatively, this could be an object wrapping that array of JSON objects (in the case that we wanted to pass
            // additional information such as a preference for which of these gateways to use, etc)
            //    { "gatewayConfigs" : [ { "protocol" : "AG_aSSL", "stationspecifier" : "gateway.example:443", "GUID" : "{7DAD8125-ECB6-4caf-90EA-7D4C906594B4}" } ] }

            try
            {
                // A null or empty input string makes Parse throw, which the JsonException handler
                // below swallows, leaving gateways and ordinal unchanged.
                Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JToken.Parse(additionalGatewayConfigs ?? "");
                if (token != null)
                {
                    Newtonsoft.Json.Linq.JArray obj = null;
                    // Any token that is neither an object with a gatewayConfigs array nor a bare
                    // array is silently ignored.
                    if (token.Type == JTokenType.Object)
                    {
                        Newtonsoft.Json.Linq.JToken objGateways = token["gatewayConfigs"] as Newtonsoft.Json.Linq.JToken;
                        if ( objGateways != null && objGateways.Type == JTokenType.Array)
                        {
                            obj = objGateways as Newtonsoft.Json.Linq.JArray;
                        }
                    }
                    else if( token.Type == JTokenType.Array )
                    {
                        obj = token as Newtonsoft.Json.Linq.JArray;
                    }

                    if (obj != null)
                    {
                        int id = 0;
                        foreach (Newtonsoft.Json.Linq.JToken agToken in obj)
                        {
                            // Deterministically set ordinals
                            agToken["ordinal"] = ordinal++;
                            gateways.Add(agToken);
                            // At most kMaxAdditionalGateways_ entries are taken from the list,
                            // extras are ignored; ordinal still advanced only for the ones added.
                            if (++id == kMaxAdditionalGateways_)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (JsonException)
            {
                // Discard an invalid gateway list
            }
        }

        /// <summary>
        /// Create a JSON object to represent Proxy's settings in JSON format
        /// </summary>
        private JObject CreateJsonObject(string stationName, int connPerm, int connPermTimeout,
                                  int lockWksOnDef, string hodTagName, string hodTagValue,
                                  string gatewaySpecifierInternal, string gatewayprotocolInternal,
                                  string gatewaySpecifierExternal, string gatewayprotocolExternal,
                                  string additionalGatewayConfigs, int hstSvcsEnabled, string gatewayId, string subscriptionName,
                                  string currentUserModeProfile, string customProfileDef)
        {
            JObject jsonObject = new JObject();

            jsonObject["stationName"] = stationName;
            jsonObject["permission"] = connPerm;
            jsonObject["grantTime"] = connPermTimeout;
            // Both grantTime and requestTime take the same timeout value.
            jsonObject["requestTime"] = connPermTimeout;
            jsonObject["lockWorkstationOnDefault"] = lockWksOnDef;
            // Locking the workstation on disconnect is always written as off.
            jsonObject["lockWorkstationOnDisconnect"] = 0;
            jsonObject["hostServicesEnabled"] = hstSvcsEnabled;

            JObject structProp0 = new JObject();

            structProp0["Key"] = hodTagName;
            structProp0["Value"] = hodTagValue;

            // The Hosted tag is added as a second extension tag only when a subscription name is
            // given; otherwise the array holds just the caller's tag.
            if (!string.IsNullOrEmpty(subscriptionName))
            {
                JObject structProp1 = new JObject();
                structProp1["Key"] = "Hosted";
                structProp1["Value"] = subscriptionName;

                JArray jsonHod = new JArray(structProp0, structProp1);
                jsonObject["extensiontags"] = jsonHod;
            }
            else
            {
                JArray jsonHod = new JArray(structProp0);
                jsonObject["extensiontags"] = jsonHod;
            }
            JArray jsonGws = new JArray();
            int ordinal = 0;

            // Internal gateway configuration uses a known GUID
            JObject gw1 = new JObject {
                { "protocol", gatewayprotocolInternal },
                { "stationspecifier", gatewaySpecifierInternal },
                { "GUID",  "w={" + gatewayId.ToUpper() + "}"},
                { "ordinal", ordinal++ }
            };
            jsonGws.Add(gw1);

            // If the Internal and External gateways are different, configure them separately
            // NOTE: each gateway must have a unique GUID, but in this case, each gateway will use the same unique ID
            // since they are mutually exclusive
            if (!gatewayprotocolInternal.Equals(gatewayprotocolExternal, StringComparison.CurrentCultureIgnoreCase) ||
                !gatewaySpecifierInternal.Equals(gatewaySpecifierExternal, StringComparison.CurrentCultureIgnoreCase))
            {
                JObject gw2 = new JObject {
                    { "protocol", gatewayprotocolExternal },
                    { "stationspecifier", gatewaySpecifierExternal },
                    { "GUID",  "w={" + gatewayId.ToUpper() + "}" },
                    { "ordinal", ordinal++ }
                };
                jsonGws.Add(gw2);
            }

            // Runs after the fixed gateways so additional ones get the next ordinals, 1 or 2
            // depending on whether gw2 was added.
            ParseAdditionalGateways(additionalGatewayConfigs, ref jsonGws, ref ordinal);
            jsonObject["gatewayConfigs"] = jsonGws;

            jsonObject["currentUserModeProfile"] = currentUserModeProfile;

            // insert the custom user mode profile definition
            if (currentUserModeProfile.Equals("0"))
            {
                // The specification supports hod files that optionally define an array of non-default user mode profiles.
                JArray jsonModes = new JArray(JObject.Parse(customProfileDef));
                jsonObject["userModeProfiles"] = jsonModes;
            }

            return jsonObject;
        }

    }
}
