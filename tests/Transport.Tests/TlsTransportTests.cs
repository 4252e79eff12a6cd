/*
 * Tests run the SSL transport, and the TLS upgrade over TCP, against a loopback server that
 * presents a freshly made self-signed certificate. Because that certificate chains to nothing
 * trusted, validation always fails with the same chain error. Each test registers the transports
 * it needs, connects to the echo server's port, and then checks either the certificate error
 * returned to the caller or the exception thrown. The certificate is compared by its SHA-1 hash.
 * Where the connection is allowed, a five-byte round trip through the echo server shows the TLS
 * session carries data after the error was tolerated.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportSSL;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Utility.PrxCom;
using Xunit;

namespace Transport.Tests
{
    public class TlsTransportTests
    {
        /// <summary>
        /// Passed to WithTimeout on each network await, so a stalled handshake or read ends the
        /// test instead of hanging the run.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        // What SslException.SslPolicyErrorsToHRESULT gives for chain errors.
        const int ChainErrorHResult = unchecked((int)0xC004C02F);

        [Fact]
        public async Task TlsTransportAcceptsAnUntrustedSelfSignedCertificateWhenAllowed()
        {
            // Each test calls Initialize for the protocols it uses before asking TransportManager
            // for a transport, so no test depends on another having run first.
            TransportSSL.Initialize();
            // The using chain disposes in reverse: transport first, then the server, which waits
            // for its serve task, and the certificate last, because the server uses it until then.
            using (X509Certificate2 certificate = CreateSelfSignedCertificate())
            using (var server = new TlsEchoServer(certificate))
            using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.SSL))
            {
                // Set before OpenAsync, since the certificate check happens inside the handshake
                // that OpenAsync performs.
                transport.AllowUntrustedCertificate = true;
                // The null last argument supplies no previously accepted certificate error; the
                // second test passes one instead.
                TransportConnectionAttributes attributes = await transport.OpenAsync(TransportProtocols.SSL, "127.0.0.1", server.Port, null).WithTimeout(Timeout);

                // The tolerated error is handed back to the caller.
                Assert.NotNull(attributes.AcceptedCertError);
                Assert.Equal(ChainErrorHResult, attributes.AcceptedCertError.Error);
                // GetCertHash returns the raw SHA-1 bytes; Thumbprint must hold the same bytes,
                // and Assert.Equal compares the arrays element by element.
                Assert.Equal(certificate.GetCertHash(), attributes.AcceptedCertError.Cert.Thumbprint);

                // Shows the stream still carries data both ways after the chain error was
                // tolerated.
                await server.Echo(transport.GetStream());
                // Closing lets the server's read loop see the connection end, so its serve task
                // finishes before Dispose waits on it.
                transport.Close();
            }
        }

        [Fact]
        public async Task TlsTransportAcceptsTheCertificateErrorTheCallerAcceptedBefore()
        {
            TransportSSL.Initialize();
            using (X509Certificate2 certificate = CreateSelfSignedCertificate())
            using (var server = new TlsEchoServer(certificate))
            using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.SSL))
            {
                // Mirrors what the first test received: the same hash and HRESULT, marked as
                // accepted. AllowUntrustedCertificate is left untouched here, so this record is
                // the only thing offered to tolerate the chain error.
                var accepted = new ProxyCertError
                {
                    Cert = new ProxyEncodedCert { Thumbprint = certificate.GetCertHash() },
                    Error = ChainErrorHResult,
                    Action = CertErrorAction.certAcceptCertWithError
                };
                // No assertion on the returned attributes; the echo below is what shows the
                // connection works.
                await transport.OpenAsync(TransportProtocols.SSL, "127.0.0.1", server.Port, accepted).WithTimeout(Timeout);
                await server.Echo(transport.GetStream());
            }
        }

        [Fact]
        public async Task TlsUpgradeOverTcpRejectsAnUntrustedCertificate()
        {
            // Both are needed because the TLS session is started by the upgrade provider on a
            // stream the plain TCP transport already opened.
            TransportTCP.Initialize();
            TlsUpgradeProvider.Initialize();
            using (X509Certificate2 certificate = CreateSelfSignedCertificate())
            using (var server = new TlsEchoServer(certificate))
            using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.TCP))
            using (ITlsUpgradeProvider upgrade = TransportManager.Instance.CreateTlsUpgradeProvider())
            {
                // Only a TCP connection is made here; the server's AuthenticateAsServerAsync keeps
                // waiting for the client hello sent by the upgrade below.
                await transport.OpenAsync(TransportProtocols.TCP, "127.0.0.1", server.Port, null).WithTimeout(Timeout);

                // No accepted error and no untrusted flag are supplied, so the chain error
                // surfaces as an exception. It carries the same HRESULT and certificate hash the
                // other tests receive as data.
                var ex = await Assert.ThrowsAsync<UntrustedCertificateException>(() =>
                    upgrade.TlsUpgradeAsClient(transport.GetStream(), new TLSUpgradeParams { TargetHost = "127.0.0.1" }).WithTimeout(Timeout));
                Assert.Equal(ChainErrorHResult, ex.HResult);
                Assert.Equal(certificate.GetCertHash(), ex.CertError.Cert.Thumbprint);
            }
        }

        /// <summary>
        /// A self-signed RSA certificate with its private key, made with BouncyCastle (Mono has
        /// no CertificateRequest).
        /// </summary>
        static X509Certificate2 CreateSelfSignedCertificate()
        {
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            // A 2048-bit RSA key pair drawn from the same SecureRandom used for the serial number
            // and the signature.
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair keyPair = keyGenerator.GenerateKeyPair();

            var name = new X509Name("CN=transport-test");
            var generator = new X509V3CertificateGenerator();
            // A random 120-bit probable prime gives a positive serial that is unlikely to repeat
            // across runs.
            generator.SetSerialNumber(BigInteger.ProbablePrime(120, random));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // Valid from a day before to a day after now, so small clock differences cannot make
            // it not-yet-valid or expired. That leaves the untrusted self-signed chain as the only
            // failure.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(keyPair.Public);
            // Issuer and subject are the same name and the signature uses the certificate's own
            // private key, which makes it self-signed.
            Org.BouncyCastle.X509.X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private, random));

            // The key and certificate are packed into PKCS#12 bytes because X509Certificate2 can
            // load a private key together with its certificate from that form. The key entry's
            // chain is just this one certificate.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            var certificateEntry = new X509CertificateEntry(certificate);
            store.SetCertificateEntry("test", certificateEntry);
            store.SetKeyEntry("test", new AsymmetricKeyEntry(keyPair.Private), new[] { certificateEntry });
            using (var pfx = new MemoryStream())
            {
                // The password used to save must match the one given to X509Certificate2 below, or
                // loading fails.
                store.Save(pfx, "test".ToCharArray(), random);
                return new X509Certificate2(pfx.ToArray(), "test", X509KeyStorageFlags.Exportable);
            }
        }

        /// <summary>
        /// Accepts one connection on 127.0.0.1, authenticates as a TLS 1.2 server and echoes what
        /// it reads.
        /// </summary>
        sealed class TlsEchoServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which is read back once the listener has
            /// started.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly Task serving;

            public TlsEchoServer(X509Certificate2 certificate)
            {
                // Start must come first; before it, LocalEndpoint still reports port 0.
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // Serve is started without await and its task is kept for Dispose. The constructor
                // returns as soon as Serve first yields, with the listener already accepting
                // connections.
                serving = Serve(certificate);
            }

            public int Port { get; }

            async Task Serve(X509Certificate2 certificate)
            {
                // Only one connection is ever accepted; a second client would not be served.
                using (TcpClient client = await listener.AcceptTcpClientAsync())
                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    try
                    {
                        // Requires no client certificate, allows TLS 1.2 only and skips the
                        // revocation check.
                        await ssl.AuthenticateAsServerAsync(certificate, false, SslProtocols.Tls12, false);
                        byte[] buffer = new byte[256];
                        int n;
                        // ReadAsync returns 0 when the client closes its side, which ends the
                        // loop; a message longer than 256 bytes is echoed in several chunks.
                        while ((n = await ssl.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await ssl.WriteAsync(buffer, 0, n);
                            // Flushing after each write sends the reply at once instead of leaving
                            // it buffered.
                            await ssl.FlushAsync();
                        }
                    }
                    catch (Exception)
                    {
                        // The client ended the connection.
                    }
                }
            }

            public async Task Echo(Stream stream)
            {
                byte[] ping = { 1, 2, 3, 4, 5 };
                await stream.WriteAsync(ping, 0, ping.Length).WithTimeout(Timeout);
                await stream.FlushAsync().WithTimeout(Timeout);
                // The reply must equal the ping byte for byte.
                Assert.Equal(ping, await TcpTransportTests.ReadExactly(stream, ping.Length));
            }

            public void Dispose()
            {
                // The listener is stopped first so no further connection can arrive. The serve
                // loop then gets up to five seconds to finish; the bool returned by Wait is
                // ignored.
                listener.Stop();
                serving.Wait(TimeSpan.FromSeconds(5));
            }
        }
    }
}
