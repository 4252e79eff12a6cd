/*
 * Keeps application preferences as text in the configuration store reached through Global.Handler,
 * and writes a default for any key that reads back null. Each typed property reads or writes its
 * key under a lock on the instance, converting between the stored text and an int, bool or enum.
 * Every setter raises SettingsChanged once its write is done. The shared Instance is built when
 * the type is first initialized, so the store must be usable by then.
 */
using System;

using Proxy.Mono.Utility;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.ClientSDK.PrxRC;

namespace Proxy.Mono.Master.CommonMaster
{
		public class GeneralSettings
		{
			/// <summary>
			/// Stored by its integer value: Fit1To1 is 0 and FitToWindow is 1.
			/// </summary>
			public enum FitModeType { Fit1To1, FitToWindow };

			private const string MaximumListSizeConfigKey = "AppPreference_MaxRecentItems";
			private const string DefaultMaximumListSize = "20";

			private const string ManageVisualEffectsConfigKey = "AppPreference_ManageVisualEffects";
			private const string DefaultManageVisualEffects = "true";

			private const string SuppressHostConsoleInputConfigKey = "AppPreference_SuppressHostConsoleInput";
			private const string DefaultSuppressHostConsoleInput = "false";

			private const string EnableManualEntryTabConfigKey = "AppPreference_EnableManualEntryTab";
			private const string DefaultEnableManualEntryTab = "false";

			private const string EnableAutoShareClipboardConfigKey = "AppPreference_EnableAutoShareClipboard";
			private const string DefaultEnableAutoShareClipboard = "true";

			private const string FitModeConfigKey = "AppPreference_FitMode";
			private const string DefaultFitMode = "0"; // fit 1:1

			/// <summary>
			/// This static initializer runs the constructor, so the defaults are written into the
			/// store on first use of the type, before any property is read.
			/// </summary>
			public static GeneralSettings Instance = new GeneralSettings();

			public event EventHandler SettingsChanged;

			// Constructor.  Just a convenience to ensure each field has at least the default value.
			public GeneralSettings()
			{
				// Only keys that read back null are written; a key that already holds any value is
				// left as is, even one the getters cannot parse.
				string Val;

				Global.Handler.GetValue(MaximumListSizeConfigKey, out Val);
				if (Val == null)
					Global.Handler.SetValue(MaximumListSizeConfigKey, DefaultMaximumListSize);

				Global.Handler.GetValue(ManageVisualEffectsConfigKey, out Val);
				if (Val == null)
					Global.Handler.SetValue(ManageVisualEffectsConfigKey, DefaultManageVisualEffects);

				Global.Handler.GetValue(SuppressHostConsoleInputConfigKey, out Val);
				if(Val == null)
					Global.Handler.SetValue(SuppressHostConsoleInputConfigKey, DefaultSuppressHostConsoleInput);

				Global.Handler.GetValue(FitModeConfigKey, out Val);
				if (Val == null)
					Global.Handler.SetValue(FitModeConfigKey, DefaultFitMode);

				Global.Handler.GetValue(EnableManualEntryTabConfigKey, out Val);
				if (Val == null)
					Global.Handler.SetValue(EnableManualEntryTabConfigKey, DefaultEnableManualEntryTab);

				Global.Handler.GetValue(EnableAutoShareClipboardConfigKey, out Val);
				if (Val == null)
					Global.Handler.SetValue(EnableAutoShareClipboardConfigKey, DefaultEnableAutoShareClipboard);
			}

			public int MaximumListSize
			{
				get
				{
					lock (this)
					{
						string SMaximumListSize;

						Global.Handler.GetValue(MaximumListSizeConfigKey, out SMaximumListSize);
						// Relies on the stored text being a decimal integer, as the seeded "20"
						// is; text such as "abc" makes Int32.Parse throw instead of returning a
						// size.
						return Int32.Parse(SMaximumListSize);
					}
				}
				set
				{
					lock (this)
					{
						Global.Handler.SetValue(MaximumListSizeConfigKey, String.Format("{0}", value));
					}
					// Raised after the lock is released; the event carries no detail, so
					// subscribers reread whichever properties they need.
					NotifySettingsChanged();
				}
			}

			public bool ManageVisualEffects
			{
				get
				{
					lock (this)
					{
						string Val;

						Global.Handler.GetValue(ManageVisualEffectsConfigKey, out Val);
						// Only the exact lowercase text "true" reads as true; "True" or "1" give
						// false.
						return (Val == "true");
					}
				}
				set
				{
					lock (this)
					{
						Global.Handler.SetValue(ManageVisualEffectsConfigKey, value ? "true" : "false");
					}
					NotifySettingsChanged();
				}
			}

			public bool SuppressHostConsoleInput
			{
				get
				{
					lock (this)
					{
						string Val;

						Global.Handler.GetValue(SuppressHostConsoleInputConfigKey, out Val);
						return (Val == "true");
					}
				}
				set
				{
					lock (this)
					{
						Global.Handler.SetValue(SuppressHostConsoleInputConfigKey, value ? "true" : "false");
					}
					NotifySettingsChanged();
				}
			}

			public FitModeType FitMode
			{
				get
				{
					lock (this)
					{
						string Val;
						Global.Handler.GetValue(FitModeConfigKey, out Val);
						// Parsed before the range check, so only integer text gets that far; an
						// integer outside 0..1, such as 5, falls back to Fit1To1 rather than being
						// cast to an undefined enum value.
						var Index = Int32.Parse(Val);
						if (Index >= 0 && Index <= 1)
							return (FitModeType)Index;
						else
							return FitModeType.Fit1To1;
					}
				}
				set
				{
					lock (this)
					{
						// Writes the enum's integer, so FitToWindow is stored as "1", which is the
						// form the getter parses.
						Global.Handler.SetValue(FitModeConfigKey, ((int)value).ToString());
					}
					NotifySettingsChanged();
				}
			}

			/// <summary>
			/// Has no setter, so this class only ever leaves the key at the seeded "false" or at
			/// whatever the store already held.
			/// </summary>
			public bool EnableManualEntryTab
			{
				get
				{
					lock (this)
					{
						string Val;

						Global.Handler.GetValue(EnableManualEntryTabConfigKey, out Val);
						return (Val == "true"); // == Default state of false
					}
				}
			}

			public bool EnableAutoShareClipboard
			{
				get
				{
					lock (this)
					{
						string Val;

						Global.Handler.GetValue(EnableAutoShareClipboardConfigKey, out Val);
						return (Val == "true");
					}
				}
				set
				{
					lock (this)
					{
						Global.Handler.SetValue(EnableAutoShareClipboardConfigKey, value ? "true" : "false");
					}
					NotifySettingsChanged();
				}
			}

			private void NotifySettingsChanged()
			{
				// Does nothing when no handler is subscribed; the sender is this instance and the
				// arguments are empty.
				if (SettingsChanged != null) SettingsChanged(this, new EventArgs());
			}
		}
	}
