/*
 * Holds the admin, settings and service rights collections for a remote host. No collection is
 * created by default, so each starts null.
 */
using System;

namespace Proxy.Entity.Security
{
    public class RemoteHostSecurity
    {
        public HostAdminRightsCollection HostAdminRights { get; set; }

        public HostSettingsRightsCollection HostSettingsRights { get; set; }

        public HostServiceRightsCollection HostServiceRights { get; set; }
    }
}
