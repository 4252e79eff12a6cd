/*
 * Shows the closing message of the wizard. Both write-only properties store their value and then
 * re-render from both stored fields. When the presenter sets InstallationMode and then
 * FinishMessage, the text is therefore built twice, and the second pass reflects both values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class FinishView : WizardViewBaseUserControl, IFinishView
    {
        private InstallationModeEnum installationMode;
        private FinishMessageType messageType;

        public FinishView()
        {
            InitializeComponent();
        }

        #region IFinishView implementation

        public FinishMessageType FinishMessage { set { messageType = value; UpdateUI(); } }
        public InstallationModeEnum InstallationMode { set { installationMode = value; UpdateUI(); } }
        #endregion

        /// <summary>
        /// Marshals itself to the UI thread with a blocking Invoke, so callers on worker threads
        /// wait until the labels are updated.
        /// </summary>
        private void UpdateUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateUI()));
                return;
            }

            string verb = "installation";

            // Only Remove changes the wording, so Remove with Complete gives "The removal has
            // completed successfully."; every other mode keeps "installation".
            if (installationMode == InstallationModeEnum.Remove) { verb = "removal"; }

            switch (messageType)
            {
                case FinishMessageType.Complete:
                    mainMessage.Text = "The " + verb + " has completed successfully.";
                    detailMessage.Text = "";
                    break;
                case FinishMessageType.CompleteRebootRequired:
                    mainMessage.Text = "The " + verb + " has completed successfully. A reboot is required to complete the operation.";
                    detailMessage.Text = "";
                    break;
                // This message has fixed wording and does not use the verb.
                case FinishMessageType.ResumeRebootRequired:
                    mainMessage.Text = "A reboot is required to continue the installation. After reboot, the installation will resume.";
                    detailMessage.Text = "";
                    break;
                // Any other message type leaves both labels exactly as they were.
                default:
                    break;
            }
        }

    }
}
