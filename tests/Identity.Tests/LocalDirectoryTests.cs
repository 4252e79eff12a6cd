/*
 * Checks account lookup in local mode. Here Gateway.Create gets an empty server URL, and lookups
 * go to the test directory instead of a site. Each test builds a fresh interface through Local.
 * All of them share one log, so a failed search can be found in its lines afterwards.
 */
using System;
using System.Linq;
using Proxy.Identity.PIMInterfaceLib;
using Xunit;

namespace Identity.Tests
{
    /// <summary>
    /// Local mode (no server URL) against the directory .ci/ldap-start serves on 127.0.0.1
    /// (PROXY_TEST_LDAPPORT, 3890). Mono has no domain discovery, so the authority names the
    /// server itself in the "NAME (dns name)" form the code parses.
    /// </summary>
    public class LocalDirectoryTests
    {
        /// <summary>
        /// Uses port 3890 unless the environment names another. The host and port serve as both the
        /// authority's name and its server part.
        /// </summary>
        static readonly string Server = "127.0.0.1:" + (Environment.GetEnvironmentVariable("PROXY_TEST_LDAPPORT") ?? "3890");
        static readonly string Authority = Server + " (" + Server + ")";
        readonly Gateway log = new Gateway();

        PIMInterface Local(PIMLocalAccessFlags flags = PIMLocalAccessFlags.None)
        {
            return Gateway.Create("", flags, log);
        }

        [Fact]
        public void AuthoritiesListTheMachineWhenNoDomainIsJoined()
        {
            var pim = Local();
            Assert.Equal(Environment.MachineName, pim.accountAuthorities);
            Assert.Equal(Environment.MachineName, pim.computerAuthorities);
        }

        [Fact]
        public void SearchFindsSecurityGroupsAndUsersByPrefix()
        {
            // The expected order puts the group first and then the users, so the assertions below
            // compare lists position by position.
            var found = Local().SearchForAccounts(Authority, "al", PIMSearchFlags.Users | PIMSearchFlags.Groups, 0).Cast<IPIMAccount>().ToList();

            // A user with an email address is named by it, and one without as server backslash
            // account name, as the second and third entries show.
            Assert.Equal(new[] { Server + "\\Alpha Admins", "alice@proxy.test", Server + "\\albert" }, found.Select(a => a.name));
            Assert.Equal(new[] { true, false, false }, found.Select(a => a.isGroup));
            Assert.Equal(new[] { "Alpha Admins", "Alice Archer", "Albert Moss" }, found.Select(a => a.friendlyName));
            Assert.Equal("S-1-5-21-3623811015-3361044348-30300820-1104", found[1].accountID);
            Assert.Equal("alice@proxy.test", found[1].emailAddress);
            Assert.All(found, a => Assert.Equal(Authority, a.authority));
        }

        [Fact]
        public void SearchNamesUsersBySamAccountNameWhenAskedAndStopsAtTheLimit()
        {
            var found = Local(PIMLocalAccessFlags.PreferSAMAccountName).SearchForAccounts(Authority, Server + "\\ali", PIMSearchFlags.Users, 1);
            Assert.Equal(Server + "\\alice", found.Item(0).name);
            Assert.Equal(1, found.Count);
            // A size limit of 1001 makes the search throw rather than return a capped list.
            Assert.Throws<Exception>(() => Local().SearchForAccounts(Authority, "al", PIMSearchFlags.Users, 1001));
        }

        [Fact]
        public void ComputerDistinguishedNameAndMemberships()
        {
            var pim = Local();
            Assert.Equal("cn=WS01,ou=People,dc=proxy,dc=test", pim.GetDistinguishedNameForComputer(Authority, "WS01"));
            Assert.Equal("cn=Alpha Admins,ou=People,dc=proxy,dc=test", pim.GetMembershipsForComputer(Authority, "WS01"));
            // An unknown computer gives an empty string, not an exception.
            Assert.Equal("", pim.GetDistinguishedNameForComputer(Authority, "WS99"));
        }

        [Fact]
        public void UnknownAuthorityEndsInTheLoggedSearchError()
        {
            // The search against this authority fails. The test expects an empty list with the
            // failure written to the log as a warning, not an exception.
            var found = Local().SearchForAccounts("NOWHERE (127.0.0.1:1)", "al", PIMSearchFlags.Users, 0);
            Assert.Equal(0, found.Count);
            Assert.Contains("WARNING: LocalMachineInterface::SearchForAccounts", log.Lines);
        }
    }
}
