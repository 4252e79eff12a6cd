/*
 * Exercises the configuration data manager against the shared farm database, each test making its
 * own rows under fresh GUIDs or names so tests in the "farm" collection do not collide. One test
 * writes and reads configuration, PIM and gateway settings. One keeps a hosted subscription and
 * its logo through create, read and delete. One takes a trigger rule and its condition and action
 * parameters through insert, update, read and delete, with failures expected as
 * ProxyDataException.
 */
using System;
using System.Linq;
using Proxy.Data;
using Proxy.PrxException;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Configuration keys, components, PIM and gateway settings, hosted subscriptions and alert
    /// trigger rules.
    /// </summary>
    [Collection("farm")]
    public class ConfigTests
    {
        /// <summary>
        /// Fixture shared by every class in the "farm" collection and injected by xUnit; it gives
        /// the connection string and a raw SQL helper.
        /// </summary>
        readonly FarmDatabase farm;

        public ConfigTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void SettingsAreWrittenAndRead()
        {
            Guid pim = Guid.NewGuid();
            // A component row carrying version 9.1 is inserted directly so that GetPIMVersion has
            // a row to report.
            farm.Execute("INSERT INTO PrxComponent (ComponentId, ComponentType, ComponentVersion, PIMAPIKey) VALUES (@p0, 2, '9.1', 'key')", pim);
            using (var config = new PrxConfigDataManager(farm.ConnectionString))
            {
                config.UpdateConfiguration("LocalNetworkAddresses", "10.0.0.0/8");
                // Only LocalNetworkAddresses was set, so the other two outputs are expected back
                // as empty strings, not null.
                config.GetNetworkConfiguration(out string addresses, out string exceptions, out string trusted);
                Assert.Equal(("10.0.0.0/8", "", ""), (addresses, exceptions, trusted));
                Assert.Equal("10.0.0.0/8", config.GetConfiguration("LocalNetworkAddresses"));
                // SchemaVersion is already in the farm schema; this test does not write it.
                Assert.Contains(config.GetAllConfiguration(), c => c.Key == "SchemaVersion");
                Assert.Equal("9.1", config.GetPIMVersion());
                Assert.Equal("", config.GetPIMSettingValue("IdentityManagerRoot"));
                Assert.Equal(3, config.GetRootUrlConfiguration().Count);

                // The hash is recomputed and stored as the gateway setting RuleConfigHash, read
                // back here with a null first argument; the test only requires a positive number.
                config.UpdateRuleConfigHash();
                Assert.True(long.Parse(config.GetGatewaySettingValue(null, "RuleConfigHash")) > 0);
                // An unknown key is an error rather than an empty value.
                Assert.Throws<ProxyDataException>(() => config.GetConfiguration("NoSuchKey"));
                Assert.False(config.IsHodEnabled());
            }
        }

        [Fact]
        public void HostedSubscriptionsAreKeptWithTheirLogo()
        {
            string name = "sub" + Guid.NewGuid().ToString("N");
            using (var config = new PrxConfigDataManager(farm.ConnectionString))
            {
                // Concurrent user limit 5 and managed host limit 50.
                config.SetHostedSubscription(name, 5, 50);
                config.SetHostedSubscriptionLogo(name, new byte[] { 1, 2, 3 });
                // Page 1 of 10 rows, sorted by ManagedHostLimit and filtered on the unique name,
                // so total is 1; LogoUploaded turns true once a logo is stored.
                var subscription = config.GetHostedSubscription(1, 10, "ManagedHostLimit", name, out int total).Single();
                Assert.Equal((1, 5, 50, true), (total, subscription.ConcurrentUserLimit, subscription.ManagedHostLimit, subscription.LogoUploaded));
                Assert.Equal(new byte[] { 1, 2, 3 }, config.GetHostedSubscriptionLogo(name).Logo);
                // After deletion, reading or replacing the logo of the missing subscription both
                // throw.
                config.DeleteHostedSubscription(name);
                Assert.Empty(config.GetHostedSubscription(1, 10, null, name, out total));
                Assert.Throws<ProxyDataException>(() => config.GetHostedSubscriptionLogo(name));
                Assert.Throws<ProxyDataException>(() => config.SetHostedSubscriptionLogo(name, new byte[] { 1 }));
            }
        }

        [Fact]
        public void TriggerRulesKeepTheirParametersByKind()
        {
            Guid rule = Guid.NewGuid();
            using (var config = new PrxConfigDataManager(farm.ConnectionString))
            {
                // Inserting the same rule id a second time throws.
                config.InsertTriggerRule(rule, 7, true, 3, "mail");
                Assert.Throws<ProxyDataException>(() => config.InsertTriggerRule(rule, 7, true, 3, "mail"));
                config.InsertTriggerParam(rule, "Condition", "host", "a");
                config.InsertTriggerParam(rule, "Action", "to", "x@y.z");
                config.UpdateTriggerParam(rule, "Condition", "host", "b");
                // Rule type goes from 7 to 8 and the rule is disabled, while the other arguments
                // stay the same.
                config.UpdateTriggerRule(rule, 8, false, 3, "mail");

                var read = config.GetTriggerRuleById(rule);
                Assert.Equal((8, false), (read.RuleType, read.IsEnabled));
                // GetTriggerParams returns only the Condition entry, whose value was updated from
                // a to b, while the Action entry comes from GetTriggerActionParams; nothing was
                // stored as an extra parameter.
                Assert.Equal("b", config.GetTriggerParams(rule).Single().ParamValue);
                Assert.Equal("to", config.GetTriggerActionParams(rule).Single().ParamName);
                Assert.Empty(config.GetTriggerExtraParams(rule));
                // Filtered on rule type 8, exactly one rule is expected, with the other filters
                // left open.
                Assert.Single(config.GetTriggerRules(1, 10, null, null, false, 8, null, null, out int total));

                config.DeleteTriggerRule(rule);
                // A deleted rule reads as null instead of throwing, and its parameters go with it.
                Assert.Null(config.GetTriggerRuleById(rule));
                Assert.Empty(config.GetTriggerActionParams(rule));
            }
        }
    }
}
