/*
 * Tests Proxy.Common's helpers by feeding them fixed inputs and checking their results. The
 * helpers covered are the host-on-demand JSON builder, encoding and hashing, string parsing,
 * status images, date parsing, localization and client address evaluation. Each test builds its
 * own inputs, and no test depends on another having run.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Proxy.Common.Enums;
using Proxy.Common.Resources;
using Proxy.Common.Utils;
using Xunit;

namespace Common.Tests
{
    public class CommonUtilsTests
    {
        [Fact]
        public void HostOnDemandJsonHoldsSettingsGatewaysAndProfiles()
        {
            // File mode with a requestTime of 30, two extension tags, distinct internal and
            // external gateways, one additional gateway and one user-mode profile.
            string json = new ProxyJsonUtils().CreateJsonString(HODFileDeliveryMode.File, "station1", 2, 30, 1,
                "tag", "value", "gw.internal:443", "AG_aSSL", "gw.example:443", "AG_aSSL",
                "[ { \"protocol\" : \"AG_aSSL\", \"stationspecifier\" : \"gw2.example:443\" } ]",
                7, "abc-1", "sub1", "0", "{ \"name\" : \"custom\" }");
            JObject obj = JObject.Parse(json);

            Assert.Contains(Environment.NewLine, json);
            Assert.Equal(30, (int)obj["requestTime"]);
            Assert.Equal("sub1", (string)obj["extensiontags"][1]["Value"]);
            // Gateways come out in a fixed order: internal, then external, then the additional
            // list's entries, so the additional one has ordinal 2.
            Assert.Equal(new[] { "gw.internal:443", "gw.example:443", "gw2.example:443" },
                ((JArray)obj["gatewayConfigs"]).Select(g => (string)g["stationspecifier"]).ToArray());
            Assert.Equal(2, (int)obj["gatewayConfigs"][2]["ordinal"]);
            // The id "abc-1" appears in upper case inside braces after "w=".
            Assert.Equal("w={ABC-1}", (string)obj["gatewayConfigs"][0]["GUID"]);
            Assert.Equal("custom", (string)obj["userModeProfiles"][0]["name"]);
        }

        [Fact]
        public void InlineJsonIsCompactWithOneGatewayAndAtMostEightAdditional()
        {
            // Nine additional gateway entries, one more than the eight the test name allows.
            string nine = "{ \"gatewayConfigs\" : [" + string.Join(",", Enumerable.Repeat("{ \"protocol\" : \"p\" }", 9)) + "] }";
            string json = new ProxyJsonUtils().CreateJsonString(HODFileDeliveryMode.Inline, "station1", 0, 0, 0,
                "tag", "value", "gw:443", "AG_aSSL", "GW:443", "ag_assl", nine, 0, "id", null, "1", null);
            JObject obj = JObject.Parse(json);

            Assert.DoesNotContain("\n", json);
            Assert.Single((JArray)obj["extensiontags"]);
            // The fixed gateways differ only in the case of host and protocol, so they count as
            // one; 1 plus 8 of the nine additional entries gives 9.
            Assert.Equal(9, ((JArray)obj["gatewayConfigs"]).Count);
            // A null profile argument leaves the key out entirely, and a null second tag leaves a
            // single extension tag.
            Assert.Null(obj["userModeProfiles"]);
        }

        [Fact]
        public void JsonWithoutAdditionalGatewaysHoldsTheFixedOnes()
        {
            string json = new ProxyJsonUtils().CreateJsonString(HODFileDeliveryMode.Inline, "station1", 0, 0, 0,
                "tag", "value", "gw:443", "AG_aSSL", "gw:443", "AG_aSSL", null, 0, "id", null, "1", null);

            // Identical internal and external gateways and no additional list give exactly one
            // entry.
            Assert.Equal("gw:443", (string)JObject.Parse(json)["gatewayConfigs"].Single()["stationspecifier"]);
        }

        [Fact]
        public void EncodingHelpersEncodeDecodeAndHash()
        {
            string encoded = ProxyUtils.EncodeString("<b>Tom & \"Jerry\"</b>");

            Assert.DoesNotContain("<", encoded);
            Assert.DoesNotContain("\"", encoded);
            Assert.Equal("<b>Tom & \"Jerry\"</b>", ProxyUtils.DecodeString(encoded));
            Assert.Equal("a b&c", ProxyUtils.DecodeInput(ProxyUtils.EncodeInput("a b&c")));
            // Digests are lowercase hex; the 80-character input is longer than one 64-byte hash
            // block.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", ProxyUtils.GetMd5Hash("abc"));
            Assert.Equal("57edf4a22be3c955ac49da2e2107b67a",
                ProxyUtils.GetMd5Hash("12345678901234567890123456789012345678901234567890123456789012345678901234567890"));
        }

        [Fact]
        public void StringHelpersSplitEscapeAndReplace()
        {
            string name, domain;
            ProxyUtils.ParseUserName(@"bob\corp", out name, out domain);

            Assert.Equal(new[] { "bob", "corp" }, new[] { name, domain });
            // The text after the pipe is read as hex: 0x170C is 5900.
            Assert.Equal(5900, ProxyUtils.GetPort("tcp|0x170C"));
            Assert.Equal("a-b-c", ProxyUtils.StationFileName("a:b/c"));
            // Each of %, _ and [ is wrapped in brackets, as LIKE patterns need.
            Assert.Equal("5[%][_]a[[]", ProxyUtils.EscapeInputString("5%_a["));
            Assert.Equal(@"a\""b\\", ProxyUtils.EscapeString(@"a""b\"));
            // Only the first '=' splits the tag from its value.
            Assert.Equal("b=c", ProxyUtils.ExtractTagValue("a=b=c"));
        }

        [Fact]
        public void ImageHelperPrefersConnectionsOverLastStatus()
        {
            // A connection count above zero decides the image even when the last status is
            // Offline; with zero connections the status decides.
            Assert.Equal("on", ImageHelper.ConnStatusImage(1, LastHostStatus.Offline));
            Assert.Equal("rdy", ImageHelper.ConnStatusImage(0, LastHostStatus.Ok));
            Assert.Equal("grey", ImageHelper.ConnStatusColor(0, LastHostStatus.Offline));
            Assert.Equal(string.Empty, ImageHelper.RecImage(false));
        }

        [Fact]
        public void TransformUtilsParsesSingleDigitDayUtcDates()
        {
            DateTime? parsed = TransformUtils.ParseDateTime("Tue, 5 Mar 2024 10:20:30 UTC");

            // Only the clock value is compared; the DateTime kind does not affect equality.
            Assert.Equal(new DateTime(2024, 3, 5, 10, 20, 30), parsed.Value);
            Assert.Null(TransformUtils.ParseDateTime(""));
            Assert.Null(TransformUtils.ParseDateTime("not a date"));
        }

        [Fact]
        public void LocalizerReturnsTextForKeyAndNullForUnknownKey()
        {
            // For de-DE the English text comes back.
            Assert.Equal("Special Permission", LocalizeManager.Localize.LocalizeString("specialPermission", "de-DE"));
            // An unknown key gives null rather than the key itself.
            Assert.Null(LocalizeManager.Localize.LocalizeString("noSuchKey", null));
        }

        [Fact]
        public void ClientAddressIsTheFirstHopBehindTrustedAndLocalForwarders()
        {
            // 10.0.0.5 is the trusted device, 192.168.1.7 a local forwarder, 203.0.113.9 the client.
            Assert.Equal("203.0.113.9", ProxyUtils.EvaluateClientIpAddress("203.0.113.9, 192.168.1.7", "10.0.0.5",
                "192.168.0.0/16", "192.168.1.100-192.168.1.200", "10.0.0.5"));
            // The remote address is not the trusted device, so the forwarded list is ignored and
            // the remote address is returned.
            Assert.Equal("10.0.0.6", ProxyUtils.EvaluateClientIpAddress("203.0.113.9", "10.0.0.6", "10.0.0.0/8", "", "10.0.0.5"));
            // Hops after a comma and space are read without the space.
            Assert.Equal("203.0.113.9", ProxyUtils.EvaluateClientIpAddress("198.51.100.1, 203.0.113.9", "10.0.0.5", "", "", "10.0.0.5"));
        }
    }
}
