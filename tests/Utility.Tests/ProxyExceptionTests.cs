/*
 * Checks that ProxyDataException is caught by a ProxyException handler and keeps its inner
 * exception, that ProxySecurityException escapes such a handler, and how ProxySDKException reports
 * its code.
 */
using System;
using Proxy.PrxException;
using Xunit;

namespace Utility.Tests
{
    public class ProxyExceptionTests
    {
        [Fact]
        public void GatewayErrorsAreCaughtAsProxyExceptionButSecurityErrorsAreNot()
        {
            Exception caught = null;
            try { throw new ProxyDataException("db", new InvalidOperationException("inner")); }
            catch (ProxyException ex) { caught = ex; }
            Assert.Equal("inner", caught.InnerException.Message);

            Assert.Throws<ProxySecurityException>(() =>
            {
                try { throw new ProxySecurityException("denied"); }
                catch (ProxyException) { }
            });
        }

        [Fact]
        public void SdkExceptionCarriesTheCodeAsHex()
        {
            var ex = new ProxySDKException("sdk", null, -1, "info");
            // -1 appears as its 32-bit two's-complement value in lowercase hex.
            Assert.Equal("0xffffffff", ex.PrxErrorCode);
            Assert.Equal(-1, ex.PrxHResult);
            Assert.Equal("info", ex.PrxErrorInfo);
            // Built without a code, the code text is empty.
            Assert.Equal("", new ProxySDKException("plain").PrxErrorCode);
        }
    }
}
