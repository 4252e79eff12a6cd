/*
 * Runs the account data manager against the farm database fixture shared by the "farm" collection.
 * One fact saves a user category with two group ids for a new account, reads it back through
 * listing and lookup calls, then removes the category. The other fact checks that saving a
 * category for an identity id not in the database throws. Each account comes from a fresh random
 * SID, so runs don't see each other's rows.
 */
using System;
using System.Linq;
using Proxy.Common.Enums;
using Proxy.Data;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Accounts and their user categories.
    /// </summary>
    [Collection("farm")]
    public class AccountTests
    {
        readonly FarmDatabase farm;

        public AccountTests(FarmDatabase farm)
        {
            this.farm = farm;
        }

        [Fact]
        public void UserCategoryIsSavedListedAndRemoved()
        {
            string sid = "S-1-5-21-" + Guid.NewGuid().ToString("N");
            // "S-1-5-21-" is 9 characters long, so this takes the first 8 hex digits of the GUID,
            // giving a unique name such as "acct" plus 8 hex digits.
            string name = "acct" + sid.Substring(9, 8);
            Guid group1 = Guid.NewGuid(), group2 = Guid.NewGuid();
            using (var accounts = new PrxAccountDataManager(farm.ConnectionString))
            {
                // Identity id 0 is used for a new account, which the lookups below then find by
                // SID and name. A nonzero id that doesn't exist is refused in the next fact.
                accounts.UpdateUserCategory(0, sid, name, UserCategoryEnum.OrgChartManager, true, "TEST", ProxyAccountType.acctypeUser,
                    new[] { group1.ToString(), group2.ToString() }, null, null, "a@b.c", "A B", 1, 0, 0, 0, 0, 0);

                var data = accounts.GetUserCategoryData(name, null, null, null, 1, 10, "AccountName DESC", null, out int total,
                    TimeSpan.Zero, null, null, "G").Single();
                Assert.Equal(1, total);
                Assert.Equal(UserCategoryEnum.OrgChartManager, data.UserCategory);
                // Both lists are sorted first, because the order in which the group ids are stored
                // is not checked.
                Assert.Equal(new[] { group1.ToString(), group2.ToString() }.OrderBy(g => g), data.SavedGroupIds.OrderBy(g => g));

                var account = accounts.GetAccount(null, sid, null, null).Single();
                Assert.Equal(name, accounts.GetAccountById(account.IdentityId).Single().AccountName);
                Assert.True(accounts.GetGatewayAccounts(name, null, null, 1, 10, null, null, null, out total, TimeSpan.Zero, "G").Single().HasSecurity);

                accounts.RemoveUserCategory(account.IdentityId);
                // Removing the category deletes only the category row: the category listing comes
                // back empty, while the account can still be found by name.
                Assert.Empty(accounts.GetUserCategoryData(name, null, null, null, 1, 10, null, null, out total, TimeSpan.Zero, null, null, "G"));
                // The upper-cased name still finds the account, so the name lookup must ignore
                // case.
                Assert.Single(accounts.GetAccountByName(name.ToUpperInvariant()));
            }
        }

        [Fact]
        public void UserCategoryOfAnUnknownIdentityIsRefused()
        {
            using (var accounts = new PrxAccountDataManager(farm.ConnectionString))
            {
                // ThrowsAny accepts any exception type, since only the refusal is checked, not how
                // the store reports it.
                Assert.ThrowsAny<Exception>(() => accounts.UpdateUserCategory(int.MaxValue, "S-1-9", "nobody", UserCategoryEnum.OrgChartManager,
                    true, "TEST", ProxyAccountType.acctypeUser, null, null, null, null, null, 0, 0, 0, 0, 0, 0));
            }
        }
    }
}
