/*
 * Settable holder for one gateway's identity, connection, status and display-format values; every
 * member is an auto-property, so nothing here validates, derives or keeps values consistent.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class GatewayConfig
    {
        public string GatewayKey { get; set; }

        public string GatewayDisplayName { get; set; }

        public string GatewayStationSpecifier { get; set; }

        public string GatewayNetworkAddress { get; set; }

        public string GatewayProtocol { get; set; }

        public ProxySDKv10.GatewayConfigControlMode GatewayControlMode { get; set; }

        public string GatewayGUID { get; set; }

        public string GatewayAuthenticatedIdentity { get; set; }

        public string GatewaySharedSecret { get; set; }

        /// <summary>
        /// An unset DateTime here reads as DateTime.MinValue, the default of the type.
        /// </summary>
        public DateTime GatewayLastUpdate { get; set; }

        public DateTime GatewayLastConnect { get; set; }

        /// <summary>
        /// The numeric status and GatewayLastStatusStr are set separately, and nothing here keeps
        /// the two in step.
        /// </summary>
        public int GatewayLastStatus { get; set; }

        public string GatewayLastStatusStr { get; set; }

        public ProxySDKv10.GatewayConfigSecurityModel GatewaySecurityModel { get; set; }

        /// <summary>
        /// This flag and the two below are ints, not bools, so readers must compare them
        /// numerically.
        /// </summary>
        public int GatewayIsConnectionActive { get; set; }

        public int GatewayIsDuplicate { get; set; }

        public int GatewayIsControlConnection { get; set; }

        public int GatewayOrdinal { get; set; }

        public ProxyCertError ProxyCertError { get; set; }

        public bool GatewayConfigsEditable { get; set; }

        public bool SupportNoUDP { get; set; }

        public bool IsTSTemplateMode { get; set; }

        public string DateTimeFormat { get; set; }

        public string TimeFormat { get; set; }

        public DataState DataState { get; set; }
    }
}
