/*
 * Holds a TSUsersRightsCollection, which stays null until it is assigned.
 */
using System;

namespace Proxy.Entity.Security
{
    public class TSUsersSecurity
    {
        public TSUsersRightsCollection TSUsersRights { get; set; }
    }
}
