/*
 * Reads one gateway row through the inherited Db context and copies it into a Gateway entity. Any
 * failure during the read or the copy is rethrown as ProxyDataException, with the original
 * exception kept as the inner one.
 */
using System;
using System.Collections.Generic;
using Proxy.Entity.Gateway;
using Proxy.PrxException;
using System.Data.Objects;
using System.Linq;

namespace Proxy.Data
{
    public class PrxGatewayDataManager : ProxyDataManager
    {
        #region Constructors

        public PrxGatewayDataManager() { }

        public PrxGatewayDataManager(string connectionString) : base(connectionString) { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Gets the gateway.
        /// </summary>
        /// <param name="gatewayId">The gateway identifier.</param>
        /// <returns></returns>
        public Proxy.Entity.Gateway.Gateway GetGateway(Guid? gatewayId)
        {
            try
            {
                // Execute the query and read the results into a list
                List<GatewayView> classResults = Db.GetGateway(gatewayId).ToList();
                // Only the first row is used. When the query returns no rows, result is null and
                // reading its fields throws, which the catch below turns into ProxyDataException.
                GatewayView result = classResults.FirstOrDefault();

                return new Proxy.Entity.Gateway.Gateway
                {
                    GatewayId = result.GatewayId,
                    DisplayName = result.ServerName,
                    ServerName = result.ServerName,
                    RunAs = result.RunAs,
                    GatewayVersion = result.GatewayVersion
                };
            }
            catch (Exception ex)
            {
                throw new ProxyDataException("Error reading gateway data", ex);
            }
        }

        #endregion Public Methods
    }
}
