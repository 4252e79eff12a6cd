/*
 * Shows the branded license text as rich text and exposes the accept checkbox as a read/write
 * flag.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public partial class LicenseAgreementView : WizardViewBaseUserControl, ILicenseAgreementView
    {
        public LicenseAgreementView(INotificationView NotificationView)
        {
            InitializeComponent();

            var licenseFileContents = BrandInfoManaged.Resource1.UniveralLicense;

            // The resource string is UTF-8 encoded into a memory stream because LoadFile reads
            // from a stream. It must contain RTF markup, or loading as RichText fails.
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(licenseFileContents)))
            {
                this.textLicenseAgreement.LoadFile(ms, RichTextBoxStreamType.RichText);
            }
        }

        public bool licenseAgreementAccepted 
        {
            get
            {
                return checkBoxAccept.Checked;
            }
            set
            {
                checkBoxAccept.Checked = value;
            }
        }
    }
}
