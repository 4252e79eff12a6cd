/*
 * One user group with its parent, level, access limits, type and host count, all plain settable
 * fields.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class UserGroup
    {
        public string ParentGroupName { get; set; }

        public bool InheritPermissions { get; set; }

        public int Level { get; set; }

        public int SessionMaxAccess { get; set; }

        public GroupType GroupType { get; set; }

        public bool IsGWAAccessAllowed { get; set; }

        public int HostCount { get; set; }

        public bool HasChildren { get; set; }

        public Guid GroupId { get; set; }

        /// <summary>
        /// Null when no parent id is set; ParentGroupName is a separate string and is not kept in
        /// step with it.
        /// </summary>
        public Guid? ParentGroupId { get; set; }

        public string GroupDescription { get; set; }

        public int GroupMaxAccess { get; set; }

        public int HostMaxAccess { get; set; }

        public string GroupName { get; set; }
    }
}
