using System.Web.Hosting;
using System.Configuration;
using System.Web.Security;
using System;
using System.Web.Http;
using System.Net.Http;
using System.Web;

namespace ProxyIdentityManager
{
    /// <summary>
    /// Helpers for developer mode, text encoding and detecting configuration changes in the
    /// database.
    /// </summary>
    public class SiteManager
    {
        public static bool IsDeveloperMode()
        {
            bool developerMode = false;
            try
            {
                String pimCh = System.Configuration.ConfigurationManager.AppSettings["DeveloperMode"];
                if (pimCh != null) {
                    string pimChData = pimCh;
                    if (!String.IsNullOrEmpty(pimChData))
                    {
                        // Only the exact text "1" turns developer mode on; "true", " 1" or a
                        // missing setting all leave it off.
                        if (pimChData.Equals("1"))
                        {
                            developerMode = true;
                        }
                    }
                }
            } catch (Exception) {
                // ignore...
            }
            return developerMode;
        } // IsDeveloperMode()

        // HTML-encodes the provided input (Mono's System.Web has no AntiXss encoder)
        public static string EncodeString(string input)
        {
            // Null and empty input come back unchanged rather than as an empty string.
            if (!String.IsNullOrEmpty(input)) {
                return System.Text.Encodings.Web.HtmlEncoder.Default.Encode(input);
            }
            return input;
        } // EncodeString()

        /// <summary>
        /// Escape backslashes ('\'), double quotes ('"') and single quotes ("'") to \\, \" and \'
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string EscapeString(string input)
        {
            if (String.IsNullOrEmpty(input))
                return input;

            // Backslashes are doubled first; doing it after the quote replacements would double
            // the backslashes those replacements add.
            return input.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("'", "\\'");
        } // EscapeString()

        public static string DecodeString(string input) {
            return HttpUtility.HtmlDecode(input);
        }

        public static string DecodeInput(string val)
        {
            if (!String.IsNullOrEmpty(val))
            {
                // URL decoding runs only when a percent sign is present, so a literal '+' in plain
                // input is not turned into a space.
                if (val.IndexOf("%") != -1)
                    return System.Web.HttpUtility.HtmlDecode(System.Web.HttpUtility.UrlDecode(val, System.Text.Encoding.UTF8));
                else
                    return System.Web.HttpUtility.HtmlDecode(val);
            }
            return val;
        }

        public static string EncodeInput(string val)
        {
            // URL-encodes and then HTML-encodes; DecodeInput reverses the two steps in the
            // opposite order.
            return System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.UrlEncode(val));
        }
        /// <summary>
        /// Tells whether the database check (hash compare) may be done
        /// </summary>
        /// <param name="application"></param>
        /// <returns>Always returns true</returns>
        public static bool CanCallDatabaseChangeCheck(System.Web.HttpApplicationState application)
        {
            return true;
        } // CanCallDatabaseChangeCheck()

        /// <summary>
        /// Compare last known computed hash to one computed from database
        /// </summary>
        /// <param name="application"></param>
        /// <returns>True = PIM configuration in database has changedm, false = no changes</returns>
        public static bool PerformDatabaseChangeCheck(System.Web.HttpApplicationState application)
        {
            // Returns true only when a fresh read of the database gives a different hash from the
            // one stored at startup.
            bool proxDatabaseChanged = false;
            try
            {
                SettingsModel currentPIMsettings = SettingsModel.InitializeSettingsFromDatabase();
                // Settings are reloaded from the database in full on each call, so how often this
                // is called sets the database load.
                if (!(currentPIMsettings.ComputePIMConfigHash.Equals(GlobalState.StartupConfiguration.PIMConfigHash)))
                {
                    LogManager.SymeVio.WriteWarning("SiteController::PerformDatabaseChangeCheck deteched HASH CHANGE!");
                    proxDatabaseChanged = true;      // Hash has changed :(
                }
            } catch (Exception e) {
                LogManager.SymeVio.WriteWarning("SiteController::PerformDatabaseChangeCheck caught exception:");
                LogManager.SymeVio.WriteException(e);
            }
            return proxDatabaseChanged;
        }

    } // class SiteManager
}
