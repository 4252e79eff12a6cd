/*
 * A plain list of UserSession items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class UserSessionCollection : List<UserSession>
    {
    }
}
