/*
 * A plain list of ServiceUser items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ServiceUserCollection : List<ServiceUser>
    {
    }
}
