using System;
using System.Collections.Generic;

using PrxCertificateLib;
using Microsoft.Win32;

namespace ServerConfigCheck
{
    /// <summary>
    /// Class used to request a change to the configuration.
    /// This base class has an attribute to turn the change on or off
    /// and an ExecuteChange method.  ToString is used to create a description
    /// of this change, and the TypeDescription property is used as
    /// kind of change being requested.
    /// </summary>
    public class ChangeRequest
    {
        /// <summary>
        /// Set to true by the base constructor, so every request starts switched on. ExecuteChange
        /// never reads this flag.
        /// </summary>
        public Boolean enabled;
        public ChangeRequest()                                    { enabled = true; }
        public virtual String TypeDescription { get { return "Unknown"; } }

        // Execute the change request
        public virtual void ExecuteChange()
        {
            // Every concrete request must override this. Calling the base version always throws.
            throw new System.Exception("base ChangeRequest does not implement an Exexcute method");
        }
    }

    /// <summary>
    /// Change Request to update a prx_component entry.
    /// </summary>
    class ChangeRequest_UpdatePrxComponent : ChangeRequest
    {
        private String component;           // GWS, WEB, PIM
        private Guid   wksID;
        private String machinename;

        public ChangeRequest_UpdatePrxComponent(String _component, Guid _wksID, String _machinename)
        {
            component   = _component;
            wksID       = _wksID;
            machinename = _machinename;
        }

        public override String TypeDescription { get { return "Database"; } }

        public override String ToString()
        {
            return String.Format("{0} machine name will be set to '{1}'", ComponentCodeToDescription(component), machinename);
        }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            // Every request runs through GlobalState._proposedConfiguration.manager, so the
            // proposed configuration must be assigned before any ExecuteChange is called.
            GlobalState._proposedConfiguration.manager.UpdatePrxComponent(component, wksID, machinename);
        }

        private String ComponentCodeToDescription(String type)
        {
            // Only the codes "0", "1" and "2" have names. Any other code still yields "Unknown"
            // rather than throwing, so ToString cannot fail on a bad code.
            if      (type == "0")       return "Gateway Server";
            else if (type == "1")       return "Web Console";
            else if (type == "2")       return "Identity Manager";
            else                        return "Unknown";
        }

    }

    //
    // Change request to edit a PIM_SETTINGS item.
    //
    class ChangeRequest_UpdatePIMSetting : ChangeRequest
    {
        private String  name;
        private String  value;

        public ChangeRequest_UpdatePIMSetting(String _name, String _value)
        {
            name    = _name;
            value   = _value;
        }

        public override String TypeDescription { get { return "Database"; } }

        public override String ToString() { return String.Format("Setting '{0}' will be set to '{1}'", name, value); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            GlobalState._proposedConfiguration.manager.UpdatePIMSetting(name, value);
        }
    }


    /// <summary>
    /// Change Request to add or remove an IIS HTTPS binding on the prx web console site.
    /// </summary>
    class ChangeRequest_ChangeIISBinding : ChangeRequest
    {
        private String  op;         // Add or Remove for now
        private String  port;
        private String  certThumbprint;

        public ChangeRequest_ChangeIISBinding(String _op, String _port, CertificateInfo _cert = null)
        {
            op              = _op;
            port            = _port;
            // Only the thumbprint is kept. A Remove request needs no certificate, so _cert may be
            // null, and the thumbprint is then null.
            certThumbprint  = (_cert != null) ? _cert.Thumbprint : null;

            // The check runs at construction, so an unsupported operation throws before the
            // request can be listed. ExecuteChange then only ever sees "Add" or "Remove".
            if (op != "Add" && op != "Remove")
                throw new System.Exception("ChangeRequest_ChangeIISBinding supports operations 'Add' and 'Remove' only");
        }

        public override String TypeDescription { get { return "IIS Binding"; } }

        public override String ToString() { return String.Format("{0} binding on IIS port {1}", op, port); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            if (op == "Add")
            {
                GlobalState._proposedConfiguration.manager.AddWebSiteBinding(GlobalState._proposedConfiguration.actualWebSite, port, certThumbprint);
            }
            else if (op == "Remove")
            {
                GlobalState._proposedConfiguration.manager.RemoveWebSiteBinding(GlobalState._proposedConfiguration.actualWebSite, port);
            }
        }
    }


    /// <summary>
    /// Change Request to set the Gateway Server SSL listening port.
    /// </summary>
    class ChangeRequest_ChangeGWSBinding : ChangeRequest
    {
        private String  port;

        public ChangeRequest_ChangeGWSBinding(String _port)
        {
            port = _port;
        }

        public override String TypeDescription { get { return "GWS SSL Port"; } }

        public override String ToString() { return String.Format("Gateway Server SSL listening port is {0}", port); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            GlobalState._proposedConfiguration.manager.UpdateGwsPortBinding("SSL", port);
        }
    }

    /// <summary>
    /// Change Request to alter the IIS Proxy website bindings certificate for HTTPS
    /// </summary>
    class ChangeRequest_ChangeIISCertificate : ChangeRequest
    {
        private CertificateInfo cert;
        private String          port;

        public ChangeRequest_ChangeIISCertificate(CertificateInfo _cert, String _port)
        {
            cert    = _cert;
            port    = _port;
        }

        public override String TypeDescription { get { return "IIS Certificate"; } }

        /// <summary>
        /// This dereferences cert, so a request built with a null certificate throws here when it
        /// is listed, not only when it is executed.
        /// </summary>
        public override String ToString() { return String.Format("Select certificate '{0}' ({1}) on IIS port {2}", cert.CommonName, cert.FriendlyName, port); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            GlobalState._proposedConfiguration.manager.AlterWebSiteBinding(GlobalState._proposedConfiguration.actualWebSite, port, cert);
        }
    }

    /// <summary>
    /// Change Request to alter the Gateway Server certificate used
    /// </summary>
    class ChangeRequest_ChangeGWSCertificate : ChangeRequest
    {
        private CertificateInfo cert;
        public ChangeRequest_ChangeGWSCertificate(CertificateInfo _cert)
        {
            cert = _cert;
        }

        public override String TypeDescription { get { return "GWS Certificate"; } }

        public override String ToString() { return String.Format("Select certificate '{0}' ({1}) into Gateway Server", cert.CommonName, cert.FriendlyName); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            // Read access to the private key is granted to the gateway service account before the
            // certificate is selected. Otherwise the service could be pointed at a key it cannot
            // open.
            CertificateUtils ctUtils = new CertificateUtils();
            ctUtils.SetPrivateKeyAccessRightReadForTheUser(cert.Thumbprint, GlobalState._proposedConfiguration.gwsServiceAccount);
            GlobalState._proposedConfiguration.manager.UpdateGwsCertficiateSelection(cert);
        }
    }

    /// <summary>
    /// Change Request to write a registry value
    /// </summary>
    class ChangeRequest_WriteRegistryValue : ChangeRequest
    {
        private String key;
        private String name;
        private String value;
        Microsoft.Win32.RegistryValueKind type;

        public ChangeRequest_WriteRegistryValue(String _key, String _name, String _value)
        {
            key     = _key;
            name    = _name;
            value   = _value;
            type    = Microsoft.Win32.RegistryValueKind.String;
        }

        public ChangeRequest_WriteRegistryValue(String _key, String _name, String _value, Microsoft.Win32.RegistryValueKind _type)
        {
            key     = _key;
            name    = _name;
            value   = _value;
            type    = _type;
        }

        public override String TypeDescription { get { return "Registry"; } }

        public override String ToString() { return String.Format("Registry name/value pair [{0}]=[{1}] in '{2}'", name, value, key); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            // DWord values are stored as Int32, so the string is parsed first. A non-numeric value
            // throws FormatException, and one outside the Int32 range throws OverflowException,
            // before anything is written. Every other kind is written as the string unchanged.
            // Both branches prefix HKEY_LOCAL_MACHINE, so key must be relative to that hive.
            if (type == Microsoft.Win32.RegistryValueKind.DWord)
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\" + key, name, Int32.Parse(value), type);
            else
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\" + key, name, value, type);
        }
    }

    /// <summary>
    /// Change Request to delete a registry value
    /// </summary>
    class ChangeRequest_DeleteRegistryValue : ChangeRequest
    {
        private String key;
        private String name;

        public ChangeRequest_DeleteRegistryValue(String _key, String _name)
        {
            key = _key;
            name = _name;
        }

        public override String TypeDescription { get { return "Registry"; } }

        public override String ToString() { return String.Format("Registry name [{0}] will be deleted in '{1}'", name, key); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            // SetValue rights are the only rights requested, and they are what DeleteValue needs.
            // A missing key returns null, and the request then does nothing.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.SetValue);
            if (rk != null)
            {
                // Passing false means a name that is already absent does not throw, so deleting
                // twice succeeds quietly.
                rk.DeleteValue(name, false);
            }
        }
    }

    /// <summary>
    /// Change Request to add HTTP.SYS reservation that is done by the installer
    /// </summary>
    class ChangeRequest_AddHttpSysReservation : ChangeRequest
    {
        private String url;

        public ChangeRequest_AddHttpSysReservation(String _url)
        {
            url = _url;
        }

        public override String TypeDescription { get { return "HTTP.SYS Reservation"; } }

        public override String ToString() { return String.Format(@"HTTP.SYS Reservation for [{0}] will be made", url); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            ProxyHelperManaged.HttpSysAPIUtils UrlManager = new ProxyHelperManaged.HttpSysAPIUtils();
            // A zero return means success. Any other value is raised as an exception carrying that
            // code, which stops the request.
            uint t = UrlManager.AddURL(url, @"NT SERVICE\ProxyGatewayService", true, false, true);  

            if (t != 0)
            {
                throw new System.Exception(String.Format(@"ChangeRequest_AddHttpSysReservation for [{1}] failed, error = {0}", t, url));
            }
        }
    }

    /// <summary>
    /// Change Request to remove HTTP.SYS reservation that is done by the installer
    /// </summary>
    class ChangeRequest_RemoveHttpSysReservation : ChangeRequest
    {
        private String url;

        public ChangeRequest_RemoveHttpSysReservation(String _url)
        {
            url = _url;
        }

        public override String TypeDescription { get { return "HTTP.SYS Reservation"; } }

        public override String ToString() { return String.Format(@"HTTP.SYS Reservation for [{0}] will be removed", url); }

        //
        // Perform the change request.. call in properly
        //
        public override void ExecuteChange()
        {
            ProxyHelperManaged.HttpSysAPIUtils UrlManager = new ProxyHelperManaged.HttpSysAPIUtils();

            if (UrlManager == null)
                throw new System.Exception(String.Format(@"ChangeRequest_RemoveHttpSysReservation for [{0}]  failed, unable to create HttpSysAPIUtils", url));

            // As with adding, any nonzero result is treated as failure and rethrown with the code.
            uint t = UrlManager.RemoveURL(url);
            if (t != 0)
            {
                throw new System.Exception(String.Format(@"ChangeRequest_RemoveHttpSysReservation for [{0}]  failed, error = {1}", url, t));
            }
        }
    }

    /// <summary>
    /// A simple test scenarios class that produces pre-canned change requests
    /// </summary>
    class ChangeRequestTesting
    {
        /// <summary>
        /// These are fixed sample requests built from this machine's FQDN, its workstation ID and a
        /// matching certificate.
        /// </summary>
        public static List<ChangeRequest> GetChangeRequestTestList()
        {
            List<ChangeRequest> crlist = new List<ChangeRequest>();
            String fqdn = ProxyHelperManaged.HelperUtils.GetMachineFQDN();

            CertificateUtils ctUtils = new CertificateUtils();
            List<CertificateInfo> certificateList = ctUtils.FindMatchingCertificates(fqdn);
            // Sorting by expiration date in descending order puts the latest-expiring certificate
            // first. If no certificate matches the FQDN, indexing [0] throws
            // ArgumentOutOfRangeException.
            certificateList.Sort((a, b) => (b.ExpirationDate.CompareTo(a.ExpirationDate)));
            CertificateInfo cert = certificateList[0];

            crlist.Add(new ChangeRequest_UpdatePrxComponent("2", GlobalState.machineGuid, fqdn));
            crlist.Add(new ChangeRequest_UpdatePIMSetting("IdentityManagerRoot", "https://" + fqdn + "/pim/"));
            crlist.Add(new ChangeRequest_ChangeIISBinding("Add", "4321", cert));
            crlist.Add(new ChangeRequest_ChangeGWSBinding("5432"));
            crlist.Add(new ChangeRequest_ChangeGWSCertificate(cert));
            crlist.Add(new ChangeRequest_WriteRegistryValue("Software\\Proxy Networks, Inc.\\Proxy v10\\Proxy Gateway", "TestName", "TestValue"));
            return crlist;
        }
    }
}
