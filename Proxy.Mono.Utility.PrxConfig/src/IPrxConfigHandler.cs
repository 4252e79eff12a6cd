/*
 * Defines the storage contract that the configuration classes reach through Global.Handler. It
 * covers named values stored as plain strings, as string dictionaries or as lists of dictionaries,
 * along with separate user-preference strings, removal and an explicit Save.
 */
using System.Collections.Generic;

namespace Proxy.Mono.Utility.PrxConfig 
{
    public interface IPrxConfigHandler 
    {
        /// <summary>
        /// Results come back through out parameters. The empty handler returns an empty string here
        /// but null for both collection forms.
        /// </summary>
        void GetValue(string Name, out string Value);
        void GetValue(string Name, out System.Collections.Generic.Dictionary<string, string> Value);
        void GetValue(string Name,
                      out System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> Value);

        void SetValue(string Name, string Value);
        void SetValue(string Name, System.Collections.Generic.Dictionary<string, string> Value);
        void SetValue(string Name,
                      System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> Value);

        void RemoveValue(string Name);
        void GetUserPreferenceValue(string Name, out string Value);
        void SetUserPreferenceValue(string Name, string Value);
        void Save();
    }
}
