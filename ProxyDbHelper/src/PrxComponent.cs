using System;

namespace ProxyDbHelper
{
    /// <summary>
    /// One row of PrxComponent: a product component installed on one machine.
    /// </summary>
    public class PrxComponent
    {
        public enum ComponentTypeEnum
        {
            GatewayService = 0,
            WebConsole = 1,
            IdentityManager = 2
        }

        public Guid WorkstationId { get; set; }
        public int ComponentType { get; set; }
        public string ServerName { get; set; }
        public string RunAs { get; set; }
        public string Version { get; set; }
        public DateTime InstalledDate { get; set; }
        public string InstalledBy { get; set; }
    }
}
