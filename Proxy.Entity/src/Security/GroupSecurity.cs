using System;

namespace Proxy.Entity.Security
{
    /// <summary>
    /// A group's access list; a group with no entries inherits its parent's.
    /// </summary>
    public class GroupSecurity
    {
        public GroupSecurity(Guid groupId)
        {
            GroupId = groupId;
            InheritPermissions = true;
        }

        public Guid GroupId { get; set; }

        public bool InheritPermissions { get; set; }

        public GroupRightsCollection GroupRights { get; set; }

        public HostRightsCollection HostRights { get; set; }

        public SessionRightsCollection SessionRights { get; set; }
    }
}
