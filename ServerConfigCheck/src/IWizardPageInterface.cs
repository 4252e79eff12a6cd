namespace ServerConfigCheck
{
    /// <summary>
    /// A wizard page: MainForm calls OnWizardPageLoad when it shows the page, and forwards its
    /// Back, Next and Cancel buttons to the other three. A Next handler refuses the page's input by
    /// throwing; MainForm shows the message and keeps the page.
    /// </summary>
    public interface IWizardPageInterface
    {
        void OnWizardPageLoad(IWizardPageParentInterface parent);
        void OnWizardPageBackButton();
        void OnWizardPageNextButton();
        void OnWizardPageCancelButton();
    }
}
