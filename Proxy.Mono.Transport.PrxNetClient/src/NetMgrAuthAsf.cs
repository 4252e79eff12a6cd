namespace Proxy.Mono.Transport.PrxNetClient.NetMgrAuthAsf
{
    /// <summary>
    /// The conventions of the credentials a session's request carries: a user name and password,
    /// or an identity manager's access token sent as the password under the user name
    /// TokenUserName.
    /// </summary>
    public static class AuthMethods
    {
        /// <summary>
        /// The user name that marks the password as an access token.
        /// </summary>
        public const string TokenUserName = "[<Token>]";

        /// <summary>
        /// The SupportedAuthMethods value of a peer that asks for an access token.
        /// </summary>
        public const string AccessToken = "ACCESSTOKEN";
    }
}
