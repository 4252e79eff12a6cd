using System;
using System.Collections.Generic;
using System.Configuration;
using Npgsql;
using Proxy.Data;
using Proxy.Entity.Common;

namespace ProxyIdentityManager
{
    /// <summary>
    /// The site's reads and writes of the farm database (connection string ProxyDbEntities).
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// The API key of each component that has one (name: the component type).
        /// </summary>
        public static List<ProxyNameValuePair> GetComponentAPIKeys()
        {
            var keys = new List<ProxyNameValuePair>();
            using (var config = new PrxConfigDataManager())
            {
                foreach (ProxyConfig component in config.GetAllComponent())
                {
                    keys.Add(new ProxyNameValuePair(component.Key, component.Value));
                }
            }
            return keys;
        }

        /// <summary>
        /// The category of the signed-in account (its own, or else its groups'), and the token
        /// of its SID with its groups' SIDs; usercatUnknown and token 0 when it has none.
        /// </summary>
        public static ProxyUserCategory GetUserCategory(string accountId, string accountName, string emailAddress, string friendlyName, string groups, string authority, out int tokenId)
        {
            tokenId = 0;
            using (var db = new ProxyDbEntities())
            {
                foreach (UserCategoryView row in db.GetUserCategory(accountName, accountId, groups, emailAddress, friendlyName, authority))
                {
                    tokenId = row.TokenId;
                    return (ProxyUserCategory)row.UserCategory;
                }
            }
            return ProxyUserCategory.usercatUnknown;
        }

        /// <summary>
        /// The gateway settings access mask of the token (see AccessPermission).
        /// </summary>
        public static int GetSettingsMaxAccess(ProxyUserCategory userCategory, int tokenId)
        {
            using (var dm = new ProxyDataManager())
            {
                dm.GetGatewayPermission(tokenId, (int)userCategory, out int dataMaxAccess, out int settingMaxAccess, out int operationMaxAccess);
                return settingMaxAccess;
            }
        }

        /// <summary>
        /// Writes the PIM settings through the database installer's helper, on the same database.
        /// </summary>
        public static void SetPIMSettings(IEnumerable<KeyValuePair<string, string>> settings)
        {
            var entity = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConfigurationManager.ConnectionStrings["ProxyDbEntities"].ConnectionString };
            object provider;
            var npgsql = new NpgsqlConnectionStringBuilder(entity.TryGetValue("provider connection string", out provider) ? (string)provider : entity.ConnectionString);
            var farm = new ProxyDbHelper.FarmDbInfo(npgsql.Host + "," + npgsql.Port, npgsql.Database, "1", npgsql.Username, npgsql.Password);
            foreach (var setting in settings)
            {
                farm.SetPIMSetting(setting.Key, setting.Value);
            }
        }
    }
}
