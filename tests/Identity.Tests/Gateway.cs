using System;
using System.Collections.Generic;
using Proxy.Identity.PIMInterfaceLib;
using Proxy.Interface.Log;
using Xunit;

// The account lookup logs through one process-wide sink.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Identity.Tests
{
    /// <summary>
    /// Creates and configures PIMInterface as the gateway service does, with a log sink that
    /// keeps the lines.
    /// </summary>
    class Gateway : IParentDiagnosticLogSink
    {
        public readonly List<string> Lines = new List<string>();

        public void WriteLine(string message)
        {
            lock (Lines) Lines.Add(message);
        }

        public static PIMInterface Create(string serverURL, PIMLocalAccessFlags flags, Gateway log)
        {
            var pim = new PIMInterface();
            pim.configuration.Logger = log;
            pim.configuration.localAccessFlags = flags;
            pim.configuration.serverURL = serverURL;
            pim.configuration.PIMAPIClient = "gateway";
            pim.configuration.PIMAPIKey = "gateway-key";
            return pim;
        }
    }
}
