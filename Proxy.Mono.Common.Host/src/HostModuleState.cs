using System;
using System.Collections.Generic;

namespace Proxy.Mono.Common.Host {

	/// <summary>
	/// Commands the host module to what operations to perform.
	/// </summary>
	public class HostModuleState {
		/// <summary>
		/// Created lazily on first read of Instance; the check is not locked, so two threads
		/// reading it at once may each build one.
		/// </summary>
		private static HostModuleState instance = null;

		/// <summary>
		/// Gets the singleton instance of the container.
		/// </summary>
		/// <value>The singleton instance of the container.</value>
		public static HostModuleState Instance
		{
			get
			{
				// A new default state is DOTNET in Normal mode, with all flags false and all
				// strings null.
				if (instance == null)
				{
					instance




 = new HostModuleState(HostServerPlatform.DOTNET, HostServerMode.Normal);
				}

                return instance;
            }
        }

        /// <summary>
        /// Copies the values from state.
        /// </summary>
        public void CopyFrom(HostModuleState state)
        {
            // Every field is overwritten, nulls included, so the copy ends up matching state
            // exactly; a null state throws.
            DebugMode           = state.DebugMode;
            FromCommandLine     = state.FromCommandLine;
            FromOtherInstance   = state.FromOtherInstance;
            ServerPlatform      = state.ServerPlatform;
            ServerMode          = state.ServerMode;

            HODSettingsUrl = state.HODSettingsUrl;
            HODSettingsBlob = state.HODSettingsBlob;
            HODVersion = state.HODVersion;
            WebConsoleURL = state.WebConsoleURL;
            WebConsolAppsURL = state.WebConsolAppsURL;
            GatewayWorkstationID = state.GatewayWorkstationID;
        }

        public override string ToString()
        {
            return string.Format(
                "[HostModuleState: " +
                    "DebugMode={0}, " +
                    "FromCommandLine={1}, " +
                    "FromOtherInstance={2}, " +
                    "ServerPlatform={3}, " +
                    "ServerMode={4}, " +
                    "HODSettingsUrl={5}, " +
                    "HODSettingsBlob={6}, " +
                    "HODVersion={7}, " +
                    "WebConsoleURL={8}, " +
                    "WebConsolAppsURL={9}, " +
                    "GatewayWorkstationID={10}]",
                this.DebugMode,
                this.FromCommandLine,
                this.FromOtherInstance,
                this.ServerPlatform,
                this.ServerMode,
                this.HODSettingsUrl,
                this.HODSettingsBlob,
                this.HODVersion,
                this.WebConsoleURL,
                this.WebConsolAppsURL,
                this.GatewayWorkstationID
               );
        }

        /// <summary>
        /// Builds launch arguments for a new instance; each option and its value share one string,
        /// e.g. "--ver 8.1".
        /// </summary>
        public List<string> ConvertToCommandLine()
        {
            List<string> commandLine = new List<string>();

            if (this.FromOtherInstance)
            {
                commandLine.Add(String.Format("--from_instance"));
            }

            // A URL wins over a blob: when both are set, only "--hod" is emitted and the blob is
            // dropped.
            if ((this.HODSettingsUrl != null) && (this.HODSettingsUrl.Length > 0))
            {
                commandLine.Add(String.Format("--hod {0}", this.HODSettingsUrl));
            }
            else if ((this.HODSettingsBlob != null) && (this.HODSettingsBlob.Length > 0))
            {
                commandLine.Add(String.Format("--hodsettings {0}", this.HODSettingsBlob));
            }

            // Null and empty strings are both skipped, so an empty value never yields a bare
            // switch.
            if ((this.HODVersion != null) && (this.HODVersion.Length > 0))
            {
                commandLine.Add(String.Format("--ver {0}", this.HODVersion));
            }

            if ((this.WebConsoleURL != null) && (this.WebConsoleURL.Length > 0))
            {
                commandLine.Add(String.Format("--wc {0}", this.WebConsoleURL));
            }

            if ((this.WebConsolAppsURL != null) && (this.WebConsolAppsURL.Length > 0))
            {
                commandLine.Add(String.Format("--wcapps {0}", this.WebConsolAppsURL));
            }

            if ((this.GatewayWorkstationID != null) && (this.GatewayWorkstationID.Length > 0))
            {
                commandLine.Add(String.Format("--gwsid {0}", this.GatewayWorkstationID));
            }

            return commandLine;
        }

        /// <summary>
        /// The mode and platform defaults match the ones used for the singleton.
        /// </summary>
        public HostModuleState(HostServerPlatform serverPlatform = HostServerPlatform.DOTNET,
                               HostServerMode serverMode = HostServerMode.Normal)
        {
            this.ServerPlatform = serverPlatform;
            this.ServerMode = serverMode;

            this.DebugMode = false;
            this.FromCommandLine = false;
            this.FromOtherInstance = false;
        }

        /// <summary>
        /// Run in debug mode?
        /// </summary>
        public bool DebugMode { get; set; }

        /// <summary>
        /// Running from command line?
        /// </summary>
        public bool FromCommandLine { get; set; }

        /// <summary>
        /// Running from another instance (was launched from another instance)?
        /// </summary>
        public bool FromOtherInstance { get; set; }

        public HostServerPlatform ServerPlatform { get; set; }

        public HostServerMode ServerMode { get; set; }

        /// <summary>
        /// Gets or sets the URL for the HOD settings, if defined.
        /// </summary>
        /// <value>The HOD settings URL.</value>
        public string HODSettingsUrl { get; set; }

        /// <summary>
        /// Gets or sets the blob that contains the HOD settings part as defined by the HODSettingsUrl,
        /// if defined.
        /// </summary>
        /// <value>The HOD settings blob.</value>
        public string HODSettingsBlob { get; set; }

        /// <summary>
        /// Gets or sets the HOD version to be displayed on HOD UI.
        /// </summary>
        /// <value>The HOD version.</value>
        public string HODVersion { get; set; }

        /// <summary>
        /// The Gateway web console URL for Host On Demand to connect to.
        /// </summary>
        public string WebConsoleURL { get; set; }

        /// <summary>
        /// The Gateway web console URL for Host On Demand Apps to connect to.
        /// </summary>
        public string WebConsolAppsURL { get; set; }

        /// <summary>
        /// The generated Gateway Workstation ID that Host On Demand should connect to Gateway
        /// on behalf of.
        /// </summary>
        public string GatewayWorkstationID { get; set; }
    }
}
