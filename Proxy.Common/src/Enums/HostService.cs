namespace Proxy.Common.Enums
{
    /// <summary>
    /// Starts at 1, so 0 is not a service. ServiceDisplay returns an empty string for it.
    /// </summary>
    public enum HostService
    {
        hostserviceRC = 1,//Remote ctrl
        hostserviceCL,//Clipboard
        hostserviceFT,//FileTransfer
        hostserviceRP,//Remote Printing
        hostserviceAD,//Admin Command
        hostserviceCH//Chat
    }
}
