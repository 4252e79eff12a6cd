/*
 * One service account's SAM name, display name, description, SID and enabled flag, all plain
 * settable fields.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ServiceUser
    {
        public string ServiceUserSAMName { get; set; }

        public string ServiceUserDisplayName { get; set; }

        public string ServiceUserDescription { get; set; }

        public string ServiceUserSID { get; set; }

        public bool ServiceUserAccountEnabled { get; set; }
    }
}
