/*
 * Progress page with two set-only tracks, major and minor, each with a task, a message and a
 * percentage.
 */
namespace ProxyInstallerWizardUI
{
    public interface IProgressView : IWizardPageView
    {
        string MajorTask { set; }
        string MajorTaskMessage { set; }
        int MajorTaskPercentage { set; }
        string MinorTask { set; }
        string MinorTaskMessage { set; }
        int MinorTaskPercentage { set; }
        bool ProgressIsIndeterminate { set; }
    }
}
