/*
 * Protects strings and byte buffers with the Windows data protection API at machine scope, and
 * carries the result as lowercase hex text. Encrypt is the inverse of Decrypt and DecryptToBytes.
 * The bundle-context pair wraps those methods around JSON serialization of a property dictionary.
 * The persistent-data pair stores each property as its own encrypted registry value under
 * HKLM\<SubKey>\Installer. Because the scope is LocalMachine, any process on the same machine can
 * read the text back, but another machine cannot.
 */
using Microsoft.Win32;
using Proxy.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;

namespace ProxyHelperManaged
{
    /// <summary>
    /// Helpers for protecting installer data with the machine's data protection
    /// scope and persisting it in the registry.
    /// </summary>
    public class InstallUtil
    {
        /// <summary>
        /// Expects text produced by Encrypt(string), because the decrypted bytes are read as
        /// UTF-16, the same encoding that Encrypt uses.
        /// </summary>
        public string Decrypt(string EncryptedValue)
        {
            return Encoding.Unicode.GetString(DecryptToBytes(EncryptedValue));
        }

        public byte[] DecryptToBytes(string EncryptedValue)
        {
            // Each byte takes two hex characters, so "0aff" gives {0x0A, 0xFF}; an odd-length
            // string throws when the last Substring runs past the end.
            byte[] encryptedBytes = new byte[EncryptedValue.Length / 2];
            for (int nIndex = 0; nIndex < EncryptedValue.Length; nIndex += 2)
            {
                encryptedBytes[nIndex / 2] = byte.Parse(EncryptedValue.Substring(nIndex, 2), NumberStyles.HexNumber);
            }
            return ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.LocalMachine);
        }

        public string Encrypt(string Value)
        {
            return Encrypt(Encoding.Unicode.GetBytes(Value));
        }

        public string Encrypt(byte[] Buffer)
        {
            byte[] protectedBytes = ProtectedData.Protect(Buffer, null, DataProtectionScope.LocalMachine);
            string retVal = "";
            foreach (byte b in protectedBytes)
            {
                // Each byte becomes exactly two lowercase digits (0x0A becomes "0a"), so
                // DecryptToBytes can split the text in fixed two-character steps.
                retVal += String.Format("{0:x2}", b);
            }
            return retVal;
        }

        public Dictionary<string, string> DecodeBundleContext(string EncodedBundleContext)
        {
            byte[] blobBytes = DecryptToBytes(EncodedBundleContext);
            // The stream holds the decrypted JSON produced by EncodeBundleContext, and only the
            // blob's Properties dictionary is returned.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(BundleContextBlob));
            MemoryStream stream = new MemoryStream(blobBytes);
            return ((BundleContextBlob)serializer.ReadObject(stream)).Properties;
        }

        public string EncodeBundleContext(Dictionary<string, string> Properties)
        {
            BundleContextBlob blob = new BundleContextBlob();
            blob.Properties = Properties;
            MemoryStream stream = new MemoryStream();
            new DataContractJsonSerializer(typeof(BundleContextBlob)).WriteObject(stream, blob);
            // WriteObject leaves the position at the end, so the stream is rewound before its
            // whole content is copied out for encryption.
            stream.Seek(0L, SeekOrigin.Begin);
            byte[] blobBytes = new byte[stream.Length];
            stream.Read(blobBytes, 0, (int)stream.Length);
            return Encrypt(blobBytes);
        }

        public void SavePersistentData(string SubKey, Dictionary<string, string> Properties)
        {
            // CreateSubKey opens the keys if they already exist, so repeated saves overwrite
            // values by name and leave values that are not in Properties untouched.
            RegistryKey installerKey = Registry.LocalMachine.CreateSubKey(SubKey).CreateSubKey("Installer");
            foreach (string name in Properties.Keys)
            {
                try
                {
                    string value = Properties[name];
                    // Null entries are skipped, so they neither create nor clear a registry value.
                    if (value != null)
                    {
                        // never write password values to the log
                        if (name.Contains("PASSWORD"))
                        {
                            LogManager.SymeVio.WriteInfo("Bundle:SavePersistentData writing {0}", name);
                        }
                        else
                        {
                            LogManager.SymeVio.WriteInfo("Bundle:SavePersistentData writing {0} = {1}", name, value);
                        }
                        // Each value is stored as a REG_SZ that holds the hex text from
                        // Encrypt(string).
                        installerKey.SetValue(name, Encrypt(value));
                    }
                }
                catch (Exception exc)
                {
                    LogManager.SymeVio.WriteInfo("Bundle:SavePersistentData key {0} threw exception {1}", name, exc.Message);
                }
            }
        }

        public void LoadPersistentData(string SubKey, out Dictionary<string, string> Properties)
        {
            // Properties is always assigned first, so callers get an empty dictionary when either
            // key is missing.
            Properties = new Dictionary<string, string>();
            RegistryKey productKey = Registry.LocalMachine.OpenSubKey(SubKey, false);
            if (productKey != null)
            {
                RegistryKey installerKey = productKey.OpenSubKey("Installer", false);
                if (installerKey != null)
                {
                    foreach (string name in installerKey.GetValueNames())
                    {
                        try
                        {
                            // A value of non-string kind fails this cast; like a value that fails
                            // to decrypt, it is logged and left out of the result.
                            string encryptedValue = (string)installerKey.GetValue(name);
                            if (encryptedValue != null)
                            {
                                Properties[name] = Decrypt(encryptedValue);
                                // never write password values to the log
                                if (name.Contains("PASSWORD"))
                                {
                                    LogManager.SymeVio.WriteInfo("Bundle:LoadPersistentData read {0}", name);
                                }
                                else
                                {
                                    LogManager.SymeVio.WriteInfo("Bundle:LoadPersistentData read {0} = {1}", name, Properties[name]);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            LogManager.SymeVio.WriteError("LoadPersistentData exception while processing {0}: {1}", name, exc.Message);
                        }
                    }
                    return;
                }
                LogManager.SymeVio.WriteInfo("LoadPersistentData - Failed to open Installer key");
                return;
            }
            LogManager.SymeVio.WriteInfo("LoadPersistentData - Failed to open subkey {0}", SubKey);
        }
    }
}
