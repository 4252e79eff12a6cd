/*
 * Turns URL query strings into dictionaries keyed in lowercase, reads entries with a default, and
 * supplies a fixed browser user-agent string.
 */
using System;
using System.Collections.Generic;

namespace Proxy.Mono.Master.CommonMaster
{
    public class Utils
    {
        public static Dictionary<string, string> ConvertQueryToDictionary(string Query)
        {
            Dictionary<string, string> returnVal = new Dictionary<string, string>();
            foreach (string keyVal in Query.Split('&')) {
                string[] v = keyVal.Split(new char[] {'='}, 2);
                if (v.Length==0) continue;
                if (v[0]=="") continue;
                // A key with no "=" gets "1", so a bare "viewonly" counts as set; a repeated key
                // overwrites the earlier value.
                string val = v.Length>1 ? v[1] : "1";
                // "+" becomes a space before unescaping, so an encoded "%2B" still yields a
                // literal plus.
                val = val.Replace('+',' ');
                returnVal[v[0].ToLower()] = Uri.UnescapeDataString(val);
            }
            return returnVal;
        }

        public static string ExtractFromDictionary(Dictionary<string, string> Dict, string Key, string Default) {
            // The lookup is case-sensitive, so callers must pass lowercase keys to match those
            // stored above.
            if (!(Dict.ContainsKey(Key))) return Default;
            return Dict[Key];
        }

        public static String UserAgent
        {
            get
            {
                return "\"Mozilla/5.0 (iPad; CPU OS 7_0_3 like Mac OS X) AppleWebKit/537.51.1 (KHTML, like Gecko) Version/7.0 Mobile/11B508 Safari/9537.53\"";
            }
        }

    }
}
