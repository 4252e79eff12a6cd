/*
 * Holds one component's install state for the wizard: where and which version is installed, the
 * packaged version, the operations offered and the one chosen, plus any warnings.
 */
using System.Collections.Generic;

namespace ProxyInstallerWizardUI
{
    public class EISVComponentInfo2
    {
        public EISVComponentInfo2()
        {
            InstalledLocation = "";
            InstalledVersion = "";
            PackageVersion = "";
            // Strings and lists start empty rather than null, and the selection defaults to
            // LeaveAlone, so a new instance requests no change.
            AllowedOperations = new List<UserRequestState>();
            SelectedOperation = UserRequestState.LeaveAlone;
            Warnings = new List<string>();
        }

        public string InstalledLocation { get; set; }

        public string InstalledVersion { get; set; }

        public List<UserRequestState> AllowedOperations { get; set; }

        public UserRequestState SelectedOperation { get; set; }

        public string PackageVersion { get; set; }

        public List<string> Warnings { get; set; }

    }
}
