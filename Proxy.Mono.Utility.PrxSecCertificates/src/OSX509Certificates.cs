/*
 * Asks the macOS Security framework to judge a certificate chain for an SSL server.
 * TrustEvaluateSsl turns each certificate's DER bytes into a SecCertificate, gathers them in a
 * CFArray with an SSL policy for the host, builds a SecTrust and evaluates it. Every
 * CoreFoundation object it creates is kept in a local and released in the finally block, whichever
 * way the method ends. is_macosx is decided once, by whether the Security framework file exists.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Proxy.Mono.Utility.PrxSecCertificates
{
	/// <summary>
	/// Evaluates a server certificate chain against the macOS keychain through the Security
	/// framework. Used only where is_macosx is true.
	/// </summary>
	public static class OSX509Certificates
	{
		const string SecurityLibrary = "/System/Library/Frameworks/Security.framework/Security";
		const string CoreFoundationLibrary = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

		/// <summary>
		/// SecTrustResultType, same values.
		/// </summary>
		public enum SecTrustResult
		{
			/// <summary>
			/// The order sets the values, starting at 0 for Invalid, and must match the numbers
			/// SecTrustEvaluate writes back.
			/// </summary>
			Invalid,
			Proceed,
			Confirm,
			Deny,
			Unspecified,
			RecoverableTrustFailure,
			FatalTrustFailure,
			ResultOtherError
		}

		/// <summary>
		/// Evaluated once, when the class is first used; where it is false the DllImport calls
		/// cannot load their library, and TrustEvaluateSsl's catch turns that into Deny.
		/// </summary>
		public static readonly bool is_macosx = File.Exists(SecurityLibrary);

		[DllImport(SecurityLibrary)]
		static extern IntPtr SecCertificateCreateWithData(IntPtr allocator, IntPtr cfData);

		[DllImport(SecurityLibrary)]
		static extern IntPtr SecPolicyCreateSSL(bool server, IntPtr cfStringHostname);

		[DllImport(SecurityLibrary)]
		static extern int SecTrustCreateWithCertificates(IntPtr certOrCertArray, IntPtr policies, out IntPtr trustRef);

		[DllImport(SecurityLibrary)]
		static extern int SecTrustEvaluate(IntPtr trust, out SecTrustResult result);

		[DllImport(CoreFoundationLibrary)]
		static extern IntPtr CFDataCreate(IntPtr allocator, byte[] bytes, IntPtr length);

		[DllImport(CoreFoundationLibrary)]
		static extern IntPtr CFArrayCreate(IntPtr allocator, IntPtr[] values, IntPtr numValues, IntPtr callBacks);

		[DllImport(CoreFoundationLibrary, CharSet = CharSet.Unicode)]
		static extern IntPtr CFStringCreateWithCharacters(IntPtr allocator, string str, IntPtr count);

		[DllImport(CoreFoundationLibrary)]
		static extern void CFRelease(IntPtr obj);

		/// <summary>
		/// Evaluates the chain (leaf first) for an SSL server named host. Any failure to build
		/// the evaluation counts as Deny.
		/// </summary>
		public static SecTrustResult TrustEvaluateSsl(X509Chain chain, string host)
		{
			// A missing or empty chain is denied without calling the framework.
			if (chain == null || chain.ChainElements.Count == 0)
				return SecTrustResult.Deny;

			int count = chain.ChainElements.Count;
			IntPtr[] certs = new IntPtr[count];
			IntPtr certArray = IntPtr.Zero;
			IntPtr hostString = IntPtr.Zero;
			IntPtr policy = IntPtr.Zero;
			IntPtr trust = IntPtr.Zero;

			try
			{
				for (int i = 0; i < count; i++)
				{
					byte[] raw = chain.ChainElements[i].Certificate.RawData;
					// The CFData is released straight after use, since only the certificate object
					// is kept.
					IntPtr data = CFDataCreate(IntPtr.Zero, raw, (IntPtr)raw.Length);
					certs[i] = SecCertificateCreateWithData(IntPtr.Zero, data);
					CFRelease(data);
					// A certificate the framework cannot parse denies the whole chain; the ones
					// already made are released in finally.
					if (certs[i] == IntPtr.Zero)
						return SecTrustResult.Deny;
				}

				// With null callbacks the array does not retain its elements, so each certificate
				// is released on its own in finally, after the array.
				certArray = CFArrayCreate(IntPtr.Zero, certs, (IntPtr)count, IntPtr.Zero);
				if (host != null)
					hostString = CFStringCreateWithCharacters(IntPtr.Zero, host, (IntPtr)host.Length);
				// With a null host, hostString stays zero and the policy is made without a name.
				policy = SecPolicyCreateSSL(true, hostString);

				// A nonzero status from either framework call gives Deny; the evaluated result is
				// returned only when both succeed.
				if (SecTrustCreateWithCertificates(certArray, policy, out trust) != 0)
					return SecTrustResult.Deny;

				SecTrustResult result;
				if (SecTrustEvaluate(trust, out result) != 0)
					return SecTrustResult.Deny;

				return result;
			}
			catch (Exception)
			{
				return SecTrustResult.Deny;
			}
			finally
			{
				// Released in reverse order of creation; each handle is tested for zero because an
				// early return or exception may leave later ones unmade.
				if (trust != IntPtr.Zero)
					CFRelease(trust);
				if (policy != IntPtr.Zero)
					CFRelease(policy);
				if (hostString != IntPtr.Zero)
					CFRelease(hostString);
				if (certArray != IntPtr.Zero)
					CFRelease(certArray);
				foreach (IntPtr cert in certs)
				{
					if (cert != IntPtr.Zero)
						CFRelease(cert);
				}
			}
		}
	}
}
