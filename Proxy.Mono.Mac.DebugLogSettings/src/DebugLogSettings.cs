/*
 * Reads logging settings from a property-list file in the user's Preferences folder and applies
 * them to LogManager. LoadLogSettings passes the current level and flags by reference to
 * ReadLogConfig, which overwrites only what the file's "Logging" dictionary supplies, then writes
 * both back.
 */
using System;
using System.Threading;
using System.IO;

using Foundation;

using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Mac.DebugLogSettings
{
	public class DebugLogSettings
	{
		/// <summary>
		/// File name joined onto $HOME/Library/Preferences/ to locate the settings file.
		/// </summary>
		string logFileBaseNameName;

		public DebugLogSettings (string LogFileName)
		{
			logFileBaseNameName = LogFileName;
		}

		public void LoadLogSettings()
		{
			// Seeding with the current values means a missing file, dictionary or key leaves that
			// setting unchanged.
			LogLevel logLevel = LogManager.LogLevel;
			ulong debugFlags = LogManager.DebugFlags;

			ReadLogConfig (ref logLevel, ref debugFlags);

			LogManager.LogLevel = logLevel;
			LogManager.DebugFlags = debugFlags;
		}

		private void ReadLogConfig(ref LogLevel logLevel, ref ulong debugFlags)
		{
			try {
				NSDictionary logConfig = NSDictionary.FromFile(Path.Combine(Environment.GetEnvironmentVariable ("HOME"), "Library/Preferences/", logFileBaseNameName));
				if (logConfig != null) {
					var config = logConfig ["Logging"] as NSDictionary;
					if (config != null) {
						if (config.ObjectForKey (new NSString ("Level")) != null) {
							// A value matching none of these names leaves the level as it was.
							switch ((string)(config ["Level"] as NSString)) {
							case "Error":
								logLevel = LogLevel.Error;
								break;
							case "Warning":
								logLevel = LogLevel.Warning;
								break;
							case "Info":
								logLevel = LogLevel.Info;
								break;
							case "Debug":
								logLevel = LogLevel.Debug;
								break;
							case "None":
								logLevel = LogLevel.None;
								break;
							}
						} 
						if (config.ObjectForKey (new NSString ("Flags")) != null) {
							// A Flags value that is not a number makes this dereference throw; the
							// catch logs it, and a Level already read is still applied.
							debugFlags = (config ["Flags"] as NSNumber).UInt64Value;
						}
					}
				}
			} catch (Exception ex) {
				LogManager.SymeVio.WriteWarning ("Proxy", Thread.CurrentThread.ManagedThreadId, "Failed to read log config! Exception: {0}\n\n{1}", ex.Message, ex.StackTrace);
			}
		}

	}
}
