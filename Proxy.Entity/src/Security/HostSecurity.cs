using System;

namespace Proxy.Entity.Security
{
    /// <summary>
    /// A host's access list; a host with no entries inherits its groups'.
    /// </summary>
    public class HostSecurity
    {
        public HostSecurity(Guid hostId)
        {
            HostId = hostId;
            InheritPermissions = true;
        }

        public Guid HostId { get; set; }

        public bool InheritPermissions { get; set; }

        public WksHostRightsCollection HostRights { get; set; }

        public WksSessionRightsCollection SessionRights { get; set; }
    }
}
