/*
 * Wizard window that hosts pages and popups; WizardController subscribes to its three request
 * events in its constructor and drives navigation from them.
 */
using System;

namespace ProxyInstallerWizardUI
{
    public interface IWizardView : IView
    {
        event EventHandler RequestNext;
        event EventHandler RequestBack;
        event EventHandler RequestCancel;
        bool NextEnabled { set; }
        bool BackEnabled { set; }
        bool CancelIsClose { set; }
        NextButtonLabels NextButtonType { set; }
        void ShowWizardPage(string PageName, string PageDescription, IWizardPageView WizardPage);
        void ShowPopup(IWizardPopupView PopupView);
    }
}
