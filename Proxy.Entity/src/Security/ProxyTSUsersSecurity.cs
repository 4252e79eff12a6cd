/*
 * Pairs one account's name, id and type with a single TSUsersRights object.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Security
{
    public class ProxyTSUsersSecurity
    {
        public string AccountName { get; set; }

        public string AccountId { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public TSUsersRights TSUsersRights { get; set; }
    }
}
