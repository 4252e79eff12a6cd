/*
 * Manages local Windows accounts and a local group named "Proxy Service" through
 * System.DirectoryServices.AccountManagement, mapping accounts to ServiceUser objects. Listing and
 * SID lookup first call CheckProxyGroup, which creates the group if it is absent.
 * CreateServiceUser creates a local account or reuses an existing one, then adds it to the proxy
 * group and to the "Users" group. Group creation runs under a static lock shared by every
 * instance. GetLoginUserSid resolves the account in either the local machine store or a domain,
 * depending on the domain part of the name.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using Proxy.Common.Utils;
using Proxy.Entity.Web;
using Proxy.Log;

namespace Proxy.Security
{
    public class ServiceUserManager
    {
        /// <summary>
        /// Name of the local group that CreateProxyGroup creates and that holds the service
        /// accounts.
        /// </summary>
        private const String PROXYGROUPNAME = "Proxy Service";
        /// <summary>
        /// Looked up by name only; nothing in this class creates it.
        /// </summary>
        private const String USERSGROUPNAME = "Users";

        public ServiceUserManager()
        {
        }
        public ServiceUserCollection GetProxyServiceUsers()
        {
            // Makes sure the group exists, so the FindByIdentity lookup below finds it even on a
            // machine where it was never created.
            CheckProxyGroup();

            ServiceUserCollection serviceUserList = new ServiceUserCollection();

            using (PrincipalContext contxt = new PrincipalContext(ContextType.Machine))
            {
                using (GroupPrincipal proxyGroup = GroupPrincipal.FindByIdentity(contxt, IdentityType.Name, PROXYGROUPNAME))
                {
                    foreach (UserPrincipal user in proxyGroup.Members)
                    {
                        // Each member becomes a ServiceUser; the SID is stored in its string form,
                        // which is what GetProxyServiceUserBySID and ResetServiceUserPassword take
                        // back.
                        serviceUserList.Add(new ServiceUser() { ServiceUserDisplayName = user.DisplayName, ServiceUserDescription = user.Description, ServiceUserSID = user.Sid.Value, ServiceUserSAMName = user.SamAccountName, ServiceUserAccountEnabled = user.Enabled.Value });
                    }
                }
            }
            return serviceUserList;
        }
        /// <summary>
        /// Returns null when no local account has that SID; the lookup is not limited to members of
        /// the proxy group.
        /// </summary>
        public ServiceUser GetProxyServiceUserBySID(String userSID)
        {
            CheckProxyGroup();
            
            ServiceUser serviceUser = null;

            using (PrincipalContext contxt = new PrincipalContext(ContextType.Machine))
            {
                UserPrincipal uPrincipal = UserPrincipal.FindByIdentity(contxt, IdentityType.Sid, userSID);
                if (uPrincipal != null)
                {
                    serviceUser = new ServiceUser() { ServiceUserDisplayName = uPrincipal.DisplayName, ServiceUserDescription = uPrincipal.Description, ServiceUserSID = uPrincipal.Sid.Value, ServiceUserSAMName = uPrincipal.SamAccountName, ServiceUserAccountEnabled = uPrincipal.Enabled.Value };
                }
            }
            return serviceUser;
        }

        public String GetLoginUserSid(String accountName)
        {
            // Filled by ParseUserName into the account name and its domain part.
            String acctName = String.Empty;
            String acctDomain = String.Empty;

            ProxyUtils.ParseUserName(accountName, out acctName, out acctDomain);

            // A domain part equal to this computer's name (case-insensitive) means a local
            // account, so the machine store is searched; any other value is used as the name of a
            // domain to connect to.
            if (acctDomain.Equals(Environment.MachineName, StringComparison.CurrentCultureIgnoreCase))
            {
                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Machine))
                {
                    var uPrincipal = UserPrincipal.FindByIdentity(principalContext, IdentityType.SamAccountName, acctName);
                    if (uPrincipal != null)
                    {
                        return uPrincipal.Sid.Value;
                    }
                }
            }
            else
            {
                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Domain, acctDomain))
                {
                    UserPrincipal uPrincipal = UserPrincipal.FindByIdentity(principalContext, IdentityType.SamAccountName, acctName);
                    if (uPrincipal != null)
                    {
                        return uPrincipal.Sid.Value;
                    }
                }
            }
            // Reached when no account with that name exists in the chosen store.
            return null;
        }

        /// <summary>
        /// Returns true when the group already existed or was just created.
        /// </summary>
        public Boolean CheckProxyGroup()
        {
            Boolean success = false;

            using (PrincipalContext contxt = new PrincipalContext(ContextType.Machine))
            {
                success = ProxyGroupExists(contxt);
                if (!success)
                {
                    success = CreateProxyGroup(contxt);
                }
            }
            return success;
        }

        /// <summary>
        /// Reports failure as the exception's message and success as an empty string, instead of
        /// throwing.
        /// </summary>
        public String CreateServiceUser(String displayName, String SAMName, String password, string userEmail, string phoneNumber, Boolean enabled)
        {
            try
            {
                using (PrincipalContext contxt = new PrincipalContext(ContextType.Machine))
                {
                    // For an existing account the password, display name, contact details and
                    // enabled flag are not applied; only the two group memberships are ensured.
                    if (!ServiceUserExists(contxt, SAMName))
                    {
                        using (UserPrincipal uPrincipal = new UserPrincipal(contxt, SAMName, password, enabled))
                        {
                            uPrincipal.DisplayName = displayName;
                            uPrincipal.Description = userEmail + "|" + phoneNumber;
                            uPrincipal.Name = SAMName;
                            // The account is saved first so it exists in the store before it is
                            // added to groups.
                            uPrincipal.Save();

                            AddUserToProxyGroup(contxt, uPrincipal);
                            AddUserToUsersGroup(contxt, uPrincipal);
                        }
                    }
                    else
                    {
                        // FindByIdentity without an IdentityType matches the value against any
                        // identity type, not only the SAM name.
                        using (UserPrincipal uPrincipal = UserPrincipal.FindByIdentity(contxt, SAMName))
                        {
                           AddUserToProxyGroup(contxt, uPrincipal);
                           AddUserToUsersGroup(contxt, uPrincipal);
                        }
                    }
                }
                return String.Empty;
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Does nothing when no local account has the given SID.
        /// </summary>
        public void ResetServiceUserPassword(String serviceUserSid, String password)
        {
            using (PrincipalContext contxt = new PrincipalContext(ContextType.Machine))
            {
                UserPrincipal uPrincipal = UserPrincipal.FindByIdentity(contxt, IdentityType.Sid, serviceUserSid);
                if (uPrincipal != null)
                {
                    // Sets the password directly, without needing the old one.
                    uPrincipal.SetPassword(password);
                }
            }
        }
        private Boolean ServiceUserExists(PrincipalContext pContext, String userName)
        {
            if (UserPrincipal.FindByIdentity(pContext, userName) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private Boolean ProxyGroupExists(PrincipalContext pContext)
        {
            if (GroupPrincipal.FindByIdentity(pContext, IdentityType.Name, PROXYGROUPNAME) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the group if needed, so adding works even when CheckProxyGroup was not called
        /// first.
        /// </summary>
        private void AddUserToProxyGroup(PrincipalContext pContext, UserPrincipal uPrincipal)
        {
            CreateProxyGroup(pContext);
            var group =  GroupPrincipal.FindByIdentity(pContext, IdentityType.Name, PROXYGROUPNAME);
            // Adds and saves only when the user is not yet a member, so repeated calls leave the
            // group unchanged.
            if (!group.Members.Contains(uPrincipal))
            {
                group.Members.Add(uPrincipal);
                group.Save();
            }
        }
        private void AddUserToUsersGroup(PrincipalContext pContext, UserPrincipal uPrincipal)
        {
            var group = GroupPrincipal.FindByIdentity(pContext, IdentityType.Name, USERSGROUPNAME);
            if (group.Members.Contains(uPrincipal) == false)
            {
                group.Members.Add(uPrincipal);
                group.Save();
            }
        }
        private Boolean CreateProxyGroup(PrincipalContext pContext)
        {
            Boolean success = false;

            // The existence check and the creation run under one lock, so two callers in this
            // process cannot both see the group missing and both create it.
            lock (SyncObject)
            {
                if (!ProxyGroupExists(pContext))
                {
                    using (GroupPrincipal proxyGroup = new GroupPrincipal(pContext))
                    {
                        proxyGroup.Name = PROXYGROUPNAME;
                        proxyGroup.Save();
                        // Returns true in both branches; a failed Save throws instead of returning
                        // false.
                        success = true;
                    }
                }
                else
                {
                    success = true;
                }
            }

            return success;
        }
        /// <summary>
        /// Static, so the lock is shared by every ServiceUserManager instance.
        /// </summary>
        private static Object SyncObject = new Object();
    }

}
