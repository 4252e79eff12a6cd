/*
 * Tests the Record field container: typed add, get, replace and count, the encoded size, how a
 * truncated buffer is read, and the HRESULT and Misc helpers.
 */
using Proxy.Mono.Utility.PrxCom;
using Xunit;
using Record = Proxy.Mono.Utility.PrxCom.Record;

namespace Utility.Tests
{
    public class PrxComTests
    {
        [Fact]
        public void RecordFieldsRoundTripAndReplaceMovesToTheEnd()
        {
            var inner = new Record();
            inner.AddField(1, "nested");
            var rec = new Record();
            rec.AddField(1, "héllo");
            rec.AddField(2, true);
            rec.AddField(3, ulong.MaxValue);
            rec.AddField(4, inner);
            // Replacing field 1 with an int leaves the count at 4.
            rec.SetField(1, -5);

            string s; bool b; ulong u; int n; uint wrongWidth; Record got;
            Assert.Equal(4u, rec.GetNumFields());
            Assert.True(rec.GetField(2, out b) && b);
            Assert.True(rec.GetField(3, out u) && u == ulong.MaxValue);
            // Field 3 was stored as 8 bytes, so reading it as a 4-byte uint fails.
            Assert.False(rec.GetField(3, out wrongWidth));
            Assert.True(rec.GetField(4, out got));
            Assert.True(got.GetField(1, out s));
            Assert.Equal("nested", s);
            Assert.True(rec.GetField(1, out n) && n == -5);
            // Summed in field order, with field 1 now last: bool 4+4, ulong 4+8, nested record
            // 4+10 (a 4-byte header plus the six bytes of "nested"), int 4+4, for 42 bytes in all.
            Assert.Equal(4 + 4 + 4 + 8 + 4 + 10 + 4 + 4, rec.Data.Length);
            Assert.False(rec.IsFieldPresent(9));
        }

        [Fact]
        public void TruncatedFieldEndsTheScan()
        {
            // Field 1 has a length of 4 and holds 7. Field 2 claims 9 bytes but only one follows,
            // so the scan stops and field 2 is neither counted nor present.
            var rec = new Record(new byte[] { 1, 0, 4, 0, 7, 0, 0, 0, 2, 0, 9, 0, 1 });
            uint n;
            Assert.Equal(1u, rec.GetNumFields());
            Assert.True(rec.GetField(1, out n) && n == 7);
            Assert.False(rec.IsFieldPresent(2));
        }

        [Fact]
        public void HresultHelpersClassifyAndDescribeCodes()
        {
            Assert.True(HRESULT.SUCCEEDED(HRESULT.S_FALSE));
            Assert.True(HRESULT.FAILED(HRESULT.E_FAIL));
            Assert.True(HRESULT.FAILED(HRESULT.E_NETSESSION_CONNECTION_REFUSED));
            Assert.Equal("Generic error, unknown cause", HRESULT.GetProxyErrorString(HRESULT.E_FAIL));
            Assert.Null(HRESULT.GetProxyErrorString(0x1234));
            // All characters except the last three are replaced by asterisks.
            Assert.Equal("**cde", Misc.HideSecret("abcde"));
        }
    }
}
