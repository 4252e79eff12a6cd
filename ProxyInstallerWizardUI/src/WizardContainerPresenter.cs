/*
 * Presenter for the wizard's outer window: it keeps the wizard view and notification view and
 * exposes RequestClose, whose bool argument tells listeners whether a reboot should follow
 * closing.
 */
using System;

namespace ProxyInstallerWizardUI
{
    public class WizardContainerPresenter
    {
        private IWizardView view;
        private INotificationView notificationView;

        public event EventHandler<bool> RequestClose;


        public WizardContainerPresenter(IWizardView View, INotificationView NotificationView, WizardController Controller)
        {
            view = View;
            notificationView = NotificationView;
        }


        /// <summary>
        /// Raises RequestClose with the given reboot flag and does nothing when no listener is
        /// attached.
        /// </summary>
        private void NotifyRequestClose(bool ShouldReboot)
        {
            if (RequestClose != null) { RequestClose(this, ShouldReboot); }
        }
    }
}
