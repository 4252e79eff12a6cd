using System;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Utility.PrxConfig
{
    /// <summary>
    /// Persists (and loads) the debug log values to (and from) configuration
    /// </summary>
    public class PrxDebugLogConfig
    {
        public static PrxDebugLogConfig Instance = new PrxDebugLogConfig();

        const string PreferenceKeyDebugLevel = "DiagPreferenceLevel";
        const string PreferenceKeyDebugFlags = "DiagPreferenceFlags";

        public PrxDebugLogConfig() {
        }

        /// <summary>
        /// Load the values from configuration
        /// </summary>
        public void Load() {

            string Level;
            Global.Handler.GetValue(PreferenceKeyDebugLevel,out Level);
            // Only null falls back to Error; an empty string goes to PersistToDebugLevel, fails to
            // parse and gives None, which is what the do-nothing handler produces.
            if(Level == null) {
                /* Default value is the error level */
                LogManager.LogLevel = LogLevel.Error;
            } else {
                LogManager.LogLevel = PersistToDebugLevel(Level);
            }

            string Flags;
            Global.Handler.GetValue(PreferenceKeyDebugFlags,out Flags);
            // Null and unparseable text both end up as zero flags.
            if(Flags == null) {
                LogManager.DebugFlags = (ulong)0;
            } else {
                LogManager.DebugFlags = PersistToDebugFlags(Flags);
            }
        }

        /// <summary>
        /// Save the Debug Level to persist
        /// </summary>
        public void SaveLevel() {
            // Writes to the handler only; whether it persists depends on the handler's own Save
            // being called.
            Global.Handler.SetValue(PreferenceKeyDebugLevel,
                                    DebugLevelToPersist(LogManager.LogLevel));
        }

        /// <summary>
        /// Save the Debug Flags to persist
        /// </summary>
        public void SaveFlags() {
            Global.Handler.SetValue(PreferenceKeyDebugFlags,
                                    DebugFlagsToPersist(LogManager.DebugFlags));
        }

        /// <summary>
        /// Create a string version of a DebugLevel to persist
        /// </summary>
        /// <param name="Level">The debug Level value</param>
        /// <returns>a string version for persistence</returns>
        public string DebugLevelToPersist(LogLevel Level) {
            // The level is stored as its integer value, so renumbering LogLevel changes the
            // meaning of stored values.
            return string.Format("{0}",(int)Level);
        }

        /// <summary>
        /// Create a string version of a DebugFlags to persist
        /// </summary>
        /// <param name="Flags">The debug flags</param>
        /// <returns>a string version for persistence</returns>
        public string DebugFlagsToPersist(UInt64 Flags) {
            // Decimal text, for example 5 becomes "5", read back by PersistToDebugFlags.
            return string.Format("{0}",Flags);
        }

        /// <summary>
        /// Convert persisted value to DebugLevel
        /// </summary>
        /// <param name="Level">string to convert</param>
        /// <returns>DebugLevel</returns>
        public LogLevel PersistToDebugLevel(string Level) {
            int i;
            // Any integer is cast unchecked, so a stored number outside the defined levels yields
            // an unnamed LogLevel value.
            if(int.TryParse(Level, out i)) {
                return (LogLevel)i;
            }
            return LogLevel.None;
        }

        /// <summary>
        /// Convert persisted value to DebugFlags
        /// </summary>
        /// <param name="Flags">string to convert</param>
        /// <returns>DebugFlags</returns>
        public UInt64 PersistToDebugFlags(string Flags) {
            UInt64 i;
            // Negative numbers or values above UInt64.MaxValue fail to parse and yield zero.
            if(UInt64.TryParse(Flags, out i)) {
                return i;
            }
            return 0;
        }
    }
}
