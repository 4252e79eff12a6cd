/*
 * Turns raw certificate bytes into a GatewayStats block headed "SSL Certificate", with one item
 * per certificate property, numbered by sort order. Subclasses get a logging sink from the log
 * manager when they are built, and the certificate method uses it to record warnings when a
 * property cannot be read. A property that fails to read is logged and left out, while the
 * remaining items are still added.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Proxy.Entity.Web;
using Proxy.Interface.Log;

namespace Proxy.SDK
{
    /// <summary>
    /// The internal constructor means only types in this assembly, or assemblies it grants access
    /// to, can derive from this class.
    /// </summary>
    public abstract class HelperBase
    {
        /// <summary>
        /// Set once in the constructor, and only read after that.
        /// </summary>
        protected ISymeVio SymeVio { get; private set; }

        internal HelperBase()
        {
            SymeVio = Proxy.Log.LogManager.SymeVio;
        }

        /// <summary>
        /// If the bytes are not a valid certificate, the X509Certificate2 constructor throws;
        /// nothing here catches that, so the caller gets the exception.
        /// </summary>
        protected GatewayStats GenerateCertificateData(byte[] data)
        {
            var ret = new GatewayStats();
            var items = new GatewayStatsItemCollection();
            ret.DisplayHeader = true;
            ret.Header = "SSL Certificate";

            // With null input the result still carries its header and display flag, but the item
            // collection stays empty.
            if (data != null)
            {
                var cert = new X509Certificate2(data);

                // If reading Version fails, a warning is logged and sort order 1 is simply
                // missing; the rest of the items are still built.
                try
                {
                    items.Add(new GatewayStatsItem
                    {
                        SettingDescription = "Version",
                        SettingSortOrder = 1,
                        SettingValue = "V" + cert.Version.ToString()
                    });
                }
                catch (Exception ex)
                {
                    SymeVio.WriteWarning("Error reading certificate Verion, with error: " + ex.Message + Environment.NewLine + ex.StackTrace);
                }

                items.Add(new GatewayStatsItem
                {
                    SettingDescription = "Serial number",
                    SettingSortOrder = 2,
                    SettingValue = string.IsNullOrEmpty(cert.SerialNumber) ? string.Empty : cert.SerialNumber
                });

                // This item is skipped when the algorithm has no friendly name, so sort orders can
                // jump from 2 to 4.
                if (cert.SignatureAlgorithm != null
                    && !string.IsNullOrEmpty(cert.SignatureAlgorithm.FriendlyName))
                    items.Add(new GatewayStatsItem
                    {
                        SettingDescription = "Signature algorithm",
                        SettingSortOrder = 3,
                        SettingValue = cert.SignatureAlgorithm.FriendlyName
                    });

                items.Add(new GatewayStatsItem
                {
                    SettingDescription = "Issuer",
                    SettingSortOrder = 4,
                    SettingValue = !string.IsNullOrEmpty(cert.IssuerName.Name) ? cert.IssuerName.Name : string.Empty
                });

                // The "F" format is the full date and time pattern of the current culture, so the
                // text depends on the locale.
                try
                {
                    items.Add(new GatewayStatsItem
                    {
                        SettingDescription = "Valid from",
                        SettingSortOrder = 5,
                        SettingValue = cert.NotBefore.ToString("F")
                    });
                }
                catch (Exception ex)
                {
                    SymeVio.WriteWarning("Error reading certificate Valid From Date, with error: " + ex.Message + Environment.NewLine + ex.StackTrace);
                }

                try
                {
                    items.Add(new GatewayStatsItem
                    {
                        SettingDescription = "Valid to",
                        SettingSortOrder = 6,
                        SettingValue = cert.NotAfter.ToString("F")
                    });
                }
                catch (Exception ex)
                {
                    SymeVio.WriteWarning("Error reading certificate Valid To Date, with error: " + ex.Message + Environment.NewLine + ex.StackTrace);
                }

                items.Add(new GatewayStatsItem
                {
                    SettingDescription = "Subject",
                    SettingSortOrder = 7,
                    SettingValue = !string.IsNullOrEmpty(cert.IssuerName.Name)
                        ? cert.SubjectName.Name
                        : string.Empty
                });

                // The OID friendly name is the fallback: if reading the key throws, the empty
                // catch keeps this value. For a 2048-bit key whose exchange algorithm starts with
                // "RSA", the text becomes "RSA (2048 Bits)".
                string publickey = cert.PublicKey?.Oid?.FriendlyName;
                try
                {
                    if (cert.PublicKey.Key != null
                        && cert.PublicKey.Key.KeyExchangeAlgorithm != null)
                    {
                        publickey = (cert.PublicKey.Key.KeyExchangeAlgorithm.StartsWith("RSA")
                            ? "RSA"
                            : cert.PublicKey.Key.KeyExchangeAlgorithm) +
                            " (" + cert.PublicKey.Key.KeySize.ToString() + " Bits)";
                    }
                }
                catch (Exception) { }

                items.Add(new GatewayStatsItem { SettingDescription = "Public key", SettingSortOrder = 8, SettingValue = publickey });
                items.Add(new GatewayStatsItem { SettingDescription = "Thumbprint", SettingSortOrder = 9, SettingValue = cert.Thumbprint });
            }

            // Items are assigned even when no certificate was given, so callers get an empty
            // collection.
            ret.Items = items;
            return ret;

        }
    }
}
