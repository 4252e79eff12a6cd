/*
 * Holds one live client connection as plain auto-properties with no logic, validation or defaults.
 * Strings therefore start null, Guids start empty and bools start false until a caller assigns
 * them. ActiveClientCollection groups these rows into a list.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Active
{
    public class ActiveClient
    {
        public string ClientKey { get; set; }

        public string TargetKey { get; set; }

        public string AuthenticatedUser { get; set; }

        public int IdentityId { get; set; }

        public string CBImage { get; set; }

        public string CHImage { get; set; }

        public string FTImage { get; set; }

        public string RCImage { get; set; }

        public string RDImage { get; set; }

        public string RPImage { get; set; }

        public string ICImage { get; set; }

        public string ServiceText { get; set; }

        public bool IGS { get; set; }

        public string ClientTarget { get; set; }

        public bool IC { get; set; }

        public string IpAddress { get; set; }

        public Guid ProcessId { get; set; }

        public string ApplicationName { get; set; }

        public string AuthenticationMethod { get; set; }

        public string ClientName { get; set; }

        public string MachineName { get; set; }

        public string ClientUser { get; set; }

        public string Protocol { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        /// <summary>
        /// StartTime is a string here, unlike the DateTime StartTime in several sibling types, so
        /// this class does no parsing or formatting of it.
        /// </summary>
        public string StartTime { get; set; }

        public Guid Id { get; set; }

        public bool IRP { get; set; }

        /// <summary>
        /// GatewayId is nullable, so a client row can exist without a gateway, while Id above is
        /// always a plain Guid.
        /// </summary>
        public Guid? GatewayId { get; set; }
    }
}
