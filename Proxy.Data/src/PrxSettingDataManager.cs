using Proxy.Entity.Web;
using Proxy.Common.Enums;


namespace Proxy.Data
{
    /// <summary>
    /// Represent a proxy data manager class for Setting entity.
    /// </summary>
    public class PrxSettingDataManager : ProxyDataManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrxSettingDataManager"/> class.
        /// </summary>
        public PrxSettingDataManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrxSettingDataManager"/> class.
        /// </summary>
        /// <param name="connectionString">string parameter specified the connection string.</param>
        public PrxSettingDataManager(string connectionString)
            : base(connectionString)
        {
        }
    }
}
