/*
 * Reads and changes host groups through stored-procedure calls on the inherited Db context. Each
 * read method enumerates an ObjectResult inside a using block and copies every row into a new
 * UserGroup, then most of them clear any ParentGroupId that points outside the returned list, so
 * the flat list can be treated as a forest. The write methods pass their arguments straight to Db
 * and rewrap any failure as ProxyDataException with the original as inner exception. No state is
 * kept between calls beyond what the base class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Objects;

using Proxy.Log;
using Proxy.Common;
using Proxy.Common.Utils;
using Proxy.Common.Enums;
using Proxy.Entity.Web;
using Proxy.PrxException;

namespace Proxy.Data
{
    /// <summary>
    /// Derives from ProxyDataManager, so one instance also offers the gateway, group and host
    /// permission and ACE methods declared there.
    /// </summary>
    public class PrxGroupDataManager : ProxyDataManager
    {
        public PrxGroupDataManager()
            : base()
        {
        }

        public PrxGroupDataManager(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Copies isAdmin onto IsGWAAccessAllowed of every row. When encodeGroupName is true, both
        /// GroupName and ParentGroupName pass through ProxyUtils.EncodeString; all other fields are
        /// copied unchanged, with GroupType cast to the enum.
        /// </summary>
        public UserGroupCollection GetGroupForUser(int tokenId, int userCategory, string sortExpression, string groupName, long? groupType, Guid? groupId, int? maxLevel, bool encodeGroupName, bool isAdmin)
        {
            UserGroupCollection list = new UserGroupCollection();

            // The ObjectResult can be enumerated only once and is disposed at the end of the using
            // block, so all rows are copied into the list inside it.
            using (ObjectResult<PrxGroupForUser> gList = Db.GetGroupForUser(tokenId,
                                                userCategory,
                                                sortExpression,
                                                groupName,
                                                groupType,
                                                groupId,
                                                maxLevel
                                                ))
            {
                foreach (PrxGroupForUser pg in gList)
                {
                    list.Add(new UserGroup()
                    {
                        GroupDescription = pg.GroupDescription,
                        GroupMaxAccess = pg.GroupMaxAccess,
                        HostMaxAccess = pg.HostMaxAccess,                    
                        GroupId = pg.GroupId,
                        ParentGroupId = pg.ParentGroupId,
                        GroupName = encodeGroupName ? ProxyUtils.EncodeString(pg.GroupName) : pg.GroupName,
                        ParentGroupName = encodeGroupName ? ProxyUtils.EncodeString(pg.ParentGroupName) : pg.ParentGroupName,
                        InheritPermissions = pg.InheritPermissions,
                        Level = pg.Level,
                        SessionMaxAccess = pg.SessionMaxAccess,
                        GroupType=(GroupType)pg.GroupType,
                        IsGWAAccessAllowed = isAdmin,
                        HostCount = pg.HostCount,
                        HasChildren=pg.HasChildren
                    });
                }
                
            }

            // Orphan pruning, with the id set built first so lookups are constant time: if the
            // list holds A (no parent) and B whose parent C was not returned, B's ParentGroupId
            // becomes null and B is treated as a root beside A.
            var groupIds = new HashSet<Guid>(list.Select(g => g.GroupId));
            foreach (UserGroup group in list)
            {
                // The null test comes first, so the cast to Guid cannot fail.
                if (group.ParentGroupId != null)
                    if (!groupIds.Contains((Guid)group.ParentGroupId))
                        group.ParentGroupId = null;
            }

            return list;
        }

        /// <summary>
        /// The trailing fixed arguments are passed as literals. Level, HostCount and HasChildren
        /// are set to 0, 0 and false, and ParentGroupName is left empty, because GroupView rows do
        /// not supply them here.
        /// </summary>
        public UserGroupCollection GetGroup(int tokenId, UserCategoryEnum userCategory, Guid? groupId, bool isAdmin, bool encodeGroupName)
        {
            UserGroupCollection list = new UserGroupCollection();

            using (ObjectResult<GroupView> gList = Db.GetGroup(tokenId,
                                                                (int)userCategory,
                                                                groupId, null, default (System.String), default (System.Int64?), 0, -1))
            {
                foreach (GroupView gg in gList)
                {
                    list.Add(new UserGroup()
                    {
                        GroupDescription = gg.GroupDescription,
                        GroupMaxAccess = gg.GroupMaxAccess,
                        HostMaxAccess = gg.HostMaxAccess,                       
                        GroupId = gg.GroupId,
                        ParentGroupId = gg.ParentGroupId,
                        GroupName = encodeGroupName ? ProxyUtils.EncodeString(gg.GroupName) : gg.GroupName,
                        ParentGroupName = String.Empty,
                        InheritPermissions = gg.InheritPermissions,
                        Level = 0,
                        SessionMaxAccess = gg.SessionMaxAccess,
                        GroupType=(GroupType)gg.GroupType,
                        IsGWAAccessAllowed = isAdmin,
                        HostCount = 0,
                        HasChildren=false
                    });
                }
            }


            // Pruning runs only when no groupId is given. If one group is asked for, its
            // ParentGroupId is kept even though the parent is not in the one-item list.
            if (!groupId.HasValue)
            {
                var groupIds = new HashSet<Guid>(list.Select(g => g.GroupId));
                foreach (UserGroup group in list)
                {
                    if (group.ParentGroupId != null)
                        if (!groupIds.Contains((Guid)group.ParentGroupId))
                            group.ParentGroupId = null;
                }
            }

            return list;
        }

        /// <summary>
        /// Group names are copied as is here, without the optional encoding the other readers
        /// offer.
        /// </summary>
        public UserGroupCollection GetUserGroup(int tokenId, bool isAdmin)
        {
            UserGroupCollection list = new UserGroupCollection();

            using (ObjectResult<GroupView> gList = Db.GetUserGroup(tokenId))
            {
                foreach (GroupView gg in gList)
                {
                    // The mask ignores bits 16 to 23 of GroupType and keeps the row only if the
                    // rest is zero or exactly 0x40000001. For example, 0x00120000 gives 0 and
                    // 0x40120001 gives 0x40000001, so both pass, while 0x00000002 gives 2 and is
                    // skipped. Skipped rows also cannot serve as parents in the pruning below.
                    if (((uint)gg.GroupType & 0xFF00FFFF) == 0 || ((uint)gg.GroupType & 0xFF00FFFF) == 0x40000001)
                    {
                        list.Add(new UserGroup()
                        {
                            GroupDescription = gg.GroupDescription,
                            GroupMaxAccess = gg.GroupMaxAccess,
                            HostMaxAccess = gg.HostMaxAccess,                           
                            GroupId = gg.GroupId,
                            ParentGroupId = gg.ParentGroupId,
                            GroupName = gg.GroupName,
                            ParentGroupName = String.Empty,
                            InheritPermissions = gg.InheritPermissions,
                            Level = 0,
                            SessionMaxAccess = gg.SessionMaxAccess,
                            GroupType=(GroupType)gg.GroupType,
                            IsGWAAccessAllowed = isAdmin,
                            HostCount = 0,
                             HasChildren=false
                        });
                    }
                }
            }

            // Runs on the filtered list, so a parent dropped by the type test makes its children
            // roots.
            var groupIds = new HashSet<Guid>(list.Select(g => g.GroupId));
            foreach (UserGroup group in list)
            {
                if (group.ParentGroupId != null)
                    if (!groupIds.Contains((Guid)group.ParentGroupId))
                        group.ParentGroupId = null;
            }

            return list;
        }

        /// <summary>
        /// Only the fields listed are set; HostCount and HasChildren are not assigned here, and
        /// names are never encoded.
        /// </summary>
        public UserGroupCollection GetGroupForHost(int tokenId, Guid hostId, bool isAdmin)
        {
            UserGroupCollection list = new UserGroupCollection();

            using (ObjectResult<PrxGroupForUser> gList = Db.GetGroupForHost(
                                                    tokenId,
                                                    hostId))
            {
                foreach (PrxGroupForUser pg in gList)
                {
                    list.Add(new UserGroup()
                    {
                        GroupDescription = pg.GroupDescription,
                        GroupMaxAccess = pg.GroupMaxAccess,
                        HostMaxAccess = pg.HostMaxAccess,                        
                        GroupId = pg.GroupId,
                        GroupName = pg.GroupName,
                        ParentGroupId = pg.ParentGroupId,
                        ParentGroupName = pg.ParentGroupName,
                        InheritPermissions = pg.InheritPermissions,
                        Level = pg.Level,
                        SessionMaxAccess = pg.SessionMaxAccess,
                        GroupType=(GroupType)pg.GroupType,
                        IsGWAAccessAllowed = isAdmin
                    });
                }
            }


            var groupIds = new HashSet<Guid>(list.Select(g => g.GroupId));
            foreach (UserGroup group in list)
            {
                if (group.ParentGroupId != null)
                    if (!groupIds.Contains((Guid)group.ParentGroupId))
                        group.ParentGroupId = null;
            }

            return list;
        }

        /// <summary>
        /// Returns the first value of the count result; First throws if the procedure returns no
        /// row.
        /// </summary>
        public int GetGroupCountForUser(int tokenId)
        {
            return Db.GetGroupCount(tokenId).Cast<Int32>().First();
        }

        /// <summary>
        /// Makes the same Db.UpdateGroup call as UpdateGroup below; the two methods differ only in
        /// the message of the wrapped exception.
        /// </summary>
        public void InsertGroup(Guid groupId, Guid parentGroupId, String groupName, String groupDescription, int groupType, bool inheritPermissions)
        {
            try
            {
                Db.UpdateGroup(groupId, parentGroupId, groupName, groupDescription, groupType, inheritPermissions);
            }
            catch (Exception ex)
            {
                // Keeping ex as the inner exception preserves the database error for callers that
                // catch ProxyDataException.
                throw new ProxyDataException("Error inserting group", ex);
            }
           

        }

        public void UpdateGroup(Guid groupId, Guid parentGroupId, String groupName, String groupDescription, int groupType, bool inheritPermissions)
        {
            try
            {
                Db.UpdateGroup(groupId, parentGroupId, groupName, groupDescription, groupType, inheritPermissions);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error updating group", ex);
            }
            
        }

        /// <summary>
        /// Method to set the inheritence flag
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="inheritFlag"></param>
        public void SetGroupInheritanceFlag(Guid groupId, bool inheritFlag)
        {
            try
            {
                // Changes only the inheritance flag of the group, leaving its name, parent and
                // type untouched.
                Db.SetGroupInheritanceFlag(groupId, inheritFlag);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error updating group Inheritence Flag", ex);
            }

        }

        /// <summary>
        /// Both ids are nullable and are forwarded unchecked, along with a fixed true as the third
        /// argument.
        /// </summary>
        public void AddGroupMember(Guid? groupId, Guid? hostId)
        {
            try
            {
                Db.AddGroupMember(groupId, hostId, true);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error adding group member", ex);
            }

        }

        public void RemoveGroupMember(Guid? groupId, Guid? hostId)
        {
            try
            {
                // Mirrors AddGroupMember with the same arguments, including the fixed true, so the
                // two stay symmetric.
                Db.RemoveGroupMember(groupId, hostId, true);
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error removing group member", ex);
            }


        }

    }
}
