using System;

namespace ProxyDbHelper
{
    public static partial class Util
    {
        /// <summary>
        /// The pre-Windows 2000 form of a user principal name, with no directory to ask: "user@dom.tld"
        /// gives "DOM\user". A name without "@" ("DOM\user" or a local name) comes back unchanged. The
        /// password is for a directory's bind and isn't needed here.
        /// </summary>
        public static string UserIdentity2SamAccountName(string UserIdentity, string UserPassword)
        {
            int at = UserIdentity.IndexOf('@');
            if (at < 0)
            {
                return UserIdentity;
            }
            if (at == 0 || at == UserIdentity.Length - 1)
            {
                throw new ArgumentException(string.Format("'{0}' is not a user principal name.", UserIdentity));
            }
            string domain = UserIdentity.Substring(at + 1).Split('.')[0];
            return domain.ToUpperInvariant() + "\\" + UserIdentity.Substring(0, at);
        }
    }
}
