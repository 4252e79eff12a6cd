/*
 * Presenter for the page shown when the wizard ends without success. All of its work happens in
 * the constructor: it copies the model's canceled flag to the view and, when the model holds an
 * installation exception, sends the view one message built from that exception and all of its
 * inner exceptions.
 */
using System;

namespace ProxyInstallerWizardUI
{
    public class FinishWithErrorsPresenter : WizardPagePresenter
    {
        private IWizardModel model;
        private IFinishWithErrorView view;

        public FinishWithErrorsPresenter(IFinishWithErrorView View, INotificationView NotificationView, IWizardModel Model)
        {
            PageName = "";
            PageDescription = "";

            model = Model;
            view = View;

            view.WizardWasCanceled = model.WizardWasCanceled;

            if (model.InstallationException != null)
            {
                string messageString = "";

                // Walks the InnerException chain from outermost to innermost; an outer message "A"
                // with inner "B" becomes "A\r\nB".
                Exception currEx = model.InstallationException;
                while (currEx != null)
                {

                    // The separator goes in only before the second and later messages, so the text
                    // never starts with a newline.
                    if (messageString != "") { messageString += "\r\n"; } // newline

                    messageString += currEx.Message;


                    currEx = currEx.InnerException;
                }

                view.ErrorMessage = messageString;
            }
        }
    }
}
