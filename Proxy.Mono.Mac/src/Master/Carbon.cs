using System;
using System.Runtime.InteropServices;

namespace Proxy.Mono.Mac.Master
{
	public class Carbon
	{
		const string CarbonLib = "/System/Library/Frameworks/Carbon.framework/Carbon";

		/// <summary>
		/// Push and Pop return and take an opaque token. Pops must be given the tokens from
		/// matching pushes, so the earlier hotkey set is restored.
		/// </summary>
		[DllImport (CarbonLib, EntryPoint = "PushSymbolicHotKeyMode")]
		private static extern IntPtr _PushSymbolicHotKeyMode (HIHotKeyMode obj);

		[DllImport (CarbonLib, EntryPoint = "PopSymbolicHotKeyMode")]
		private static extern IntPtr _PopSymbolicHotKeyMode (IntPtr Token);

		[DllImport (CarbonLib, EntryPoint = "GetSymbolicHotKeyMode")]
		private static extern HIHotKeyMode _GetSymbolicHotKeyMode ();

		#region PUBLIC METHODS
		/// <summary>
		/// Sets the symbolic keyboard hotkeys to the specified states.
		/// </summary>
		/// <returns>a token, which can be used to restore the previous set of symbolic hotkeys</returns>
		/// <param name="Mode">The mode to set.</param>
		public static IntPtr PushSymbolicHotKeyMode (Carbon.HIHotKeyMode Mode)
		{
			// Every push must later be matched by a Pop with this token, or the system hotkeys
			// stay in the pushed mode.
			return _PushSymbolicHotKeyMode (Mode);
		}

		/// <summary>
		/// Restores symbolic keyboard hotkeys to a previous state.
		/// </summary>
		/// <param name="Token">token - a token previously returned from PushSymbolicHotKeyMode</param>
		public static void PopSymbolicHotKeyMode (IntPtr Token)
		{
			_PopSymbolicHotKeyMode (Token);
		}

		/// <summary>
		/// Gets the symbolic hot key mode.
		/// </summary>
		/// <returns>The symbolic hot key mode.</returns>
		public static HIHotKeyMode GetSymbolicHotKeyMode ()
		{
			return _GetSymbolicHotKeyMode ();
		}
		#endregion

		/// <summary>
		/// The values are passed to Carbon as ints, so they must stay as they are.
		/// </summary>
		public enum HIHotKeyMode : int
		{
            /** Fully enable all symbolic hotkeys */
            HIHotKeyModeAllEnabled = 0,

			/** Fully disable all symbolic hotkeys */
			HIHotKeyModeAllDisabled = 1,

			/** Disable all symbolic hotkeys except those that are handled by Universal Access */
			HIHotKeyModeAllDisabledExceptUniversalAccess = 2,
		}
	}
}
