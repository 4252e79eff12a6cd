namespace Proxy.Common.Enums
{
    /// <summary>
    /// Action run when an alert fires.
    /// </summary>
    public enum AlertAction
    {
        actionSendEmail = 0,
        actionBeginRecording
    }
}
