/*
 * Builds the installer's fixed-size, non-resizable dialog window, centred on screen, and swaps
 * whole pages into it; each page shown fills the window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The installer's window; it shows one page (the wizard container) filling it.
    /// </summary>
    public class RootUIContainer : Form
    {
        public RootUIContainer()
        {
            Text = BrandInfoManaged.Resource1.ProductName + " Server Setup";
            ClientSize = new Size(680, 580);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public void ShowPage(Control Page)
        {
            SuspendLayout();
            // The previous page is removed first, so only one page is ever shown; the suspended
            // layout keeps the window from laying itself out between the removal and the add.
            Controls.Clear();
            Page.Dock = DockStyle.Fill;
            Controls.Add(Page);
            ResumeLayout();
        }
    }
}
