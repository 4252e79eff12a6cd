namespace Proxy.Common.Enums
{
    /// <summary>
    /// Possible results from adding or updating a single object
    /// </summary>
    public enum JSONStatus
    {
        OK = 0,//No error
        Error,//Non-fatal or warning error--resubmit and try again depending on the calling context
        Fatal,// Fatal error--cannot get the object's data or escalate access to add/update it
        FatalRedirect// like Fatal, but server level is satisfied--caller needs to submit to the correct gateway
    }
}
