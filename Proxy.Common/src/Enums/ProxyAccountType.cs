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
        acctypeUnknown = 99,
        // The names the gateway SDK (047) and its security library (048) use.
        User = acctypeUser,
        Group = acctypeGroup,
        Unknown = acctypeUnknown,
        // The signed-in account whose own maximum access a rights object carries.
        OtherUserAccount = 2
    }
}
