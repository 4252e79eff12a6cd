/*
 * Keeps a per-gateway copy of a GatewayConfig's fields alongside connection and reporting state,
 * and a list of such entries with its own lock. StoreConfig takes the copy,
 * TestGatewayConfigForEquivalence compares a newer GatewayConfig against it, and
 * ActiveGatewayConfigList gives a locked snapshot and a locked lookup by key.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.PrxCom;

using ApplicationException = System.ApplicationException;

namespace Proxy.Mono.Host.PhServer
{
	/// <summary>
	/// One gateway's configuration as last stored, plus state carried between reports; the fields
	/// are public and the class takes no lock of its own.
	/// </summary>
	public class ActiveGatewayConfig
	                {
		                public GatewayConfig config = null;
		                public string key = null;
		                public string stationSpecifier = null;
		                public string protocol = null;
		                public int port = 0;
		                public int controlMode = 0;
		                public int securityModel = 0;
		                public int statusReportingProtocol = 0;
		                public ActiveGatewayConfigState state = ActiveGatewayConfigState.not_resolved;
		                public uint lastReport = 0;
		                public uint consecutiveFailures = 0;
		                public bool isConnectionActive = false;
		                public bool isCtrlConnection = false;
		                public System.Guid msgServerKey = System.Guid.Empty;

		                /// <summary>
		                /// Keeps the reference and copies seven fields, so later comparisons use
		                /// the values as they stood at this call. A null Config clears the
		                /// reference but leaves the fields copied by the previous call in place.
		                /// </summary>
		                public void StoreConfig(GatewayConfig Config)
		                {
			                config = Config;
			                if (Config != null)
			                {
				                key = config.Key;
				                stationSpecifier = config.StationSpecifier;
				                protocol = config.Protocol;
				                port = config.Port;
				                controlMode = config.ControlMode;
				                securityModel = config.SecurityModel;
				                statusReportingProtocol = config.StatusReportingProtocol;
			                }
		                }

		                /// <summary>
		                /// Checks six fields in turn and returns false at the first difference.
		                /// statusReportingProtocol is not compared, so configs that differ only
		                /// there count as equivalent. Config must not be null, because its
		                /// properties are read without a check. Strings compare by value, and two
		                /// nulls are equal.
		                /// </summary>
		                public bool TestGatewayConfigForEquivalence(GatewayConfig Config)
		                {
			                if (key != Config.Key)
				                return false;
			                if (stationSpecifier != Config.StationSpecifier)
				                return false;
			                if (protocol != Config.Protocol)
				                return false;
			                if (port != Config.Port)
				                return false;
			                if (controlMode != Config.ControlMode)
				                return false;
			                if (securityModel != Config.SecurityModel)
				                return false;

			                return true;
		                }
	                  }

	/// <summary>
	/// List of entries with its own critical section; only CopyToArray and ByKey take it, and
	/// inherited List members do not.
	/// </summary>
	public class ActiveGatewayConfigList : List<ActiveGatewayConfig>
	{
		public PrxCriticalSection m_crit = null;

		public ActiveGatewayConfigList():base()
		{
			m_crit = new PrxCriticalSection();
		}

		/// <summary>
		/// Copies the entries from init but creates a new lock rather than sharing init's.
		/// </summary>
		public ActiveGatewayConfigList(ActiveGatewayConfigList init):base(init)
		{
			m_crit = new PrxCriticalSection();
		}

		public ActiveGatewayConfig[] CopyToArray()
               {
                       // Takes the lock only long enough to snapshot the entries, so callers can
                       // iterate the returned array without holding it.
                       var l = new SimpleLock(ref m_crit);
                       var items = ToArray();
                       l.Unlock();

                       return items;
               }

		/// <summary>
		/// Returns the first entry whose key equals key, found under the lock; null when none
		/// matches. With duplicate keys only the earliest entry is returned.
		/// </summary>
		public ActiveGatewayConfig ByKey(string key)
	                {
		                ActiveGatewayConfig pRet = null;
		                m_crit.Lock(() =>
		                { pRet = this.Find((ActiveGatewayConfig p) => { return (p.key == key); }); });

		                return pRet;
	                }
	}


} // Proxy.Mono.Host.PhServer
