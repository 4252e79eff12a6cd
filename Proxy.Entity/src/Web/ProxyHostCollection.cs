/*
 * A named list type for ProxyHost entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyHostCollection : List<ProxyHost>
    {
    }
}
