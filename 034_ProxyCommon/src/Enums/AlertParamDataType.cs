namespace Proxy.Common.Enums
{
    /// <summary>
    /// Tells how an alert parameter's value should be read.
    /// </summary>
    public enum AlertParamDataType
    {
        paramtypeString = 0,
        paramtypeInteger,
        paramtypeDateTime,
        paramtypeIPAddress,
        paramtypeDurationSeconds,
        paramtypeProtocolAndPort,
        paramtypeBoolean,
        paramtypeFlags,
        paramtypeGuidFormatted,
        paramtypeWksKey,
        paramtypeEnum,
        paramtypeFile,
    }
}
