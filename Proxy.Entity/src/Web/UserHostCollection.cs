/*
 * A plain list of UserHost items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class UserHostCollection : List<UserHost>
    {
    }
}
