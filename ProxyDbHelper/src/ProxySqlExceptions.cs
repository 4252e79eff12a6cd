using System;

namespace ProxyDbHelper
{
    /// <summary>
    /// The server refused the login (a wrong password, or a login it doesn't know).
    /// </summary>
    public class ProxySqlLoginFailed : Exception
    {
        public ProxySqlLoginFailed(string Message, Exception Inner) : base(Message, Inner)
        {
        }
    }

    /// <summary>
    /// An account the server has no login for and can't make one for.
    /// </summary>
    public class ProxySqlLoginNotFoundException : Exception
    {
        public ProxySqlLoginNotFoundException(string Message) : base(Message)
        {
        }
    }
}
