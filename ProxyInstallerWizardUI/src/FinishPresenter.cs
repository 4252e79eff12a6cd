/*
 * Presenter for the last wizard page. Its Load runs on a background task, copies the model's
 * installation mode to the view, and turns the model's restart mode into one of three finish
 * messages.
 */
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    public class FinishPresenter: WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IFinishView view;

        public FinishPresenter(IFinishView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            PageName = "Finished";
            PageDescription = "";

            model = Model;
            view = View;
        }

        public override Task Load()
        {
            // StartNew runs this on a thread-pool thread; the view's setters marshal to the UI
            // thread themselves.
            return Task.Factory.StartNew(() =>
            {
                view.InstallationMode = model.InstallationMode;

                // RestartAfterComplete maps to CompleteRebootRequired and RestartWithResume maps
                // to ResumeRebootRequired; any other restart value maps to Complete.
                if (model.RestartRequired == RestartMode.RestartAfterComplete)
                {
                    view.FinishMessage = FinishMessageType.CompleteRebootRequired;
                }
                else if (model.RestartRequired == RestartMode.RestartWithResume)
                {
                    view.FinishMessage = FinishMessageType.ResumeRebootRequired;
                }
                else
                {
                    view.FinishMessage = FinishMessageType.Complete;
                }

            });

        }


    }
}
