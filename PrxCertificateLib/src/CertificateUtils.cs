/*
 * Keeps certificates as files under one store folder and reads and writes them with BouncyCastle.
 * CreateSelfSignedCertificate makes an RSA key and certificate, then writes a password-less PFX
 * named by the lowercase thumbprint, and optionally a DER copy under Root. The lookup methods find
 * a file with PfxFile and parse it with ReadPfx. Describe turns a file into a CertificateInfo: it
 * checks dates, the key, server-authentication usage and host-name matching, and it checks trust
 * with IsTrusted, which walks issuers through the Root and My folders before falling back to the
 * system chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Proxy.Log;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace PrxCertificateLib
{
    /// <summary>
    /// The machine's certificates: the personal store ("My") that web sites and the gateway take
    /// their certificates from, and the trusted roots ("Root"). Mono's X509Store loses private keys
    /// and friendly names, so the store is a folder, PROXY_CERTSTORE or
    /// <CommonApplicationData>/proxy/certs: My/<thumbprint>.pfx (certificate, key, friendly name;
    /// no password: the folder's permissions guard it) and Root/<thumbprint>.cer. Certificates are
    /// made with BouncyCastle, as Mono can't make them.
    /// </summary>
    public class CertificateUtils
    {
        public enum ProviderType
        {
            MS_ENHANCED_PROV,
            XCN_PROV_RSA_AES
        }

        /// <summary>
        /// Every CertificateInfo from Describe gets this value as its EncodingType.
        /// </summary>
        const uint X509_ASN_ENCODING = 1;

        /// <summary>
        /// The environment variable wins whenever it is set. This method builds a path only;
        /// folders are created just before a write.
        /// </summary>
        static string StorePath(string StoreName)
        {
            string root = Environment.GetEnvironmentVariable("PROXY_CERTSTORE") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "proxy", "certs");
            return Path.Combine(root, StoreName);
        }

        /// <summary>
        /// Every certificate of the personal store; MatchingFQDN marks those whose common name or DNS
        /// names match Fqdn.
        /// </summary>
        public List<CertificateInfo> FindMatchingCertificates(string Fqdn)
        {
            List<CertificateInfo> found = new List<CertificateInfo>();
            // A missing store gives an empty list rather than an error, and files that Describe
            // cannot read are left out.
            if (Directory.Exists(StorePath("My")))
            {
                foreach (string file in Directory.GetFiles(StorePath("My"), "*.pfx"))
                {
                    CertificateInfo info = Describe(file, Fqdn);
                    if (info != null)
                    {
                        found.Add(info);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Null when the personal store has no certificate with this thumbprint.
        /// </summary>
        public CertificateInfo GetCertificateInfo(string Thumbprint)
        {
            // Lookup ignores the case of Thumbprint, since PfxFile lowercases it to match the
            // lowercase file names.
            string file = PfxFile(Thumbprint);
            return file == null ? null : Describe(file, null);
        }

        /// <summary>
        /// The certificate with its private key, or null when the store has none with this thumbprint.
        /// </summary>
        public X509Certificate2 GetCertificateX509(string Thumbprint)
        {
            string file = PfxFile(Thumbprint);
            // The empty password matches the empty one used when saving, and Exportable lets
            // callers export the key again.
            return file == null ? null : new X509Certificate2(File.ReadAllBytes(file), "", X509KeyStorageFlags.Exportable);
        }

        public bool IsCertificateSelfSigned(string Thumbprint)
        {
            string file = PfxFile(Thumbprint);
            // True only for a stored certificate whose issuer equals its subject and whose
            // signature verifies with its own key.
            return file != null && IsSelfSigned(ReadPfx(file).Certificate);
        }

        /// <summary>
        /// Makes an RSA key of KeyLength bits and a certificate for it, signed by itself, valid for
        /// ValidDays from now, for server authentication, with DnsNames as its subject alternative
        /// names; stores both in the personal store and, with AddToTrustedRoots, the certificate in
        /// the trusted roots. Returns the thumbprint, or "" when it fails.
        /// </summary>
        public string CreateSelfSignedCertificate(CERTENROLLLib.CX500DistinguishedName SubjectName, List<string> DnsNames, string FriendlyName,
            bool AddToTrustedRoots, ProviderType Provider, int KeyLength, int ValidDays)
        {
            try
            {
                LogManager.SymeVio.WriteInfo("Creating self-signed certificate {0} ({1}, {2} bits, {3} days)", SubjectName.Name, Provider, KeyLength, ValidDays);
                // One random source feeds key generation, the serial number, the signature and the
                // PFX encryption.
                SecureRandom random = new SecureRandom();
                RsaKeyPairGenerator keyGenerator = new RsaKeyPairGenerator();
                keyGenerator.Init(new KeyGenerationParameters(random, KeyLength));
                AsymmetricCipherKeyPair keys = keyGenerator.GenerateKeyPair();

                // The text name is parsed into DER by X500DistinguishedName, and those bytes are
                // read back as BouncyCastle's X509Name.
                X509Name name = X509Name.GetInstance(Asn1Object.FromByteArray(new X500DistinguishedName(SubjectName.Name).RawData));
                Org.BouncyCastle.X509.X509V3CertificateGenerator generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
                // The serial is random from 1 to long.MaxValue, so it is always positive and fits
                // in 63 bits.
                generator.SetSerialNumber(BigIntegers.CreateRandomInRange(BigInteger.One, BigInteger.ValueOf(long.MaxValue), random));
                // Issuer equals subject, and the key signs its own certificate below; together
                // these are what IsSelfSigned tests for.
                generator.SetIssuerDN(name);
                generator.SetSubjectDN(name);
                DateTime now = DateTime.UtcNow;
                generator.SetNotBefore(now);
                generator.SetNotAfter(now.AddDays(ValidDays));
                generator.SetPublicKey(keys.Public);
                // A critical BasicConstraints with cA false marks the certificate as unable to
                // sign other certificates.
                generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
                generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.KeyEncipherment));
                // Describe flags a certificate whose usage list lacks server authentication, so
                // this extension is what keeps the new certificate usable.
                generator.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth));
                // Without DNS names there is no alternative-name extension, and only the common
                // name can match a host later.
                if (DnsNames != null && DnsNames.Count > 0)
                {
                    generator.AddExtension(X509Extensions.SubjectAlternativeName, false,
                        new GeneralNames(DnsNames.Select(n => new GeneralName(GeneralName.DnsName, n)).ToArray()));
                }
                BcCertificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));
                // The thumbprint comes from X509Certificate2 over the DER bytes. It is lowercased
                // so it matches the file names and what PfxFile and Describe produce.
                string thumbprint = new X509Certificate2(certificate.GetEncoded()).Thumbprint.ToLowerInvariant();

                Pkcs12Store pfx = new Pkcs12StoreBuilder().Build();
                // The alias carries the friendly name. With none, the thumbprint is used instead,
                // and Describe turns that back into "".
                pfx.SetKeyEntry(string.IsNullOrEmpty(FriendlyName) ? thumbprint : FriendlyName, new AsymmetricKeyEntry(keys.Private),
                    new[] { new X509CertificateEntry(certificate) });
                Directory.CreateDirectory(StorePath("My"));
                using (FileStream stream = File.Create(Path.Combine(StorePath("My"), thumbprint + ".pfx")))
                {
                    pfx.Save(stream, new char[0], random);
                }
                // Root receives only the public certificate, never the key.
                if (AddToTrustedRoots)
                {
                    Directory.CreateDirectory(StorePath("Root"));
                    File.WriteAllBytes(Path.Combine(StorePath("Root"), thumbprint + ".cer"), certificate.GetEncoded());
                }
                LogManager.SymeVio.WriteInfo("Created certificate {0}", thumbprint);
                return thumbprint;
            }
            catch (Exception e)
            {
                // SubjectName is checked for null here because a null name would already have
                // thrown at the first log line.
                LogManager.SymeVio.WriteError("Failed to create a self-signed certificate for {0}", SubjectName == null ? null : SubjectName.Name);
                LogManager.SymeVio.WriteException(e);
                return "";
            }
        }

        /// <summary>
        /// Accounts here are not the system's: the grant is logged, and the store folder's
        /// permissions decide who reads the key. Throws when the certificate or its key is missing.
        /// </summary>
        public void SetPrivateKeyAccessRightReadForTheUser(string Thumbprint, string Account)
        {
            string file = PfxFile(Thumbprint);
            // ReadPfx runs before anything is logged, so an unreadable file throws from here too.
            if (file == null || ReadPfx(file).Key == null)
            {
                throw new Exception(string.Format("The certificate {0} or its private key is not in the store.", Thumbprint));
            }
            LogManager.SymeVio.WriteInfo("Read access to the private key of certificate {0} granted to {1}", Thumbprint, Account);
        }

        public void SetPrivateKeyAccessRightReadForTheIIS(string Thumbprint)
        {
            SetPrivateKeyAccessRightReadForTheUser(Thumbprint, "IIS_IUSRS");
        }

        /// <summary>
        /// The one entry ReadPfx picks from a PFX file; its alias becomes FriendlyName.
        /// </summary>
        class PfxEntry
        {
            public BcCertificate Certificate;
            public AsymmetricKeyParameter Key;
            public string FriendlyName;
        }

        static string PfxFile(string Thumbprint)
        {
            // An empty thumbprint yields no file, so every public lookup returns null or false for
            // it.
            if (string.IsNullOrEmpty(Thumbprint))
            {
                return null;
            }
            string file = Path.Combine(StorePath("My"), Thumbprint.ToLowerInvariant() + ".pfx");
            return File.Exists(file) ? file : null;
        }

        /// <summary>
        /// Picks the entry to report. The first alias is taken, and any later key entry replaces
        /// it, so the last key entry wins. For aliases "a" (certificate only) and "b" (key), "b" is
        /// chosen. With no key entries, the first alias is kept and Key stays null.
        /// </summary>
        static PfxEntry ReadPfx(string File)
        {
            Pkcs12Store pfx = new Pkcs12StoreBuilder().Build();
            using (FileStream stream = System.IO.File.OpenRead(File))
            {
                pfx.Load(stream, new char[0]);
            }
            PfxEntry entry = new PfxEntry();
            foreach (string alias in pfx.Aliases)
            {
                if (entry.Certificate == null || pfx.IsKeyEntry(alias))
                {
                    entry.Certificate = pfx.GetCertificate(alias).Certificate;
                    entry.Key = pfx.IsKeyEntry(alias) ? pfx.GetKey(alias).Key : null;
                    entry.FriendlyName = alias;
                }
            }
            return entry;
        }

        static bool IsSelfSigned(BcCertificate Certificate)
        {
            // Different names fail fast; otherwise the signature must verify with the
            // certificate's own public key, and a failure surfaces as an exception.
            if (!Certificate.SubjectDN.Equivalent(Certificate.IssuerDN))
            {
                return false;
            }
            try
            {
                Certificate.Verify(Certificate.GetPublicKey());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the certificate leads, through certificates of the store, to one of the trusted
        /// roots, or when the system's own chain check trusts it.
        /// </summary>
        static bool IsTrusted(BcCertificate Certificate, X509Certificate2 Certificate2)
        {
            // Both folders are read again on every call. Personal certificates serve as possible
            // intermediates between a certificate and a root.
            List<BcCertificate> roots = ReadFolder("Root", "*.cer", f => new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(File.ReadAllBytes(f)));
            List<BcCertificate> issuers = roots.Concat(ReadFolder("My", "*.pfx", f => ReadPfx(f).Certificate)).ToList();
            BcCertificate current = Certificate;
            // Following at most ten issuers stops chains of certificates that name each other from
            // looping forever.
            for (int depth = 0; depth < 10; depth++)
            {
                // Reaching any Root certificate, including the starting one, counts as trusted.
                if (roots.Contains(current))
                {
                    return true;
                }
                // An issuer must differ from the current certificate, carry the name it cites and
                // verify its signature. A self-signed certificate outside Root therefore ends the
                // walk at once.
                BcCertificate issuer = issuers.FirstOrDefault(c => !c.Equals(current) && c.SubjectDN.Equivalent(current.IssuerDN) && Verifies(current, c));
                if (issuer == null)
                {
                    break;
                }
                current = issuer;
            }
            using (X509Chain chain = new X509Chain())
            {
                // Revocation is not checked, so no revocation lists are needed for the system
                // chain to build.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                return chain.Build(Certificate2);
            }
        }

        static bool Verifies(BcCertificate Certificate, BcCertificate Issuer)
        {
            try
            {
                Certificate.Verify(Issuer.GetPublicKey());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static List<T> ReadFolder<T>(string StoreName, string Pattern, Func<string, T> Read)
        {
            string folder = StorePath(StoreName);
            // A missing folder gives an empty list, and an exception from Read reaches the caller.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, Pattern).Select(Read).ToList() : new List<T>();
        }

        /// <summary>
        /// A DNS name matches ignoring case; "*.example.com" matches one label in its place.
        /// </summary>
        static bool NameMatches(string Name, string Fqdn)
        {
            // With a null Fqdn nothing matches, so GetCertificateInfo always reports MatchingFQDN
            // false.
            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Fqdn))
            {
                return false;
            }
            if (Name.StartsWith("*."))
            {
                // For "*.example.com" and "host.example.com", dot is 4, and ".example.com" equals
                // ".example.com". "a.b.example.com" compares ".b.example.com" and fails, so the
                // wildcard covers exactly one label; a leading dot makes dot 0 and never matches.
                int dot = Fqdn.IndexOf('.');
                return dot > 0 && string.Equals(Name.Substring(1), Fqdn.Substring(dot), StringComparison.OrdinalIgnoreCase);
            }
            return string.Equals(Name, Fqdn, StringComparison.OrdinalIgnoreCase);
        }

        static CertificateInfo Describe(string File, string Fqdn)
        {
            PfxEntry entry;
            try
            {
                // Only a file that cannot be read is dropped with null; every check after this
                // reports problems as text.
                entry = ReadPfx(File);
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteWarning("Can't read certificate file {0}: {1}", File, e.Message);
                return null;
            }
            BcCertificate certificate = entry.Certificate;
            X509Certificate2 x509 = new X509Certificate2(certificate.GetEncoded());
            CertificateInfo info = new CertificateInfo();
            info.Thumbprint = x509.Thumbprint.ToLowerInvariant();
            info.CommonName = x509.GetNameInfo(X509NameType.SimpleName, false);
            // An alias equal to the thumbprint means no friendly name was given when the
            // certificate was made.
            info.FriendlyName = entry.FriendlyName == info.Thumbprint ? "" : entry.FriendlyName;
            info.Subject = x509.Subject;
            info.Issuer = x509.Issuer;
            info.NotBefore = x509.NotBefore;
            info.ExpirationDate = x509.NotAfter;
            info.RawData = x509.RawData;
            info.EncodingType = X509_ASN_ENCODING;
            info.HasPrivateKey = entry.Key != null;

            // The common name is tried along with each DNS alternative name; BouncyCastle lists
            // each alternative name as a pair of type and value.
            List<string> dnsNames = new List<string> { info.CommonName };
            ICollection alternativeNames = certificate.GetSubjectAlternativeNames();
            if (alternativeNames != null)
            {
                foreach (IList alternativeName in alternativeNames)
                {
                    if ((int)alternativeName[0] == GeneralName.DnsName)
                    {
                        dnsNames.Add((string)alternativeName[1]);
                    }
                }
            }
            info.MatchingFQDN = dnsNames.Any(n => NameMatches(n, Fqdn));

            List<string> errors = new List<string>();
            // X509Certificate2 gives NotBefore and NotAfter in local time, so they are compared
            // with local now.
            DateTime now = DateTime.Now;
            if (now < info.NotBefore)
            {
                errors.Add(string.Format("The certificate is not valid before {0}.", info.NotBefore));
            }
            if (now > info.ExpirationDate)
            {
                errors.Add(string.Format("The certificate expired on {0}.", info.ExpirationDate));
            }
            // Captured before the key and usage checks, so inDate reflects only the dates.
            bool inDate = errors.Count == 0;
            if (!info.HasPrivateKey)
            {
                errors.Add("The certificate has no private key.");
            }
            IList usages = certificate.GetExtendedKeyUsage();
            // A certificate with no extended key usage extension passes this check.
            if (usages != null && !usages.Contains(KeyPurposeID.IdKPServerAuth.Id))
            {
                errors.Add("The certificate is not meant for server authentication.");
            }
            bool trusted = IsTrusted(certificate, x509);
            // Valid needs in-date and trusted and ignores the key and usage. CanBeUsed needs
            // in-date, a key and server usage, and ignores trust. A current self-signed
            // certificate with its key but missing from Root gives Valid false and CanBeUsed true.
            info.Valid = inDate && trusted;
            info.CanBeUsed = errors.Count == 0;
            info.ValidationStatusOnlyErrors = string.Join("\n", errors);
            List<string> status = new List<string>(errors);
            if (!trusted)
            {
                // The trust message goes only into ValidationStatus, never into
                // ValidationStatusOnlyErrors.
                status.Add(IsSelfSigned(certificate) ? "The certificate is self-signed and not among the trusted roots." : "The certificate's chain does not end in a trusted root.");
            }
            info.ValidationStatus = status.Count == 0 ? "The certificate is valid." : string.Join("\n", status);
            return info;
        }
    }
}
