/*
 * One hosted subscription with its user and host limits; the logo bytes live in
 * HostedSubscriptionLogo, which shares SubscriptionName.
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Entity.Web
{
    public class HostedSubscription
    {
        public string SubscriptionName { get; set; }

        public int ConcurrentUserLimit { get; set; }

        public int ManagedHostLimit { get; set; }

        public bool LogoUploaded { get; set; }

        public DataState DataState { get; set; }
    }
}
