using System;
using Foundation;
using System.Collections.Generic;

using Proxy.Mono.Utility.SymeVio;


namespace Proxy.Mono.Utility.PrxConfig
{
    /// <summary>
    /// This component allows to store configuration key/value pairs
    /// in memory only.
    /// </summary>
    public class PrxConfigMacInMemory : IPrxConfigHandler
    {
        /// <summary>
        /// The dictionary that holds the string configuration key/values
        /// </summary>
        private Dictionary<string,string> stringValues = new Dictionary<string, string>();

        /// <summary>
        /// gwsid is accepted for signature parity with the on-disk class and is not used.
        /// </summary>
        public PrxConfigMacInMemory(string gwsid = null)
        {
        }

        /// <summary>
        /// Only plain string values are supported; the structured overloads throw.
        /// </summary>
        public void GetValue(string Name, out string Value)
        {
            Value = null;
            // A missing key gives null rather than throwing.
            if (stringValues.ContainsKey(Name))
            {
                Value = stringValues[Name];
            }
        }

        public void GetValue(string Name, out Dictionary<string, string> Value)
        {
            throw new NotImplementedException();
        }

        public void GetValue(string Name, out List<Dictionary<string, string>> Value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Values last only as long as this instance; nothing is written to disk.
        /// </summary>
        public void SetValue(string Name, string Value)
        {
            if (stringValues.ContainsKey(Name))
            {
                stringValues[Name] = Value;
            }
            else
            {
                stringValues.Add(Name, Value);
            }
        }

        public void SetValue(string Name, Dictionary<string, string> Value)
        {
            throw new NotImplementedException();
        }

        public void SetValue(string Name, List<Dictionary<string, string>> Value)
        {
            throw new NotImplementedException();
        }

        public void RemoveValue(string Name)
        {
            throw new NotImplementedException();
        }

        // This is only for interactive mode usage
        public void GetUserPreferenceValue(string Name, out string Value)
        {
            throw new NotImplementedException();
        }

        // This is only for interactive mode usage
        public void SetUserPreferenceValue(string Name, string Value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Callers may call Save on either handler; here it always succeeds without side effects.
        /// </summary>
        public void Save()
        {
            // Nothing to save when the storage is done in memory
        }

        // Internal logging object
        private InstanceLogger instanceLogger = null;
        private InstanceLogger Log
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
