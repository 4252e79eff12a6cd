/*
 * Implements the configuration-handler interface as a no-op store. Every setter, RemoveValue and
 * Save discard their input, and every getter reports that nothing is stored.
 */
using System.Collections.Generic;

namespace Proxy.Mono.Utility.PrxConfig
{
    public class EmptyConfigHandler : IPrxConfigHandler
    {
        #region IPrxConfigHandler Members

        public void RemoveValue(string Name)
        {
            return;
        }

        public void GetValue(string Name, out string Value)
        {
            // String reads yield an empty string rather than null. Callers that check only for
            // null treat the key as set; WorkstationConfig also tests Length, so it treats the key
            // as missing.
            Value = "";
        }

        public void SetValue(string Name, string Value)
        {
            return;
        }

        public void GetUserPreferenceValue(string Name, out string Value)
        {
            Value = "";
        }

        public void SetUserPreferenceValue(string Name, string Value)
        {
            return;
        }

        public void GetValue(string Name, out Dictionary<string, string> Value)
        {
            // Dictionary and list reads yield null instead.
            Value = null;
        }

        public void SetValue(string Name, Dictionary<string, string> Value)
        {
            return;
        }

        public void GetValue(string Name, out List<Dictionary<string, string>> Value)
        {
            Value = null;
        }

        public void SetValue(string Name,
                             List<Dictionary<string, string>> Value)
        {
            return;
        }

        public void Save()
        {
            return;
        }

        #endregion
    }
}
