using System;
using System.Linq;
using Proxy.Entity.Web;
using Proxy.Common.Enums;

namespace Proxy.Data
{
    /// <summary>
    /// Represents a proxy data manager class for Account entity.
    /// </summary>
    public class PrxAccountDataManager : ProxyDataManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrxAccountDataManager"/> class.
        /// </summary>
        public PrxAccountDataManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrxAccountDataManager"/> class.
        /// </summary>
        /// <param name="connectionString">string parameter specified the connection string.</param>
        public PrxAccountDataManager(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Returns the identies from the specified criteria.
        /// </summary>
        /// <param name="identityId">int parameter specified the identity id.</param>
        /// <param name="accountId">string parameter specified the account id.</param>
        /// <param name="accountName">string parameter specified the account name.</param>
        /// <param name="accountType">int? parameter specified the account type.</param>
        /// <returns>ProxyAccountCollection that contains a list of account.</returns>
        public ProxyAccountCollection GetAccount(int? identityId, string accountId, string accountName, int? accountType)
        {
            ProxyAccountCollection identityCollection = new ProxyAccountCollection();

            // The result set is disposed when the block ends, so every row must be copied into the
            // collection inside the loop; nothing read from it is used after disposal.
            using (var accounts = Db.GetIdentity(identityId, accountId, accountName, accountType))
            {
                foreach (PrxAccount account in accounts)
                {
                    #region fields
                    ProxyAccount identity = new ProxyAccount
                    {
                        DisplayName = account.DisplayName,
                        EmailAddress = account.EmailAddress,
                        IdentityId = account.IdentityId,
                        AccountName = account.AccountName,
                        AccountAuthority = account.AccountAuthority,
                        AccountId = account.AccountId,
                        AccountType = (ProxyAccountType)account.AccountType,
                        LastLogin = account.LastLogin,
                        AccountImage = account.AccountType == 0 ? "windows-user" : "windows-group"
                    };

                    #endregion

                    identityCollection.Add(identity);
                }
            }

            return identityCollection;
        }

        /// <summary>
        /// Gets the proxy gateway account entity.
        /// </summary>
        /// <param name="accountName">string specified the account name.</param>
        /// <param name="accountAuthority">string specified the account authority.</param>
        /// <param name="accountType">byte? specified the account type.</param>
        /// <param name="pageNumber">int specified the page number.</param>
        /// <param name="rowsPerPage">int specified the number of rowa.</param>
        /// <param name="sortExpression">string specified the sort expression.</param>
        /// <param name="lastLoginTime">DateTime? specified the last login time.</param>
        /// <param name="identityId">int? specified the identity id.</param>
        /// <param name="totalCount">int out parameter, specified the total count of record from the query.</param>
        /// <param name="localTimeOffset">TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>GatewayAccountCollection that contains list of GatewayAccount objects.</returns>
        public GatewayAccountCollection GetGatewayAccounts(string accountName,
            string accountAuthority,
            byte? accountType,
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            DateTime? lastLoginTime,
            int? identityId,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            GatewayAccountCollection userCollection = new GatewayAccountCollection();
            // Stays 0 when the query returns no rows, so callers see an empty page and a total of
            // 0.
            totalCount = 0;

            using (var users = Db.GetUserAccount(accountName,
            accountAuthority,
            pageNumber,
            rowsPerPage,
            sortExpression,
            accountType,
            lastLoginTime, 
            identityId))
            {
                foreach (UserAccountView user in users)
                {
                    // Every row of a page carries the same overall match count, so it is read once
                    // from the first row. A first row whose count is itself 0 would make the next
                    // row be read too, which gives the same value.
                    if(totalCount == 0)
                        totalCount = user.TotalCount;

                    userCollection.Add(new GatewayAccount()
                    {
                        IdentityId = user.IdentityId,
                        HasSecurity = (user.HasSecurity == 0 ? false:true),
                        AccountName = user.AccountName,
                        AccountId = user.AccountId,
                        AccountType = (ProxyAccountType)user.AccountType,
                        AccountAuthority = user.AccountAuthority,
                        LastLogin = user.LastLogin.HasValue? user.LastLogin.Value.Add(localTimeOffset):user.LastLogin,
                        DisplayName = user.DisplayName,
                        EmailAddress = user.EmailAddress,
                        DateTimeFormat = dateTimeFormat,
                        AccountImage = user.AccountType == 0 ? "windows-user" : "windows-group"
                        
                    });
                }
            }

            return userCollection;
        }

        /// <summary>
        /// Always returns an empty collection; the name argument is not used.
        /// </summary>
        public GatewayAccountCollection GetGatewayAccountByName(string accountName)
        {
            GatewayAccountCollection userCollection = new GatewayAccountCollection();

            return userCollection;
        }

        /// <summary>
        /// Gets the user category data using the specified criteria.
        /// </summary>
        /// <param name="accountName">string specified the account name.</param>
        /// <param name="accountId">string specified the account id.</param>
        /// <param name="securityGroupIdList">string specified the security group id list.</param>
        /// <param name="UserCategory">byte? specified the user category.</param>
        /// <param name="pageNumber">int specified the page number.</param>
        /// <param name="rowsPerPage">int specified the number of rows per page.</param>
        /// <param name="sortExpression">string specified the sort expression.</param>
        /// <param name="identityId">int? specified the identity id.</param>
        /// <param name="totalCount">int out parameter, specified the total count of record from the query.</param>
        /// <param name="localTimeOffset">TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="accountAuthority">string specified the account authority.</param>
        /// <param name="accountType">byte? specified the account type.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>UserCategoryDataCollection that contains list of UserCategoryData objects.</returns>
        public UserCategoryDataCollection GetUserCategoryData(string accountName, 
            string accountId, 
            string securityGroupIdList, 
            byte? UserCategory, 
            int pageNumber, 
            int rowsPerPage, 
            string sortExpression, 
            int? identityId,
            out int totalCount,
            TimeSpan localTimeOffset,
            string accountAuthority,
            byte? accountType,
            string dateTimeFormat)
        {
            UserCategoryDataCollection userCollection = new UserCategoryDataCollection();
            // Stays 0 when no rows match, which is also what an empty page reports.
            totalCount = 0;

            using (var userData = Db.GetUserCategoryData(pageNumber, rowsPerPage, sortExpression,
                accountName,
                accountId,
                securityGroupIdList,
                UserCategory.HasValue ? (int?)UserCategory : null,
                identityId,
                accountAuthority,
                accountType)
                )
            {
                foreach (UserCategoryDataView user in userData)
                {
                    if (totalCount == 0)
                        totalCount = user.TotalCount;

                    userCollection.Add(new UserCategoryData()
                    {
                        IpAddress = user.IPAddress,

                        GroupIds = String.IsNullOrEmpty(user.GroupId) ? null : user.GroupId,
                        SavedGroupIds = String.IsNullOrEmpty(user.GroupId) ? null : user.GroupId.Split(new char[] { ',' }),
                        UserCategory = (UserCategoryEnum)user.Category,
                        StationName = user.StationName,
                        StationNameExp = user.StationName,
                        IdentityId = user.IdentityId,
                        AccountName = user.AccountName,
                        AccountAuthority = user.AccountAuthority,
                        AccountId = user.AccountId,
                        EmailAddress = user.EmailAddress,
                        DisplayName = user.DisplayName,
                        AccountType = (ProxyAccountType)user.AccountType,
                        AccountImage = user.AccountType == 0 ? "windows-user" : "windows-group",
                        WorkstationId = user.WorkstationId,
                        DateTimeFormat = dateTimeFormat
                    });
                }
            }


            return userCollection;
        }

        public ProxyAccountCollection GetAccountByName(string accountName)
        {
            ProxyAccountCollection identityCollection = new ProxyAccountCollection();

            // Any failure in the query or the mapping is swallowed, and the caller gets whatever
            // rows were added before the error, often none. A failure cannot be told apart from
            // "no match".
            try
            {
                // The same stored query serves both lookups: here by name with no id, and in
                // GetAccountById by id with an empty name.
                using (var accounts = Db.GetAccountByName(accountName, null))
                {
                    foreach (PrxAccount identity in accounts)
                    {
                        #region fields
                        ProxyAccount userCategory = new ProxyAccount
                        {
                            DisplayName = identity.DisplayName,
                            EmailAddress = identity.EmailAddress,
                            IdentityId = identity.IdentityId,
                            AccountName = identity.AccountName,
                            AccountAuthority = identity.AccountAuthority,
                            AccountId = identity.AccountId,
                            AccountType = (ProxyAccountType)identity.AccountType,
                            LastLogin = identity.LastLogin,
                            AccountImage = identity.AccountType == 0 ? "windows-user" : "windows-group"
                        };

                        #endregion

                        identityCollection.Add(userCategory);
                    }
                }
            }
            catch (Exception)
            {
            }

            return identityCollection;
        }


        public ProxyAccountCollection GetAccountById(int identityId)
        {
            ProxyAccountCollection identityCollection = new ProxyAccountCollection();

            // Errors are swallowed as in GetAccountByName, so an empty collection can mean either
            // no such id or a failed query.
            try
            {
                using (var accounts = Db.GetAccountByName(string.Empty, identityId))
                {
                    foreach (PrxAccount identity in accounts)
                    {
                        #region fields
                        ProxyAccount userCategory = new ProxyAccount
                        {
                            DisplayName = identity.DisplayName,
                            EmailAddress = identity.EmailAddress,
                            IdentityId = identity.IdentityId,
                            AccountName = identity.AccountName,
                            AccountAuthority = identity.AccountAuthority,
                            AccountId = identity.AccountId,
                            AccountType = (ProxyAccountType)identity.AccountType,
                            LastLogin = identity.LastLogin,
                            AccountImage = identity.AccountType == 0 ? "windows-user" : "windows-group"

                        };

                        #endregion

                        identityCollection.Add(userCategory);
                    }
                }
            }
            catch (Exception)
            {
            }

            return identityCollection;
        }

        /// <summary>
        /// Updates the user category of the specified account.
        /// </summary>
        /// <param name="identityId">int specified the identity id.</param>
        /// <param name="accountId">string specified the account id.</param>
        /// <param name="accountName">string specified the account name.</param>
        /// <param name="accountCategory">UserCategoryEnum specified the account category.</param>
        /// <param name="isEnabled">bool specified whether the account is enabled.</param>
        /// <param name="accountAuthority">string specified the account authority.</param>
        /// <param name="accountType">ProxyAccountType specified the account type.</param>
        /// <param name="groupIdList">string array specified the group ids.</param>
        /// <param name="workstationId">string specified the workstation id.</param>
        /// <param name="lastLogin">DateTime? specified the last login time.</param>
        /// <param name="emailAddress">string specified the email address.</param>
        /// <param name="displayName">string specified the display name.</param>
        /// <param name="gwySecMask">int specified the gateway security mask.</param>
        /// <param name="operSecMask">int specified the operation security mask.</param>
        /// <param name="setSecMask">int specified the setting security mask.</param>
        /// <param name="grpSecMask">int specified the group security mask.</param>
        /// <param name="hstSecMask">int specified the host security mask.</param>
        /// <param name="sesSecMask">int specified the session security mask.</param>
        public void UpdateUserCategory(int identityId,
            string accountId,
            string accountName,
            UserCategoryEnum accountCategory,
            bool isEnabled,
            string accountAuthority,
            ProxyAccountType accountType,
            string[] groupIdList,
            string workstationId,
            DateTime? lastLogin,
            string emailAddress,
            string displayName,
            int gwySecMask,
            int operSecMask,
            int setSecMask,
            int grpSecMask,
            int hstSecMask,
            int sesSecMask


            )
        {
            try
            {
                // A null or empty group array is sent as null, not as an empty string.
                string groupIdString = null;
                if (groupIdList != null && groupIdList.Length > 0)
                {
                    groupIdString = Proxy.Common.Utils.ProxyUtils.ConvertToCommaDelStr(groupIdList);
                }

                // IdentityId is passed as an ObjectParameter, so the stored procedure can write a
                // value back into it. The call does not read that value afterwards.
                Db.UpdateUserCategory(new System.Data.Objects.ObjectParameter("IdentityId", identityId),
                    accountName,
                    accountId,
                    (byte)accountCategory,
                    accountAuthority,
                    (byte)accountType,
                    isEnabled,
                    lastLogin,
                    groupIdString,
                    String.IsNullOrEmpty(workstationId) ? (Guid?)null : Guid.Parse(workstationId),
                    emailAddress,
                    displayName,
                    gwySecMask,
                    operSecMask,
                    setSecMask,
                    grpSecMask,
                    hstSecMask,
                    sesSecMask
                    );
            }
            catch (Exception ex)
            {
                Proxy.Log.LogManager.SymeVio.WriteWarning("PrxAccountDataManager::UpdateUserCategory");
                Proxy.Log.LogManager.SymeVio.WriteException(ex);
                // The exception is logged, then rethrown with "throw ex", which resets the stack
                // trace to this method.
                throw ex;
            }
        }

        public void RemoveUserCategory(int identityId)
        {
            try
            {
                // Unlike UpdateUserCategory, a failure here is logged and swallowed, so callers
                // get no sign that the delete did not happen.
                Db.DeleteUserCategory(identityId);
            }
            catch (Exception ex)
            {
                Proxy.Log.LogManager.SymeVio.WriteWarning("PrxAccountDataManager::RemoveUserCategory");
                Proxy.Log.LogManager.SymeVio.WriteException(ex);
            }
        }
    }
}
