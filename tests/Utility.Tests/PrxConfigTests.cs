/*
 * Tests PrxDebugLogConfig and WorkstationConfig against an in-memory IPrxConfigHandler installed
 * as Global.Handler. They cover saving the log level and flags and loading them back, the defaults
 * when values are absent compared with an EmptyConfigHandler, and a workstation id that is stored
 * once and reused. The shared "LogManager" collection keeps these tests from running in parallel
 * with others that change the global log settings.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using Xunit;

namespace Utility.Tests
{
    [Collection("LogManager")]
    public class PrxConfigTests
    {
        [Fact]
        public void DebugLogConfigRoundTripsThroughTheHandler()
        {
            var store = new MemoryConfig();
            Global.Handler = store;
            // The values are set, saved and then cleared, so the asserts can only pass if Load
            // reads back what was saved.
            LogManager.LogLevel = LogLevel.Info;
            LogManager.DebugFlags = DBG.RPC | DBG.CERT;
            PrxDebugLogConfig.Instance.SaveLevel();
            PrxDebugLogConfig.Instance.SaveFlags();
            LogManager.LogLevel = LogLevel.None;
            LogManager.DebugFlags = 0;

            PrxDebugLogConfig.Instance.Load();

            // Level Info is stored as the string "3".
            Assert.Equal("3", store.Values["DiagPreferenceLevel"]);
            Assert.Equal(LogLevel.Info, LogManager.LogLevel);
            Assert.Equal(DBG.RPC | DBG.CERT, LogManager.DebugFlags);
        }

        [Fact]
        public void DebugLogConfigDefaultsDependOnMissingOrEmptyValues()
        {
            Global.Handler = new MemoryConfig();
            PrxDebugLogConfig.Instance.Load();
            // Absent values in an empty store give level Error, unlike the EmptyConfigHandler case
            // below.
            Assert.Equal(LogLevel.Error, LogManager.LogLevel);

            Global.Handler = new EmptyConfigHandler();
            PrxDebugLogConfig.Instance.Load();
            Assert.Equal(LogLevel.None, LogManager.LogLevel);
            Assert.Equal(0UL, LogManager.DebugFlags);
        }

        [Fact]
        public void WorkstationIdIsCreatedOnceAndKept()
        {
            var store = new MemoryConfig();
            Global.Handler = store;

            Guid first = WorkstationConfig.Instance.WorkstationId;

            Assert.Equal(first, WorkstationConfig.Instance.WorkstationId);
            Assert.Equal(first.ToString(), store.Values["prxworkstationid"]);
            Global.Handler = new EmptyConfigHandler();
            // With a handler that keeps nothing, every read generates a new id, so two reads
            // differ.
            Assert.NotEqual(WorkstationConfig.Instance.WorkstationId, WorkstationConfig.Instance.WorkstationId);
        }

        class MemoryConfig : IPrxConfigHandler
        {
            public Dictionary<string, string> Values = new Dictionary<string, string>();
            /// <summary>
            /// For an absent name, TryGetValue leaves Value null.
            /// </summary>
            public void GetValue(string Name, out string Value) { Values.TryGetValue(Name, out Value); }
            /// <summary>
            /// Only string values are kept; the dictionary and list overloads store nothing.
            /// </summary>
            public void GetValue(string Name, out Dictionary<string, string> Value) { Value = null; }
            public void GetValue(string Name, out List<Dictionary<string, string>> Value) { Value = null; }
            public void SetValue(string Name, string Value) { Values[Name] = Value; }
            public void SetValue(string Name, Dictionary<string, string> Value) { }
            public void SetValue(string Name, List<Dictionary<string, string>> Value) { }
            public void RemoveValue(string Name) { Values.Remove(Name); }
            public void GetUserPreferenceValue(string Name, out string Value) { Value = null; }
            public void SetUserPreferenceValue(string Name, string Value) { }
            public void Save() { }
        }
    }
}
