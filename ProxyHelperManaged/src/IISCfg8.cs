/*
 * Describes an IIS 8 setup on top of IISCfg7, adding IIS 8 component identifiers and overriding
 * VerifyRequiredComponents so that one combined list of inherited and new identifiers is handed to
 * CheckComponents.
 */
using System.Collections.Generic;

namespace ProxyHelperManaged
{
    public class IISCfg8 : IISCfg7
    {
        /// <summary>
        /// These identifiers are only used in the list that VerifyRequiredComponents checks.
        /// </summary>
        public const string COMPONENT_ASPNET45 = "ASPNET45";
        public const string COMPONENT_WEBSOCKETS = "WebSockets";
        public const string COMPONENT_STATIC_COMPRESSION = "HttpCompressionStatic";
        public const string COMPONENT_DYNAMIC_COMPRESSION = "HttpCompressionDynamic";
        public const string COMPONENT_APPLICATION_INIT = "AppWarmUp";
        public const string COMPONANT_HTTPTRACING = "HttpTracing";

        /// <summary>
        /// The base constructor runs first, before the log call uses the inherited msi member.
        /// </summary>
        public IISCfg8(IMsi MsiObj)
            : base(MsiObj)
        {
            msi.Log("Created IIS 8 configuration object");
        }

        /// <summary>
        /// Both the return value and MissingComponents come straight from CheckComponents.
        /// </summary>
        public override bool VerifyRequiredComponents(out List<string> MissingComponents)
        {
            return (CheckComponents(new string[] { 
                COMPONENT_ASPNET45,
                COMPONENT_MANAGEMENTCONSOLE,
                COMPONENT_STATICCONTENT,
                COMPONENT_HTTPREDIRECTION,
                COMPONENT_WEBSOCKETS,
                COMPONENT_STATIC_COMPRESSION,
                COMPONENT_DYNAMIC_COMPRESSION,
                COMPONENT_APPLICATION_INIT,
                COMPONANT_HTTPTRACING
            }, out MissingComponents));
        }
    }
}
