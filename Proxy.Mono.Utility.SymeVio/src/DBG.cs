/*
 * Each constant is a one-bit debug category mask, running from bit 8 up to bit 30, so categories
 * can be OR-ed into one UInt64. LogManager.CheckDebugFlags tests such a mask against
 * LogManager.DebugFlags with a bitwise AND. DebugFlagsMap gives a printable name for most of the
 * single-bit flags.
 */
using System;
using System.Collections.Generic;

namespace Proxy.Mono.Utility.SymeVio
{
    public class DBG
    {
        /// <summary>
        /// Because 1 &lt;&lt; n is an int expression, n must stay below 31 to keep the constant
        /// positive before it widens to UInt64; a category at bit 31 or above needs 1UL &lt;&lt; n
        /// instead.
        /// </summary>
        public const UInt64 TRANSPORT = 1 << 8;
        public const UInt64 NETCLIENT = 1 << 9;
        public const UInt64 CONNECTIONNEG = 1 << 10;
        public const UInt64 TRANSPORTDATAFLOW = 1 << 11;
        public const UInt64 CERT = 1 << 12;
        public const UInt64 ASF = 1 << 13;
        public const UInt64 ASFDATAFLOW = 1 << 14;
        public const UInt64 MSGSERVER = 1 << 15;
        public const UInt64 DATASET = 1 << 16;
        public const UInt64 RPC = 1 << 17;
        public const UInt64 STATRPT = 1 << 18;
        public const UInt64 HOSTSETTINGS = 1 << 19;
        public const UInt64 HOSTSERVER = 1 << 20;
        public const UInt64 TOPLEVELAPP = 1 << 21;
        public const UInt64 SCREENCAPTURING = 1 << 22;
        public const UInt64 SCREENDATA = 1 << 23;
        public const UInt64 INPUTINJECTION = 1 << 24;
        public const UInt64 _VACANT_ = 1 << 25;
        public const UInt64 WEBSOCKETS = 1 << 26;
        public const UInt64 WEBSOCKETDATA = 1 << 27;
        public const UInt64 RECORDING = 1 << 28;
        public const UInt64 REMOTECONTROLAPP = 1 << 29;
        public const UInt64 REMOTECONTROLAPPTK = 1 << 30;

        /// <summary>
        /// Keys are single-bit values, so a combined mask such as TRANSPORT | CERT (0x1100) is not
        /// a key; naming a mask means testing each bit on its own.
        /// </summary>
        public static readonly Dictionary<UInt64, string> DebugFlagsMap = new Dictionary<UInt64, string> { 
            { TRANSPORT, "TRANSPORT" },
            { NETCLIENT, "NETCLIENT" } ,
            { CONNECTIONNEG, "CONNECTIONNEG"  },
            { TRANSPORTDATAFLOW, "TRANSPORTDATAFLOW" },
            { CERT, "CERT" },
            { ASF, "ASF" } ,
            { ASFDATAFLOW, "ASFDATAFLOW" },
            { MSGSERVER, "MSGSERVER" },
            { DATASET, "DATASET" },
            { RPC, "RPC" },
            { STATRPT, "STATRPT"},
            { HOSTSETTINGS, "HOSTSETTINGS" },
            { HOSTSERVER, "HOSTSERVER" } ,
            { TOPLEVELAPP, "TOPLEVELAPP" } ,
            { SCREENCAPTURING, "SCREENCAPTURING" } ,
            { SCREENDATA, "SCREENDATA" },
            { INPUTINJECTION, "INPUTINJECTION" },
            { _VACANT_, "_VACANT_" },
            { WEBSOCKETS, "WEBSOCKETS" },
            { WEBSOCKETDATA, "WEBSOCKETDATA" },
            { RECORDING, "RECORDING" }
        };
    }
}
