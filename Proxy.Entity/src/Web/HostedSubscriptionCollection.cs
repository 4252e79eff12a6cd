/*
 * A named list type for HostedSubscription entries; nothing beyond List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class HostedSubscriptionCollection : List<HostedSubscription>
    {
    }
}
