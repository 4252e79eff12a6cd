/*
 * One account's rights on a group. It gathers group, host and session rights objects with their
 * display strings and max-access ints, plus parent, inheritance and propagation details. Every
 * value is set independently, so the display strings and maximums must be kept in step with the
 * rights objects by whoever fills it.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class ProxyGroupSecurity
    {
        public Guid GroupId { get; set; }

        public string GroupName { get; set; }

        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public string AccountAuthority { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public Guid ParentId { get; set; }

        public string ParentName { get; set; }

        public bool IsInherited { get; set; }

        public PropagationType PropagationType { get; set; }

        public GroupRights GroupRights { get; set; }

        public HostRights HostRights { get; set; }

        public SessionRights SessionRights { get; set; }

        public string GroupRightsDisplay { get; set; }

        public string HostRightsDisplay { get; set; }

        public string SessionRightsDisplay { get; set; }

        /// <summary>
        /// The three max-access ints are plain fields and are not derived from the matching rights
        /// objects.
        /// </summary>
        public int GroupMaxAccess { get; set; }

        public int HostMaxAccess { get; set; }

        public int SessionMaxAccess { get; set; }
    }
}
