/*
 * Carries the outcome of a certificate check (certificate, chain and policy errors, with the
 * errors' text as the message) and maps an error set to a single integer code.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Proxy.Mono.Utility.PrxSecSSL
{
	public class SslException : Exception
	{
		public SslException(X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
			: base(policyErrors.ToString())
		{
			Certificate = certificate;
			Chain = chain;
			PolicyError = policyErrors;
		}

		public X509Certificate Certificate { get; private set;}
		
		public X509Chain Chain { get; private set;}
		
		public SslPolicyErrors PolicyError { get; private set;}

		/// <summary>
		/// Returns 0 for None, otherwise one fixed code per bit, tested in the order not-available,
		/// chain errors, name mismatch. A combined set therefore maps to its first matching bit,
		/// and any other value gets the last code.
		/// </summary>
		public static int SslPolicyErrorsToHRESULT(SslPolicyErrors policyErrors)
		{
			if (policyErrors == SslPolicyErrors.None)
				return 0;

			if ((policyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
				return unchecked((int)0xC004C02D);

			if ((policyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
				return unchecked((int)0xC004C02F);

			if ((policyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
				return unchecked((int)0xC004C02E);

			return unchecked((int)0xC004C030);
		}
	}
}
