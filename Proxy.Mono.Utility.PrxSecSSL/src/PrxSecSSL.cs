/*
 * Decides whether a server certificate offered during an SSL handshake is accepted, by combining
 * the platform's policy-error flags with settings held per instance. SSLCertificateValidation
 * stores an allow-any flag, an optional ProxyCertError with a stored action, and a host name.
 * ValidateRemoteCertificate logs its inputs, then hands off to a macOS path that asks the keychain
 * through OSX509Certificates.TrustEvaluateSsl, or to a general path that walks the X509Chain
 * statuses. Both paths return a bool and always set an SslException describing the certificate,
 * the chain and the flags, whether the certificate was accepted or not.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using System.Linq;
using Proxy.Mono.Utility.PrxSecCertificates;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


namespace Proxy
{
	/// <summary>
	/// Holds one shared Logger for the "PrxSecSSL" category; the Log property of each
	/// SSLCertificateValidation wraps it in an InstanceLogger.
	/// </summary>
	internal static class Debug
	{
		public static Logger Log = new Logger("PrxSecSSL");
	}
}

namespace Proxy.Mono.Utility.PrxSecSSL
{
	/// <summary>
	/// The message is the flags' ToString, for example "RemoteCertificateChainErrors", and the
	/// flags stay available through PolicyError.
	/// </summary>
	public class SslException : Exception
	{
		public SslException(X509Certificate certificate,
		                    X509Chain chain,
		                    SslPolicyErrors policyErrors)
		:base(policyErrors.ToString())
		{
			this.Certificate = certificate;
			this.Chain = chain;
			this.PolicyError = policyErrors;
		}
		
		public X509Certificate Certificate { get; private set; }
		public X509Chain Chain { get; private set; }
		public SslPolicyErrors PolicyError {get; private set;}
		
		/// <summary>
		/// Reduces a flag set to one code, checked in a fixed priority: NotAvailable, then
		/// ChainErrors, then NameMismatch, with a final code for any other nonzero set. For
		/// example, ChainErrors|NameMismatch yields the ChainErrors code, so a stored error
		/// recorded for NameMismatch alone will not equal it. None gives 0.
		/// </summary>
		public static int SslPolicyErrorsToHRESULT (SslPolicyErrors policyErrors)
		{
			if (policyErrors == SslPolicyErrors.None)
				return 0;
			
			if (((int)policyErrors & (int)SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
				return unchecked((int)0xC004C02D);
			
			if (((int)policyErrors & (int)SslPolicyErrors.RemoteCertificateChainErrors) != 0)
				return unchecked((int)0xC004C02F);
			
			if (((int)policyErrors & (int)SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
				return unchecked((int)0xC004C02E);
			
			return unchecked((int)0xC004C030);
		}
	}
	
	public class SSLCertificateValidation
	{
		
		/// <summary>
		/// Only stores the values; nothing is validated until ValidateRemoteCertificate is called.
		/// </summary>
		public SSLCertificateValidation (bool allowUnstrustedCertificate, ProxyCertError certErrorWithAction, string hostName)
		{
			this.AllowUnstrustedCertificate = allowUnstrustedCertificate;
			this.CertErrorWithAction = certErrorWithAction;
			this.HostName = hostName;
		}
		
		public bool ValidateRemoteCertificate (X509Certificate certificate,
		                                       X509Chain chain,
		                                       SslPolicyErrors sslPolicyErrors,
		                                       out SslException sslException)
		{
			sslException = null;
			
			Log.WriteInfo (4096UL, "ValidateRemoteCertificate Policy Error: {0}", sslPolicyErrors);
			
			Log.WriteInfo (4096UL, "ValidateRemoteCertificate Host Name: {0}, Allow Untrusted Certificate: {1}", this.HostName, this.AllowUnstrustedCertificate);
			
			// Without clearing this bit, NotAvailable would come first in SslPolicyErrorsToHRESULT
			// and hide the chain or name errors, so a certAcceptCertWithError rule could never
			// match a certificate that is actually present.
			if (certificate != null) {
				
				//Clear the RemoteCertificateNotAvailable bit since a certificate is present.
				sslPolicyErrors &= (~SslPolicyErrors.RemoteCertificateNotAvailable);
				
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificate Certificate(subject: {0}, issuer: {1}, hash: {2}, expiration date: {3})",
				               certificate.Subject,
				               certificate.Issuer,
				               certificate.GetCertHashString (),
				               certificate.GetExpirationDateString ());
			}
			
			if (CertErrorWithAction != null) {
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificate CertErrorWithAction(Certificate Name: {0}, Error: 0x{1:x8}, Action: {2})",
				               CertErrorWithAction.Cert != null ? CertErrorWithAction.Cert.Name : "<none>",
				               CertErrorWithAction.Error,
				               CertErrorWithAction.Action);
			}
			
			// Both paths receive the adjusted flags, not the ones the caller passed in.
			if (OSX509Certificates.is_macosx)
				return ValidateRemoteCertificateOSX (certificate, chain, sslPolicyErrors, out sslException);
			else
				return ValidateRemoteCertificateAll (certificate, chain, sslPolicyErrors, out sslException);
		}
	
		//https://developer.apple.com/library/mac/documentation/NetworkingInternet/Conceptual/NetworkingTopics/Articles/OverridingSSLChainValidationCorrectly.html
		bool ValidateRemoteCertificateAll (X509Certificate certificate,
		                                   X509Chain chain,
		                                   SslPolicyErrors sslPolicyErrors,
		                                   out SslException sslException)
		{
			// General path. No errors means immediate acceptance. Otherwise an override must
			// apply: AllowUnstrustedCertificate, certAcceptAny, or certAcceptCertWithError. After
			// an override, the flags must include chain errors and every chain status must pass.
			Log.WriteInfo (4096UL, "ValidateRemoteCertificateAll Policy Errors: {0}", sslPolicyErrors);
			
			sslException = null;
			
			// Accept if no error occurs
			if (sslPolicyErrors == SslPolicyErrors.None) {
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificateAll Certificate is trusted by SslPolicyErrors.None policy.");
				
				sslException = new SslException (certificate, chain, SslPolicyErrors.None);
				
				return true;
			}
			
			bool retVal = false;
			
			//Accept if untrusted certificates are allowed.
			if (this.AllowUnstrustedCertificate) {
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificateAll Certificate is trusted by AllowUnstrustedCertificate local policy.");
				retVal = true;
			} else
			if (this.CertErrorWithAction != null) {
				// ignore all cert errors and trust this cert.
				if (this.CertErrorWithAction.Action == CertErrorAction.certAcceptAny) {
					Log.WriteInfo (4096UL,
					               "ValidateRemoteCertificateAll Certificate is trusted by CertErrorAction.certAcceptAny policy.");
					retVal = true;
				} else
				if (this.CertErrorWithAction.Action == CertErrorAction.certAcceptCertWithError) {
					// Both conditions must hold. The stored thumbprint must match the certificate
					// hash byte for byte, and the stored Error must equal the HRESULT of the
					// current flags.
					if (this.CertErrorWithAction.Cert.Thumbprint.SequenceEqual (
						certificate.GetCertHash ()) &&
					    this.CertErrorWithAction.Error == SslException.SslPolicyErrorsToHRESULT (
						    sslPolicyErrors)) {
						Log.WriteInfo (4096UL,
						               "ValidateRemoteCertificateAll Certificate is trusted by CertErrorAction.certAcceptCertWithError policy.");
						retVal = true;
					}
				}
			}
			
			// If no override applied, the certificate is rejected and the exception carries the
			// current flags.
			if (!retVal) {
				Log.WriteError (4096UL,
				                "ValidateRemoteCertificateAll Certificate is not trusted.");
				
				sslException = new SslException (certificate, chain, sslPolicyErrors);
				
				return false;
			}
			
			// Even after an override, a flag set without RemoteCertificateChainErrors is rejected
			// here. For example, NameMismatch alone returns false even when
			// AllowUnstrustedCertificate is set.
			if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == 0) {
				Log.WriteError (4096UL,
				                "ValidateRemoteCertificateAll Certificate is not trusted because it has no SslPolicyErrors.RemoteCertificateChainErrors in it.");
				
				sslException = new SslException (certificate, chain, sslPolicyErrors);
				
				return false;
			}
			
			// When the chain or its status array is null, the loop is skipped and the certificate
			// is accepted. A certificate counts as self-signed only when its Subject string equals
			// its Issuer string. For such a certificate, UntrustedRoot is skipped. Any other
			// status that is not NoError returns false at the first one found.
			if (chain != null && chain.ChainStatus != null) {
				foreach (X509ChainStatus status in chain.ChainStatus) {
					if ((certificate.Subject == certificate.Issuer) &&
					    (status.Status == X509ChainStatusFlags.UntrustedRoot)) {
						// Self-signed certificates with an untrusted root are valid. 
						continue;
					
					} else 
					if (status.Status != X509ChainStatusFlags.NoError) {
						// If there are any other errors in the certificate chain, the certificate is invalid,
						// so the method returns false.
						Log.WriteError (4096UL,
						                "ValidateRemoteCertificateAll Certificate is not trusted because there are other errors in the certificate chain.");
						sslException = new SslException (certificate, chain, sslPolicyErrors);
						
						return false;
						
					}
				}
			}
			
			Log.WriteInfo (4096UL, "ValidateRemoteCertificateAll Certificate is trusted.");
			
			// Acceptance after an override still returns an exception holding the flags that were
			// overridden, so the caller can inspect them.
			sslException = new SslException (certificate, chain, sslPolicyErrors);
			
			return true;
			
		}
		
		bool ValidateRemoteCertificateOSX (X509Certificate certificate,
		                                   X509Chain chain,
		                                   SslPolicyErrors sslPolicyErrors,
		                                   out SslException sslException)
		{
			// macOS path. The keychain evaluates the chain against HostName first, and Proceed or
			// Unspecified accepts with flags reported as None. Other results fall through to the
			// same override rules as the general path, without the chain-errors requirement or the
			// status loop.
			Log.WriteInfo (4096UL, "ValidateRemoteCertificateOSX Policy Errors: {0}", sslPolicyErrors);
			
			sslException = null;
			
			// Accept if no error occurs
			if (sslPolicyErrors == SslPolicyErrors.None) {
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificateOSX Certificate is trusted by SslPolicyErrors.None policy.");
				
				sslException = new SslException (certificate, chain, SslPolicyErrors.None);
				
				return true;
			}
			
			// This call runs only when some flag is set. A certificate with no errors never
			// reaches the keychain.
			var result = OSX509Certificates.TrustEvaluateSsl (chain, this.HostName);
			
			Log.WriteInfo (4096UL,
			               "ValidateRemoteCertificateOSX OSX509Certificates.TrustEvaluateSsl() returns: {0}.", result);
			
			if (result == OSX509Certificates.SecTrustResult.Proceed ||
			                result == OSX509Certificates.SecTrustResult.Unspecified) {
				// The keychain evaluation accepted the certificate.
				
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificateOSX Certificate is trusted by keychain.");
				
				sslException = new SslException (certificate, chain, SslPolicyErrors.None);
				
				return true;
			}
			
			
			bool retVal = false;
			
			//Accept if untrusted certificates are allowed.
			if (this.AllowUnstrustedCertificate) {
				Log.WriteInfo (4096UL,
				               "ValidateRemoteCertificateOSX Certificate is trusted by AllowUnstrustedCertificate local policy.");
				retVal = true;
			} else
			if (this.CertErrorWithAction != null) {
				// ignore all cert errors and trust this cert.
				if (this.CertErrorWithAction.Action == CertErrorAction.certAcceptAny) {
					Log.WriteInfo (4096UL,
					               "ValidateRemoteCertificateOSX Certificate is trusted by CertErrorAction.certAcceptAny policy.");
					
					retVal = true;
				} else
				if (this.CertErrorWithAction.Action == CertErrorAction.certAcceptCertWithError) {
					if (this.CertErrorWithAction.Cert.Thumbprint.SequenceEqual (
							certificate.GetCertHash ()) &&
					    this.CertErrorWithAction.Error == SslException.SslPolicyErrorsToHRESULT (
							sslPolicyErrors)) {
						
						Log.WriteInfo (4096UL,
						               "ValidateRemoteCertificateOSX Certificate is trusted by CertErrorAction.certAcceptCertWithError policy.");
						
						retVal = true;
					}
				}
			}
			
			// No override matched, so the keychain rejection stands and the current flags are
			// reported.
			if (!retVal) {
				Log.WriteError (4096UL,
				                "ValidateRemoteCertificateOSX Certificate is not trusted.");
				
				sslException = new SslException (certificate, chain, sslPolicyErrors);
				
				return false;
			}
			
			Log.WriteInfo (4096UL, "ValidateRemoteCertificateOSX Certificate is trusted.");
			
			// The accepted result still reports the original flags, unlike the keychain case
			// above, which reports None.
			sslException = new SslException (certificate, chain, sslPolicyErrors);
			
			return true;
		}
		
		/// <summary>
		/// These three properties are set only by the constructor and stay fixed for the lifetime
		/// of the instance.
		/// </summary>
		public bool AllowUnstrustedCertificate {get; private set;}
		
		public ProxyCertError CertErrorWithAction {get; private set;}
		
		public string HostName {get; private set;}
		
		/// <summary>
		/// Created on first access to Log and then reused, so each validation instance tags its
		/// messages through one InstanceLogger bound to itself.
		/// </summary>
		InstanceLogger instanceLogger = null;
		InstanceLogger Log
		{
			get
			{
				if (instanceLogger == null)
					instanceLogger = new InstanceLogger(Debug.Log, this);
				
				return instanceLogger;
			}
		}
	}
}
