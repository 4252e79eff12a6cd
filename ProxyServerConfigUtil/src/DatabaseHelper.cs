/*
 * Reads and writes farm settings through one FarmDbInfo, built from the constructor's connection
 * parameters. It converts between that object's string-keyed and out-parameter calls and the
 * models in this namespace. On reads, optional PIM settings and an unreadable gateway certificate
 * become null rather than errors. On writes, values pass straight through after strings are parsed
 * to numbers.
 */
using System;
using System.Collections.Generic;
using ProxyDbHelper;
using PrxCertificateLib;
namespace ProxyServerConfigUtil
{
    public class DatabaseHelper
    {
        private FarmDbInfo _farmDbInfo;
        public DatabaseHelper(string dbInstanceName, string dbName, string sqlAuthentication, string username, string password)
        {
            _farmDbInfo = new FarmDbInfo(dbInstanceName, dbName, sqlAuthentication, username, password);
        }
        public List<PrxComponent> ReadComponents()
        {
            // Passes -1 where UpdatePrxComponent passes a parsed component number, and casts the
            // returned table to List<PrxComponent>.
            return (List<PrxComponent>)_farmDbInfo.GetComponentTable(-1);
        }
        public PIMSettingsModel ReadPIMSettingUrls()
        {
            PIMSettingsModel model = new PIMSettingsModel();
            // IdentityManagerRoot is read outside any try block, so a failure here reaches the
            // caller, unlike the three reads below.
            model.IdentityManagerRoot = _farmDbInfo.GetPIMSetting("IdentityManagerRoot");
            try
            {
                model.WebConsoleRootInternal = _farmDbInfo.GetPIMSetting("WebConsoleRootInternal");
            }
            catch (Exception)
            {
                // If table does not have this row then ignore this exception
            }
            try
            {
                model.WebConsoleRootExternal = _farmDbInfo.GetPIMSetting("WebConsoleRootExternal");
            }
            catch (Exception)
            {
                // If table does not have this row then ignore this exception
            }
            try
            {
                // TrustedDeviceList comes from the gateway settings, not the PIM settings; if that
                // read throws, the field stays null like the two URLs above.
                model.TrustedDeviceList = _farmDbInfo.GetGatewaySetting("TrustedDeviceList");
            }
            catch (Exception)
            {
            }
            return model;
        }
        public GatewayProtocol ReadGatewayProtocol(string protocol)
        {
            bool enabled;
            ushort port;
            int serverAccessMode;
            int serverAccessModeHost;
            string serverRestrictions;
            string serverRestrictionsHost;
            // Every field arrives through out parameters and is copied unchanged into a new
            // GatewayProtocol, so this method returns an object or throws, never null.
            _farmDbInfo.GetGatewayProtocolSetting(protocol, out enabled, out port, out serverAccessMode, out serverAccessModeHost, out serverRestrictions, out serverRestrictionsHost);
            return new GatewayProtocol
            {
                Enabled = enabled,
                Port = port,
                ServerAccessMode = serverAccessMode,
                ServerAccessModeHost = serverAccessModeHost,
                ServerRestrictions = serverRestrictions,
                ServerRestrictionsHost = serverRestrictionsHost
            };
        }
        public CertificateInfo ReadGatewayCertificate(string fqdn)
        {
            string sFqdn, sThumbprint;
            DateTime sCreationDate, sExpirationDate;
            string sPassword, sCertificateType;
            try
            {
                // The fqdn argument is not passed to this read; it is only compared with the
                // stored FQDN below, using ordinal, case-sensitive ==.
                _farmDbInfo.GetGatewayCertificate(out sFqdn, out sThumbprint, out sCreationDate, out sExpirationDate, out sPassword, out sCertificateType);
            }
            catch (Exception)
            {
                // Any exception from the read yields null, so callers have to check the result
                // before using it.
                return null;
            }
            // Only the FQDN, thumbprint, dates and type are read, so CommonName, FriendlyName and
            // Subject all repeat the FQDN, Issuer is empty and RawData is null; Convert.ToUInt32
            // throws FormatException if the stored type is not numeric.
            return new CertificateInfo
            {
                MatchingFQDN = sFqdn == fqdn,
                Thumbprint = sThumbprint,
                CommonName = sFqdn,
                FriendlyName = sFqdn,
                Subject = sFqdn,
                Issuer = "",
                NotBefore = sCreationDate,
                ExpirationDate = sExpirationDate,
                RawData = null,
                EncodingType = Convert.ToUInt32(sCertificateType)
            };
        }
        public void UpdatePrxComponent(string component, Guid worksationID, string machinename)
        {
            // int.Parse throws on a non-numeric component before any read. Each row whose
            // WorkstationId matches is renamed and written back separately, and nothing is written
            // when no row matches.
            List<PrxComponent> components = _farmDbInfo.GetComponentTable(int.Parse(component));
            foreach (PrxComponent prxComp in components)
            {
                if (prxComp.WorkstationId == worksationID)
                {
                    prxComp.ServerName = machinename;
                    _farmDbInfo.SetComponentTable(prxComp);
                }
            }
        }
        public void UpdatePIMSetting(string name, string value)
        {
            _farmDbInfo.SetPIMSetting(name, value);
        }
        public void UpdateGwsPortBinding(string protocol, string port)
        {
            _farmDbInfo.SetGatewayProtocolPort(protocol, int.Parse(port));
        }
        public void UpdateGwsCertficiateSelection(CertificateInfo certificate)
        {
            // The hex thumbprint becomes bytes, e.g. "0aff" gives {0x0A, 0xFF}, before it is
            // stored with the other fields; EncodingType is cast from uint to int.
            byte[] thumbprint = IISConfigHelper.ThumbprintStringToByteArray(certificate.Thumbprint);
            _farmDbInfo.SetGatewayCertificate(certificate.RawData, (int)certificate.EncodingType, certificate.CommonName, thumbprint, certificate.NotBefore, certificate.ExpirationDate);
        }
    }
}
