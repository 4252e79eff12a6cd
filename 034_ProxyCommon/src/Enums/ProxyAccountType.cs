namespace Proxy.Common.Enums
{
    /// <summary>
    /// -1 is illegal and 99 is unknown; only 0 and 1 get a display label.
    /// </summary>
    public enum ProxyAccountType
    {
        acctypeInvalid = -1,//Illegal
        acctypeUser = 0,//COUser Object
        acctypeGroup,//COGroup Object
        acctypeUnknown = 99
    }
}
