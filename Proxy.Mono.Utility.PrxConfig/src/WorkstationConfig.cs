/*
 * Stores workstation settings through the handler held in Global: a workstation identifier and
 * per-session connection parameters. On a read, the identifier is generated when the handler
 * returns null or empty text, written back, and later parsed from the stored string. Each member
 * locks on its own instance, so callers sharing Instance cannot run the read-and-create step twice
 * at once.
 */
using System;
using Proxy.Mono.Utility;
using Proxy.Mono.Utility.PrxPlatformInfo;

namespace Proxy.Mono.Utility.PrxConfig
{
    /// <summary>
    /// Workstation configuration settings.
    /// </summary>
    /// <remarks>
    /// This class is used to store some configuration settings
    /// about the workstation within the Global configuration handler.
    /// Please use WorkstationConfig.Instance to use it.
    /// </remarks>
    public class WorkstationConfig
    {
        public static WorkstationConfig Instance = new WorkstationConfig();

        public WorkstationConfig()
        {
        }

        public Guid WorkstationId {
            get {
                lock(this) {
                    string g;
                    Global.Handler.GetValue("prxworkstationid", out g);
                    // With EmptyConfigHandler the read yields "" and the write is dropped, so
                    // every read returns a fresh Guid.
                    if(g == null || g.Length==0) {
                        Guid gu = Guid.NewGuid();
                        Global.Handler.SetValue("prxworkstationid",gu.ToString());
                        return gu;
                    }
                    // The Guid constructor throws FormatException when the stored text is not in a
                    // recognised GUID format.
                    return new Guid(g);
                }
            }
            set {
                lock(this) {
                    string newId = value.ToString();
                    Global.Handler.SetValue("prxworkstationid",newId);
                }
            }
        }

        public bool SetProxyBestConnectToSessionParameters(string bstrProtocol,
                                                           string bstrStation,
                                                           string bstrGateway)
        {
            lock(this) {
                // The platform session id goes into every key, so session 3 writes
                // ProxySharedMemoryBlock_Session3_protocol and sessions don't overwrite one
                // another.
                string prefix = string.Format(
                    "ProxySharedMemoryBlock_Session{0}_",
                    PrxPlatformInfo.Global.Handler.SessionId);

                Global.Handler.SetValue(prefix + "protocol", bstrProtocol);
                Global.Handler.SetValue(prefix + "station", bstrStation);
                Global.Handler.SetValue(prefix + "gateway", bstrGateway);
            }
            // Always returns true, because the handler's setters report no failure.
            return true;
        }
    }
}
