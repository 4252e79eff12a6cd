/*
 * Reads or creates a per-machine identifier stored in the 64-bit registry view under
 * HKLM\Software\Classes\Proxy.Host\HostID. The key's default value holds the GUID as 32 hex digits
 * in Guid.ToByteArray order, and GuidToHexString and HexStringToGuid convert in both directions. A
 * second value named GUID holds the braced form. Any failure while reading leaves the result
 * empty, and an empty result leads to creation only when the caller asks for it.
 */
using Proxy.Log;
using System;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace ProxyHelperManaged
{
    public class ProxyWorkstationId
    {
        /// <summary>
        /// Returns Guid.Empty when no valid id is stored and CreateIfNotPresent is false; failures
        /// during creation are logged and rethrown.
        /// </summary>
        public Guid GetWorkstationId(bool CreateIfNotPresent)
        {
            Guid result = Guid.Empty;

            // Open the key "HKEY_LOCAL_MACHINE/Software/Classes/Proxy.Host/HostID"
            RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (hklm != null)
            {
                try
                {

                    // Query-only rights are enough for reading, and a missing key yields null.
                    RegistryKey rkHostID = hklm.OpenSubKey(@"Software\Classes\Proxy.Host\HostID", RegistryKeyPermissionCheck.Default, RegistryRights.QueryValues);
                    if (rkHostID != null)
                    {
                        // Read the default value
                        object str = rkHostID.GetValue(null);
                        if (str != null)
                        {
                            string szGuid = (string)str;
                            // Only a REG_SZ default value is accepted; a wrong length or a bad hex
                            // digit throws inside HexStringToGuid and is swallowed by the empty
                            // catch.
                            if (rkHostID.GetValueKind("") == RegistryValueKind.String)
                            {
                                result = HexStringToGuid(szGuid);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // If no valid default subkey value exists then create it

            if (result == Guid.Empty)
            {
                if (CreateIfNotPresent)
                {
                    if (hklm != null)
                    {
                        result = Guid.NewGuid();
                        try
                        {
                            // Create a key "HKEY_LOCAL_MACHINE/Software/Classes/Proxy.Host/HostID"
                            RegistryKey rkHostID = hklm.CreateSubKey(@"Software\Classes\Proxy.Host\HostID");
                            if (rkHostID != null)
                            {
                                // ToByteArray writes the first three fields little-endian, so
                                // {00112233-4455-6677-8899-aabbccddeeff} is stored as
                                // "33221100554477668899aabbccddeeff", and new Guid(byte[]) in
                                // HexStringToGuid reverses the same order.
                                string szGuid = GuidToHexString(result);
                                rkHostID.SetValue(null, szGuid);
                                // The braced form keeps the usual field order, unlike the default
                                // value.
                                rkHostID.SetValue("GUID", result.ToString("B"));
                            }
                            else
                            {
                                throw new Exception(@"Unexpected error from CreateSubKey(""Software\Classes\Proxy.Host\HostID"")");
                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.SymeVio.WriteError(@"Unexpected exception from CreateSubKey(""Software\Classes\Proxy.Host\HostID"")");
                            LogManager.SymeVio.WriteException(ex);
                            throw;
                        }
                    }
                    else
                    {
                        throw new Exception(@"Unexpected error from GetWorkstationId");
                    }
                }
            }

            return result;
        }

        private string GuidToHexString(Guid GuidObj)
        {
            string retVal = "";
            byte[] abGuid = GuidObj.ToByteArray();

            for (int nIndex = 0; nIndex < abGuid.Length; nIndex++)
            {
                retVal += String.Format(@"{0:x2}", abGuid[nIndex]);
            }

            return retVal;
        }

        private Guid HexStringToGuid(string StringObj)
        {
            // The string must be exactly 32 characters, two for each byte of the 16-byte GUID.
            if (StringObj.Length != 32)
            {
                throw new ArgumentOutOfRangeException();
            }

            byte[] abGuid = new byte[16];
            for (int nIndex = 0; nIndex < 16; nIndex++)
            {
                abGuid[nIndex] = Convert.ToByte(StringObj.Substring(nIndex * 2, 2), 16);
            }
            return new Guid(abGuid);
        }
    }
}
