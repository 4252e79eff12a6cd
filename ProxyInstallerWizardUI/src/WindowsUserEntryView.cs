/*
 * A page with two text boxes whose contents the properties read and write directly, with no checks
 * or trimming, so callers get exactly what was typed. The password box shows the system's masking
 * character.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The account (DOMAIN\name) and password a service runs as.
    /// </summary>
    public class WindowsUserEntryView : WizardViewBaseUserControl, IWindowsUserEntryView
    {
        private TextBox usernameEntry = new TextBox { Location = new Point(140, 28), Size = new Size(300, 20) };
        private TextBox passwordEntry = new TextBox { Location = new Point(140, 60), Size = new Size(300, 20), UseSystemPasswordChar = true };

        public WindowsUserEntryView()
        {
            // Each label sits three pixels below its text box's top so that the label text lines
            // up with the typed text.
            Controls.Add(new Label { Text = "Account:", Location = new Point(28, 31), AutoSize = true });
            Controls.Add(new Label { Text = "Password:", Location = new Point(28, 63), AutoSize = true });
            Controls.Add(usernameEntry);
            Controls.Add(passwordEntry);
        }

        public string Username
        {
            get { return usernameEntry.Text; }
            set { usernameEntry.Text = value; }
        }

        public string Password
        {
            get { return passwordEntry.Text; }
            set { passwordEntry.Text = value; }
        }
    }
}
