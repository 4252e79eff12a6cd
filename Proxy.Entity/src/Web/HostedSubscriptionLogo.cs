/*
 * Pairs a subscription name with its logo bytes; a null Logo is stored as it is.
 */
using System;

namespace Proxy.Entity.Web
{
    public class HostedSubscriptionLogo
    {
        public string SubscriptionName { get; set; }

        public byte[] Logo { get; set; }
    }
}
