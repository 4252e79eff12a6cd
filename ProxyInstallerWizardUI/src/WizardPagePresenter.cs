/*
 * Serves as the base for every wizard page presenter shown. It holds the page name and
 * description, which only subclasses can set. It also provides Load, SaveState, Validate and
 * Cancel as virtual steps whose defaults finish an empty task, so a page overrides only the steps
 * it needs.
 */
using Proxy.Log;
using ProxyDbHelper;
using ProxyHelperManaged;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public class WizardPagePresenter : IWizardPresenter
    {
        /// <summary>
        /// Subclass constructors set this and PageName; other code can only read them.
        /// </summary>
        public string PageDescription { get; protected set; }

        public string PageName { get; protected set; }

        public async virtual Task Load()
        {
            // default implementation does nothing
            await Task.Factory.StartNew(() => { });
        }

        public async virtual Task SaveState()
        {
            // default implementation does nothing
            await Task.Factory.StartNew(() => { });
        }

        public async virtual Task Validate()
        {
            // default implementation does nothing
            await Task.Factory.StartNew(() => { });
        }
        public async virtual Task Cancel()
        {
            // default implementation does nothing
            await Task.Factory.StartNew(() => { });
        }
    }
}
