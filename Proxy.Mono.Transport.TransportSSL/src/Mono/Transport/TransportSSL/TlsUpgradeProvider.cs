using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Threading.Tasks;

using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxSecSSL;



namespace Proxy.Mono.Transport.TransportSSL
{
    /// <summary>
    /// TlsUpgradeProvider factory provide creation TlsUpgradeProvider.
    /// </summary>
    public class TlsUpgradeProviderFactory : ITlsUpgradeProviderFactory
    {
        /// <summary>
        /// Reates a new instance of Tls upgrade provider.
        /// </summary>
        /// <returns>New instance of tls upgrade provider.</returns>
        public ITlsUpgradeProvider Create()
        {
            return new TlsUpgradeProvider();
        }
    }



    /// <summary>
    /// TlsUpgradeProvider provides upgrade of normal stream to tls.
    /// </summary>
    public class TlsUpgradeProvider : ITlsUpgradeProvider, IDisposable
    {
        #region ITlsUpgradeProvider Implementation
        /// <summary>
        /// Performs Tls upgrade as a client.
        /// </summary>
        /// <param name="internalStream">Stream to upgrade to tls.</param>
        /// <param name="upgradeParams">Upgrade paramaters.</param>
        /// <returns>SslStream.</returns>
        public async Task<Stream> TlsUpgradeAsClient(Stream internalStream, TLSUpgradeParams upgradeParams)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TlsUpgradeProvider");
            }

            lock (thisLock)
            {
                // Each instance upgrades at most once, and never after Close or Dispose has begun;
                // a second call would replace the stream that the first caller holds.
                if (UpgradedSslStream != null || IsClosing)
                {
                    throw new InvalidOperationException("This instance of TlsUpgradeProvider already did upgrade or closing.");
                }

                // The second argument true leaves the inner stream open when the SslStream is
                // closed or disposed, so the caller keeps ownership of internalStream.
                UpgradedSslStream = new SslStream(internalStream, true, ValidateRemoteCertificate);
            }

            // Set after leaving the lock but before authentication starts, because the validation
            // callback reads TargetHost from it during the handshake.
            CurrentUpgradeParams = upgradeParams;

            try
            {
                

                // Only TLS 1.2 is offered, no client certificates are sent and revocation is not
                // checked; TargetHost must match the server certificate name for validation to
                // pass.
                await UpgradedSslStream.AuthenticateAsClientAsync(CurrentUpgradeParams.TargetHost, null, SslProtocols.Tls12, false);
                

                return UpgradedSslStream;
            }
            catch (IOException ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, 
                    "TlsUpgradeAsClient caught System.IO.IOException exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                // The callback records a certificate error even when it accepts the certificate,
                // so a failed handshake with a recorded error is reported as an untrusted
                // certificate rather than a generic failure.
                if (LastCertError != null)
                {
                    throw new UntrustedCertificateException(LastCertError);
                }
                throw new FailedSSLAuthentication();
            }
            catch (AuthenticationException ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, 
                    "TlsUpgradeAsClient caught System.Security.Authentication.AuthenticationException exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                if (LastCertError != null)
                {
                    throw new UntrustedCertificateException(LastCertError);
                }
                throw new FailedSSLAuthentication();
            }
            catch (Exception ex)
            {
                Log.WriteError(Logger.DefaultTestCorrelationID, 
                    "TlsUpgradeAsClient caught generic exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                if (LastCertError != null)
                {
                    throw new UntrustedCertificateException(LastCertError);
                }
                // Rethrow keeps the original stack when there was no certificate problem; only
                // IOException and AuthenticationException are turned into FailedSSLAuthentication.
                throw;
            }
        }


        /// <summary>
        /// Close the SslStream.
        /// </summary>
        public void Close()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TlsUpgradeProvider");
            }

            SslStream stream = null;

            lock (thisLock)
            {
                // A repeated Close is a no-op here, unlike TransportSSL.Close, which throws on a
                // second call.
                if (IsClosing)
                {
                    return;
                }
                IsClosing = true;

                stream = UpgradedSslStream;
            }

            if (stream != null)
            {
                // The stream is closed outside the lock so a slow close does not block other
                // callers; the reference is kept so Dispose can still dispose it.
                stream.Close();
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Validate remote certificate. 
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="certificate">Certificate to validate</param>
        /// <param name="chain">Certificate chain</param>
        /// <param name="sslPolicyErrors">Ssl policy errors.</param>
        /// <returns></returns>
        private bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // The callback runs during AuthenticateAsClientAsync, so CurrentUpgradeParams is
            // already set; certificate may be null when the server sends none, which would make
            // this line throw.
            Log.WriteInfo(
                Logger.DefaultTrxCorrelationID | Logger.DefaultTestCorrelationID, 
                "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}", sslPolicyErrors, certificate.Subject);

            // Reset last cret error.
            LastCertError = null;

            // Untrusted certificates are never allowed here and no per-call error policy is
            // passed, unlike the TransportSSL version.
            SSLCertificateValidation validation = new SSLCertificateValidation(false, null, CurrentUpgradeParams.TargetHost);
            SslException certError = null;

            // Validate certificate
            bool isValid = validation.ValidateRemoteCertificate(certificate, chain, sslPolicyErrors, out certError);

            // If have SslError during certificate validation - fill out the LastCertError. 
            // In that case - even if validation succeeded LastCertError is not null.
            if (certError != null)
            {
                X509Certificate2 cert = new X509Certificate2(certError.Certificate);
                ProxyEncodedCert encCert = new ProxyEncodedCert();
                encCert.Data = cert.Export(X509ContentType.Cert);
                encCert.Encoding = (uint)ProxyAllowedCertEncodings.DerEncoded;
                encCert.Name = cert.SubjectName.Name;
                encCert.Thumbprint = cert.GetCertHash();
                encCert.NotBefore = cert.NotBefore;
                encCert.NotAfter = cert.NotAfter;
                
                LastCertError = new ProxyCertError();
                LastCertError.Cert = encCert;
                // The action is always Allow; whether the connection continues depends only on
                // isValid, which is returned separately.
                LastCertError.Action = CertErrorAction.CertErrorActionAllow;
                LastCertError.Error = SslException.SslPolicyErrorsToHRESULT(certError.PolicyError);
            }

            return isValid;
        }


        /// <summary>
        /// Upgraded sslStream.
        /// </summary>
        private SslStream UpgradedSslStream { get; set; }

        /// <summary>
        /// Is instance disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Is in process of closing.
        /// </summary>
        private bool IsClosing { get; set; }
        
        /// <summary>
        /// Last Certificate Error
        /// </summary>
        private ProxyCertError LastCertError;

        /// <summary>
        /// Current upgrade paramaters.
        /// </summary>
        private TLSUpgradeParams CurrentUpgradeParams;

        #endregion

        #region IDisposable Implementation.

        /// <summary>
        /// Disposes of the instance.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Set before taking the lock, so a concurrent Close or upgrade that checks IsDisposed
            // afterwards throws rather than reaching the cleared stream.
            IsDisposed = true;

            bool needToClose = false;
            SslStream sslStream = null;


            lock (thisLock)
            {

                // Close already closed the stream if IsClosing was set, so this only closes it
                // when Close never ran; the stream is always disposed.
                needToClose = !IsClosing;
                IsClosing = true;
                sslStream = UpgradedSslStream;
                // Cleared under the lock so any later reader sees no stream, while the local copy
                // is released outside the lock.
                UpgradedSslStream = null;

            }



            // Close the connection outside the lock as it might take time to close.
            if (sslStream != null)
            {
                if (needToClose)
                {
                    sslStream.Close();
                }
                sslStream.Dispose();
            }
        }

        #endregion

        #region Private
        /// <summary>
        /// This lock object.
        /// </summary>
        private object thisLock = new object();

        #endregion


        #region Initialization

        /// <summary>
        /// Initialize the TlsUpgradeProvider by registering TlsUpgradeProviderFactory instance into the TransportManager.
        /// </summary>
        public static void Initialize()
        {
            // Create the factory.
            TlsUpgradeProviderFactory factory = new TlsUpgradeProviderFactory();
            
            // Register that factory in the TransportManager.
            TransportManager.Instance.RegisterTlsUpgradeProviderFactory(factory);
        }

        #endregion
        /// <summary>
        /// Instance logger with TlsUpgradeProvider instance name.
        /// </summary>
        private InstanceLogger Log
        {
            get
            {
                // Created lazily; two threads may each create one, which only costs an extra
                // wrapper.
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }

        /// <summary>
        /// Instance logger.
        /// </summary>
        private InstanceLogger instanceLogger;
    }
}
