namespace Proxy.Common.Enums
{
    /// <summary>
    /// The web console's user category of an account (its stored Category value).
    /// </summary>
    public enum UserCategoryEnum
    {
        OrgChartAdministrator = 1,
        OrgChartManager = 2
    }
}
