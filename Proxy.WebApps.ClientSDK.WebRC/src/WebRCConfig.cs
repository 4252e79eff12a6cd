/*
 * Keeps configuration as an in-memory map from names to string values. SetValue adds or replaces
 * an entry, and GetValue reads it back, giving null for an unknown name. Only these string
 * overloads work; the list, dictionary, user-preference, remove and save members all throw
 * NotImplementedException, so nothing is written anywhere. A private Log property wraps Debug.Log
 * in an InstanceLogger for this object.
 */
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Security.Principal;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// All configs for WebMSClient is replaced by this class.
    /// </summary>
    class WebRCConfig : IPrxConfigHandler
    {
        public WebRCConfig()
        {
            // Created in the constructor so later calls never meet a null map; keys compare
            // ordinally and case-sensitively, so "Port" and "port" are separate entries.
            StringValues = new Dictionary<string, string>();
        }

        /// <summary>
        /// On application start we set minimun default value. If valid value is set, replace it.
        /// </summary>
        public void SetValue(string Name, string Value)
        {
            // A repeated name overwrites its entry: SetValue("a","1") then SetValue("a","2")
            // leaves one entry holding "2".
            if (StringValues.ContainsKey(Name))
            {
                StringValues[Name] = Value;
            }
            else
            {
                StringValues.Add(Name, Value);
            }
        }

        /// <summary>
        /// Value stays null when the name is unknown.
        /// </summary>
        public void GetValue(string Name, out string Value)
        {
            // Assigned first because an out parameter must be set on every path, including a
            // missing name.
            Value = null;
            if (StringValues.ContainsKey(Name))
            {
                Value = StringValues[Name];
            }
        }

        /// <summary>
        /// Values may be null, since SetValue stores whatever it is given.
        /// </summary>
        private Dictionary<string, string> StringValues { get; set; }

        #region Not used, NotImplementedExceptions

        /// <summary>
        /// Every member in this region throws NotImplementedException, so callers must not rely on
        /// them.
        /// </summary>
        public void GetUserPreferenceValue(string Name, out string Value)
        {
            throw new NotImplementedException();
        }

        public void GetValue(string Name, out List<Dictionary<string, string>> Value)
        {
            throw new NotImplementedException();
        }

        public void GetValue(string Name, out Dictionary<string, string> Value)
        {
            throw new NotImplementedException();
        }

        public void RemoveValue(string Name)
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void SetUserPreferenceValue(string Name, string Value)
        {
            throw new NotImplementedException();
        }

        public void SetValue(string Name, List<Dictionary<string, string>> Value)
        {
            throw new NotImplementedException();
        }

        public void SetValue(string Name, Dictionary<string, string> Value)
        {
            throw new NotImplementedException();
        }
        #endregion

        InstanceLogger instanceLogger;
        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    // Built on first access and reused after that.
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }
    }
}
