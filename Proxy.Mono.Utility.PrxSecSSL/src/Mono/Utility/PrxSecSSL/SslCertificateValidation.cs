/*
 * Decides whether a server certificate in a TLS handshake is accepted, from the platform's policy
 * errors and three settings fixed at construction: a flag to allow untrusted certificates, an
 * optional per-certificate error action, and the host name. ValidateRemoteCertificate logs its
 * inputs and clears the not-available bit when a certificate is present. It then hands off either
 * to the macOS path, which asks the keychain first, or to the general path, which also inspects
 * chain statuses. Both paths try the same overrides in the same order: the allow flag, then
 * accept-any, then an exact thumbprint and error match. Every return sets the out SslException, on
 * success too, recording the certificate, chain and errors used.
 */
using System;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxSecCertificates;

namespace Proxy.Mono.Utility.PrxSecSSL
{
	public class SSLCertificateValidation
	{
		private InstanceLogger instanceLogger;

		/// <summary>
		/// Settings are stored as given; certErrorWithAction may be null, and both validation paths
		/// test CertErrorWithAction for null before reading it.
		/// </summary>
		public SSLCertificateValidation(bool allowUnstrustedCertificate, ProxyCertError certErrorWithAction, string hostName)
		{
			AllowUnstrustedCertificate = allowUnstrustedCertificate;
			CertErrorWithAction = certErrorWithAction;
			HostName = hostName;
		}

		public bool AllowUnstrustedCertificate { get; private set;}
		
        public ProxyCertError CertErrorWithAction { get; private set;}

		public string HostName { get; private set; }

		/// <summary>
		/// Creates the InstanceLogger on first access, bound to the shared Debug.Log and this
		/// instance, and keeps it in the field for later calls.
		/// </summary>
		private InstanceLogger Log
		{
			get { return ((instanceLogger != null) ? instanceLogger : (instanceLogger = new InstanceLogger(Debug.Log, this))); }
		}

		/// <summary>
		/// The out exception starts as null, but each path replaces it before returning, so callers
		/// receive an SslException whether the result is true or false.
		/// </summary>
		public bool ValidateRemoteCertificate(X509Certificate certificate,
											  X509Chain chain,
											  SslPolicyErrors sslPolicyErrors,
											  out SslException sslException)
		{
			sslException = null;

			Log.WriteInfo(4096ul, "ValidateRemoteCertificate Policy Error: {0}", sslPolicyErrors);

			Log.WriteInfo(4096ul, "ValidateRemoteCertificate Host Name: {0}, Allow Untrusted Certificate: {1}", HostName, AllowUnstrustedCertificate);

			if (certificate != null)
			{
				// A present certificate means the not-available bit no longer applies. Clearing it
				// keeps that bit out of the None test and the error-code match further on; for
				// example, NotAvailable|ChainErrors becomes ChainErrors alone.
				sslPolicyErrors &= ~SslPolicyErrors.RemoteCertificateNotAvailable;

				Log.WriteInfo(4096ul, "ValidateRemoteCertificate Certificate(subject: {0}, issuer: {1}, hash: {2}, expiration date: {3})",
					certificate.Subject, certificate.Issuer,
					certificate.GetCertHashString(), certificate.GetExpirationDateString());
			}

			if (CertErrorWithAction != null)
			{
				Log.WriteInfo(4096ul, "ValidateRemoteCertificate CertErrorWithAction(Certificate Name: {0}, Error: 0x{1:x8}, Action: {2})",
					(CertErrorWithAction.Cert != null) ? CertErrorWithAction.Cert.Name : "<none>",
					CertErrorWithAction.Error,
					CertErrorWithAction.Action);
			}

			// The macOS flag picks the path, and both paths receive the already adjusted error
			// set.
			return (OSX509Certificates.is_macosx
				? ValidateRemoteCertificateOSX(certificate, chain, sslPolicyErrors, out sslException)
				: ValidateRemoteCertificateAll(certificate, chain, sslPolicyErrors, out sslException));
		}

		private bool ValidateRemoteCertificateAll(X509Certificate certificate,
										 		  X509Chain chain,
										 		  SslPolicyErrors sslPolicyErrors,
										 		  out SslException sslException)
		{
			Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Policy Errors: {0}", sslPolicyErrors);

			sslException = null;

		    // With no policy errors the certificate is accepted at once, skipping the overrides
		    // and the chain checks.
		    if (sslPolicyErrors == SslPolicyErrors.None)
		    {
		        Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Certificate is trusted by SslPolicyErrors.None policy.");
		        sslException = new SslException(certificate, chain, SslPolicyErrors.None);
		        return true;
		    }

		    bool isTrusted = false;

		    // Overrides are tried in order and the first that applies wins; when the allow flag is
		    // set, CertErrorWithAction is never consulted.
		    if (AllowUnstrustedCertificate)
		    {
		        Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Certificate is trusted by AllowUnstrustedCertificate local policy.");
		        isTrusted = true;
		    }
			else if (CertErrorWithAction != null)
			{
				// certAcceptCertWithError needs three things to hold: the action itself, the
				// stored certificate's thumbprint bytes equal to this certificate's hash, and the
				// stored error equal to the code for the current errors. SslPolicyErrorsToHRESULT
				// tests chain errors before name mismatch. So ChainErrors|NameMismatch yields the
				// chain-errors code, and a stored name-mismatch code does not match it.
				if (CertErrorWithAction.Action == CertErrorAction.certAcceptAny)
				{
			        Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Certificate is trusted by CertErrorAction.certAcceptAny policy.");
			        isTrusted = true;
				}
				else if (CertErrorWithAction.Action == CertErrorAction.certAcceptCertWithError &&
						 CertErrorWithAction.Cert.Thumbprint.SequenceEqual(certificate.GetCertHash()) &&
						 CertErrorWithAction.Error == SslException.SslPolicyErrorsToHRESULT(sslPolicyErrors))
				{
			        Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Certificate is trusted by CertErrorAction.certAcceptCertWithError policy.");
			        isTrusted = true;
				}
			}

		    if (!isTrusted)
		    {
		        Log.WriteError(4096ul, "ValidateRemoteCertificateAll Certificate is not trusted.");

		        sslException = new SslException(certificate, chain, sslPolicyErrors);
		        return false;
		    }

		    // Even after an override accepted the certificate, this path requires the chain-errors
		    // bit; an error set holding only RemoteCertificateNameMismatch returns false here.
		    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == 0)
		    {
		        Log.WriteError(4096ul, "ValidateRemoteCertificateAll Certificate is not trusted because it has no SslPolicyErrors.RemoteCertificateChainErrors in it.");

		        sslException = new SslException(certificate, chain, sslPolicyErrors);
		        return false;
		    }

		    // If the chain or its status list is null, no status is inspected and the certificate
		    // is accepted below.
		    if (chain != null)
		    {
		        // If everything else is OK, filter only cert-chain error on self-signed certificates.

		        if (chain.ChainStatus != null)
		        {
		            foreach (X509ChainStatus chainStatus in chain.ChainStatus)
		            {
		                // Self-signed certs have UntrustedRoot set, but there's nothing you can do about
		                // them, so ignore such an error.
		                if ((certificate.Subject == certificate.Issuer) && (chainStatus.Status == X509ChainStatusFlags.UntrustedRoot))
		                    continue;

		                // Any remaining status other than NoError rejects the certificate, so an
		                // untrusted root still fails when the certificate's issuer differs from
		                // its subject.
		                if (chainStatus.Status != X509ChainStatusFlags.NoError)
		                {
		                    Log.WriteError(4096ul, "ValidateRemoteCertificateAll Certificate is not trusted because there are other errors in the certificate chain.");

		                    sslException = new SslException(certificate, chain, sslPolicyErrors);
		                    return false;
		                }
		            }
		        }
		    }

		    Log.WriteInfo(4096ul, "ValidateRemoteCertificateAll Certificate is trusted.");
	        // The success result still records the original non-empty error set, unlike the None
	        // case above.
	        sslException = new SslException(certificate, chain, sslPolicyErrors);
	        return true;
		}

		private bool ValidateRemoteCertificateOSX(X509Certificate certificate,
												  X509Chain chain,
												  SslPolicyErrors sslPolicyErrors,
												  out SslException sslException)
		{
			Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Policy Errors: {0}", sslPolicyErrors);

			sslException = null;

		    if (sslPolicyErrors == SslPolicyErrors.None)
		    {
		        Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted by SslPolicyErrors.None policy.");

		        sslException = new SslException(certificate, chain, SslPolicyErrors.None);
		        return true;
		    }

			// The keychain evaluates the chain for HostName before any local override is
			// considered.
			OSX509Certificates.SecTrustResult sslCertTrustResult = OSX509Certificates.TrustEvaluateSsl(chain, HostName);
			Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX OSX509Certificates.TrustEvaluateSsl() returns: {0}.", sslCertTrustResult);

			// Proceed or Unspecified counts as trusted by the system, and the recorded errors are
			// then reported as None even though the platform flagged some.
			if ((sslCertTrustResult == OSX509Certificates.SecTrustResult.Proceed) ||
				(sslCertTrustResult == OSX509Certificates.SecTrustResult.Unspecified))
			{
		        Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted by keychain.");

		        sslException = new SslException(certificate, chain, SslPolicyErrors.None);
		        return true;
			}

			// Uses the same override order as the general path, but with no chain-errors
			// requirement and no chain-status filtering, so a name mismatch alone can be accepted
			// here.
			bool isTrusted = false;

		    if (AllowUnstrustedCertificate)
		    {
		        Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted by AllowUnstrustedCertificate local policy.");

		        isTrusted = true;
		    }
			else if (CertErrorWithAction != null)
			{
				if (CertErrorWithAction.Action == CertErrorAction.certAcceptAny)
				{
			        Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted by CertErrorAction.certAcceptAny policy.");
			        isTrusted = true;
				}
				else if (CertErrorWithAction.Action == CertErrorAction.certAcceptCertWithError &&
						 CertErrorWithAction.Cert.Thumbprint.SequenceEqual(certificate.GetCertHash()) &&
						 CertErrorWithAction.Error == SslException.SslPolicyErrorsToHRESULT(sslPolicyErrors))
				{
			        Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted by CertErrorAction.certAcceptCertWithError policy.");
			        isTrusted = true;
				}
			}

			if (!isTrusted)
			{
		        Log.WriteError(4096ul, "ValidateRemoteCertificateOSX Certificate is not trusted.");

				sslException = new SslException(certificate, chain, sslPolicyErrors);
				return false;
			}
			else
			{
			    Log.WriteInfo(4096ul, "ValidateRemoteCertificateOSX Certificate is trusted.");

				sslException = new SslException(certificate, chain, sslPolicyErrors);
				return true;
			}
		}
	}
}
