using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.PrxNetClient;
using System.Linq;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Host.PhServer
{
    /// <summary>
    /// Bit values that can be combined into one status-report trigger.
    /// </summary>
    public enum StatusReportEventFlags
    {
        startup = 0x02,
        user = 0x04,           // user event (disconnect from gateway, rebuild, resume from rebuild
        statuschange = 0x08,       // status change event from peerhost instance
        shutdown = 0x10,
        /// <summary>
        /// Includes the statuschange bit, so a test for statuschange also matches a resend.
        /// </summary>
        resend = 0x0020 | statuschange  // force current status report to be resent
    }

    public enum ReportingModuleEventCode
    {
        idle = 0,
        resolvename,
        resolvename_result,
        connectto,
        connectto_result,
        ping,
        /// <summary>
        /// Alias of ping, marking the highest event code.
        /// </summary>
        last = ping,
    }

    public enum ReportingModuleStateEnum
    {
        moduleStateInitializing = 0,
        /// <summary>
        /// Error is negative, initializing is 0 and OK is 1, so a value above zero means the module
        /// is working.
        /// </summary>
        moduleStateError = -1,
        modeulStateOK = 1
    }

    public enum ActiveGatewayConfigState
    {
        /// <summary>
        /// Sits below idle, before the gateway name has been resolved.
        /// </summary>
        not_resolved = -1,
        idle = 0,   // Hasn't been reported at least once since started
        need_report, // Reported at least once, and has changed since updated
        completed, // Reported at least once, and has not changed since updated
    }

    /// <summary>
    /// Values are in milliseconds. Three members share 300000 and are aliases, so converting that
    /// value to a name may give any of them. 43200000 = 12 × 3600 × 1000.
    /// </summary>
    enum DELAY_CONSTANT_ENUM
    {
        MIN_REPORT_SEPARATION = 10000,           //  10 seconds
        MAX_SHUTDOWN_TIME = 30000,              //  30 seconds
        MIN_DELAY_TO_RERESOLVE = 60000,                //  60 seconds
        WAIT_FOR_A_VERY_LONG_TIME = 300000,            //   5 minutes -- "forever"
        WAIT_FIVE_MINUTES = 300000,                //   5 minutes
        FIVE_MINUTES_IN_MILLISECONDS = 300000,         //   5 minutes
        FIFTEEN_MINUTES_IN_MILLISECONDS = 900000,            //  15 minutes
        TWELVE_HOURS_IN_MILLISECONDS = 43200000,           //  12 hours
    }

    enum ActionCode
    {
        resolvespecifier = 2,   // resolve an hostname to a gateway
        reverseconnect = 3,    // waiting for reverse connect
        rpctogws = 4,          // make an RPC call to gateway
        wait = 5,              // just wait
        dropcontrolconnection = 6, // drop a control connection
    }

    /// <summary>
    /// What to do when a gateway configuration is already queued for reporting.
    /// </summary>
    enum GWCONFIG_DUPLICATE_ENUM
    {
        DUPLICATE_NONE = 0,
        DUPLICATE_POSTPONE = 1,         // Reschedule the reporting at time TimeToAct+Interval
        DUPLICATE_MARKLATERASIDLE = 2,  // ReportInterval satisfied. Mark ConfigIndex as TIMED_OUT
        DUPLICATE_DROPCONTROLCONNECTION = 3, // Report to drop control connection and remove from queue
    }
}
