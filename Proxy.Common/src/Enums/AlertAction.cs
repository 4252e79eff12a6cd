namespace Proxy.Common.Enums
{
    /// <summary>
    /// Action run when an alert fires.
    /// </summary>
    public enum AlertAction
    {
        actionSendEmail = 0,
        actionBeginRecording,
        // The names the gateway SDK (047) and its security library (048) use.
        SendEmail = actionSendEmail,
        BeginRecording = actionBeginRecording
    }
}
