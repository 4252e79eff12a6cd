/*
 * A user's category, identity, account and station details, together with group ids and a
 * date-time format, as plain settable fields.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class UserCategoryData
    {
        public string IpAddress { get; set; }

        /// <summary>
        /// GroupIds is one string and SavedGroupIds an array; nothing here converts between the two
        /// or keeps them in step.
        /// </summary>
        public string GroupIds { get; set; }

        public string[] SavedGroupIds { get; set; }

        public UserCategoryEnum UserCategory { get; set; }

        public string StationName { get; set; }

        public string StationNameExp { get; set; }

        public int IdentityId { get; set; }

        public string AccountName { get; set; }

        public string AccountAuthority { get; set; }

        public string AccountId { get; set; }

        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public ProxyAccountType AccountType { get; set; }

        public string AccountImage { get; set; }

        public string WorkstationId { get; set; }

        public string DateTimeFormat { get; set; }
    }
}
