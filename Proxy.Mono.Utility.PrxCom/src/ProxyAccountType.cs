namespace Proxy.Mono.Utility.PrxCom
{
	using System;

	// Enumeration for various account types.
	public enum ProxyAccountType
	{
		acctypeInvalid = -1,
		acctypeUser = 0,
		acctypeGroup = 1,
		acctypeUnknown = 99
	}

	// Interface for storing various account types.
	public interface ProxyUserAccount
	{
		ProxyAccountType accountType { get; set; }
		String  samAccountName    { get; set; }
		String  upnAccountName    { get; set; }
		String  ID                { get; set; }
		String  displayName       { get; set; }
		String  emailAddress      { get; set; }
	}
}
