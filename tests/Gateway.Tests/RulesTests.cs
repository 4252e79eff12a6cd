using System.Collections.Generic;
using System.Linq;
using Proxy.Common.Enums;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.SDK;
using Proxy.Security;
using Xunit;

namespace Gateway.Tests
{
    /// <summary>
    /// The rules under the SDK's and the security library's jobs: rights lists found under the
    /// keys the gateway manager stores them by, the mask an edited rights list stands for, the
    /// custom profile as the gateway stores it, and the alert catalogue's strings.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void GatewayRightsAreParsedFromTheManagersListsAndEditedIntoAMask()
        {
            // As GatewayManager.AddGatewayRights stores one security type's rights.
            var rightsList = new Dictionary<string, Dictionary<int, string>>
            {
                ["sectypeGatewayDataServices"] = new Dictionary<int, string> { [1] = "Read", [2] = "Write", [4] = "Delete" },
                ["sectypeGatewayDataServicesGeneral"] = new Dictionary<int, string> { [3] = "Change", [7] = "Full control" },
                ["sectypeGatewayDataServicesDescription"] = new Dictionary<int, string>(),
            };
            var parser = new ProxySecurityParser(rightsList);

            GatewayDataRights rights = parser.ParseGatewayDataRights(3, 5, "bob", "S-1-5-21-1", "TEST", ProxyAccountType.User, true, "en-US");
            Assert.Equal(new[] { 1, 2 }, rights.SpecificRights.Where(r => r.IsSelected).Select(r => r.BitMask));
            Assert.Equal(new[] { 3 }, rights.GeneralRights.Where(r => r.IsSelected).Select(r => r.BitMask));
            Assert.Equal(new[] { 1, 2, 4 }, rights.GeneralRights.Single(r => r.BitMask == 7).DependentRights.Select(r => r.BitMask));
            Assert.Equal("Change", parser.GetPermissionText(rights.AccessMask, rights.GeneralRightsKey, "en-US"));
            Assert.Equal(3, rights.ComputedAccessMask);

            // Unticking "Change" and "Write" and ticking "Delete" leaves Read and Delete.
            rights.GeneralRights.Single(r => r.BitMask == 3).IsSelected = false;
            rights.SpecificRights.Single(r => r.BitMask == 2).IsSelected = false;
            rights.SpecificRights.Single(r => r.BitMask == 4).IsSelected = true;
            Assert.Equal(5, rights.ComputedAccessMask);

            // Rights not parsed into lists keep the mask they were made with.
            Assert.Equal(6, parser.ParseGatewaySettingsRights(6, -1, "bob", "S-1-5-21-1", "TEST", ProxyAccountType.User, false, "en-US").ComputedAccessMask);
        }

        [Fact]
        public void TheCustomProfileReadsBackWhatWasStored()
        {
            var profile = new GatewayUserModeProfile { ProfileId = "0", Description = "custom", ImageType = ProxySDKv10.UserModeImageType.imagetypeHextile, ImageQuality = 70, CaptureFrequency = 5, BgPollingFrequency = 2, FgPollingFrequency = 3, GatewayBandWidthLimit = 512 };
            GatewayUserModeProfile read = ProfileSettingItem.Parse(profile.ToJson());
            Assert.Equal(profile.ToJson(), read.ToJson());
            Assert.Equal("0", ProfileSettingItem.Parse(null).ProfileId);
        }

        [Fact]
        public void TheAlertCatalogueNamesItsCollectionsActionsAndParameters()
        {
            var alerts = new AlertHelper("en-US");
            Assert.Equal("API=collectHosts", alerts.CollectionDisplayName(ProxySDKv10.GatewayCollection.collectHosts));
            Assert.Equal("Send Email", alerts.ActionDisplayName(alerts.ActionName(AlertAction.SendEmail)));
            Assert.Equal("{$collectSessions_time-utc}", alerts.GetParamDisplayName(ProxySDKv10.GatewayCollection.collectSessions, "time-utc", TriggerParamType.CollectionParameter));
            Assert.Equal("Database connection failed", alerts.AuditEventIDDisplayName(ProxySDKv10.AuditEventID.GatewayDatabaseError));
        }
    }
}
