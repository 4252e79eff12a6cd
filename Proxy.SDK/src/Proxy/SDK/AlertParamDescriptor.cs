/*
 * Describes one alert parameter (its name, data type, owning gateway collection, optional value
 * bounds, change flag and render switch) and produces its localized display name. The shorter
 * constructors fill in defaults: the three-argument one passes null bounds on, and the
 * five-argument one sets PropChangedFlag to 0 and CanRender to true.
 */
using Proxy.Common;
using Proxy.Common.Enums;

namespace Proxy.SDK
{
    public class AlertParamDescriptor
    {
        public string ParamName;
        /// <summary>
        /// No constructor here assigns ParamKeyword, so it stays null until set from outside.
        /// </summary>
        public string ParamKeyword;
        public AlertParamDataType ParamDataType;
        public ProxySDKv10.GatewayCollection ParamCollection;
        public object MinValue;
        public object MaxValue;
        public uint PropChangedFlag;
        public bool CanRender;

        /// <summary>
        /// A parameter without value limits (MinValue and MaxValue null).
        /// </summary>
        public AlertParamDescriptor(ProxySDKv10.GatewayCollection collect, string paramName, AlertParamDataType dataType)
            : this(collect, paramName, dataType, null, null)
        {
        }

        public AlertParamDescriptor(ProxySDKv10.GatewayCollection collect, string paramName, AlertParamDataType dataType, object minValue, object maxValue)
        {
            ParamCollection = collect;
            ParamName = paramName;
            ParamDataType = dataType;
            MinValue = minValue;
            MaxValue = maxValue;
            PropChangedFlag = 0;
            CanRender = true;
        }

        /// <summary>
        /// Same as the five-argument constructor, but the caller supplies the change flag.
        /// </summary>
        public AlertParamDescriptor(ProxySDKv10.GatewayCollection collect, string paramName, AlertParamDataType dataType, object minValue, object maxValue, uint propChangedFlag)
        {
            ParamCollection = collect;
            ParamName = paramName;
            ParamDataType = dataType;
            MinValue = minValue;
            MaxValue = maxValue;
            PropChangedFlag = propChangedFlag;
            CanRender = true;
        }
        /// <summary>
        /// Sets every field except ParamKeyword from its arguments.
        /// </summary>
        public AlertParamDescriptor(ProxySDKv10.GatewayCollection collect, string paramName, AlertParamDataType dataType, object minValue, object maxValue, uint propChangedFlag, bool canRender)
        {
            ParamCollection = collect;
            ParamName = paramName;
            ParamDataType = dataType;
            MinValue = minValue;
            MaxValue = maxValue;
            PropChangedFlag = propChangedFlag;
            CanRender = canRender;
        }

        /// <summary>
        /// Builds a resource key from the collection and parameter name, then asks the localization
        /// manager for that key in the given locale.
        /// </summary>
        public string ParamDisplayName(string browserLocale)
        {
            string alertParamKeyword;
            // The collection's enum value indexes AlertHelper.CollectionEnumNameArray, so it must
            // lie within that array. For example, name "X" with array entry "Y" gives key "Y_X".
            if (ParamCollection != ProxySDKv10.GatewayCollection.collectNothing)
            {
                alertParamKeyword = AlertHelper.CollectionEnumNameArray[(int)ParamCollection] + "_" + ParamName;
            }
            else
            {
                // Parameters with no collection use their bare name as the key.
                alertParamKeyword = ParamName;
            }
            return Resources.LocalizeManager.Localize.LocalizeString(alertParamKeyword, browserLocale);
        }
    }
}
