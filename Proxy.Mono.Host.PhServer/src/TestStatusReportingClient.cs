/*
 * Tests a connection to a gateway station. TestGatewayConnection builds a ClientApplication,
 * attaches its events and calls Connect. Every outcome passes through
 * NotifyReplyTargetAboutCertError: a success event, a failure event or a thrown exception. That
 * method closes the application, maps a fixed set of result codes to S_OK, raises
 * TestGatewayConnectionReport and sends an RPC with the result and any certificate error to the
 * optional reply-target server. Cancel closes the application at most once.
 */
using System;
using System.Runtime.InteropServices;

using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Host.PhServer
{
	public class TestStatusReportingClient
	{
		public event OnTestGatewayConnectionReport TestGatewayConnectionReport;

		public delegate void OnTestGatewayConnectionReport(string  Protocol, int  Port, string  Station, int  hResult, ProxyCertError  CertError);

		private string m_bstrProtocol;
		private Int32 m_nPort;
		private string m_bstrGWSSpecifier;
		/// <summary>
		/// The caller's certificate error. It is reported on success and on a thrown exception.
		/// </summary>
		private ProxyCertError m_spICertError;

		private ClientApplication application;
		/// <summary>
		/// Optional. When it is null, no RPC reply is sent.
		/// </summary>
		private MessageServer m_pMessageServerReplyTarget;

		private bool cancelRequested;
		/// <summary>
		/// Set by Cancel so that NotifyReplyTargetAboutCertError does not call Close a second time.
		/// </summary>
		private bool appCloseCalled;

		private InstanceLogger instanceLogger;
		private InstanceLogger Log
		{
			get
			{
				if (instanceLogger == null)
					instanceLogger = new InstanceLogger(Debug.Log, this);
				return instanceLogger;
			}
		}

		public TestStatusReportingClient(string bstrProtocol, int nPort, string bstrGatewayStationSpecifier, ProxyCertError pICertError = null, MessageServer pHostNsmMessageServer = null)
		{
			m_bstrProtocol = bstrProtocol;
			m_nPort = nPort;
			m_bstrGWSSpecifier = bstrGatewayStationSpecifier;
			m_spICertError = pICertError;
			m_pMessageServerReplyTarget = pHostNsmMessageServer;
		}

		/// <summary>This function starts an NSM application and attempts a connection to the gateway.</summary>
		public int TestGatewayConnection()
		{
			var hRes = 0;
			try
			{
				// Each call creates a new application and replaces the field.
				application = new ClientApplication(false, Server.cryptofactory_.Create());
				// The handlers are attached before Connect, so events raised during the attempt
				// reach them.
				application.ConnectFailed += new EventHandler<ErrorEventArgs>(OnAppConnectFailed);
				application.ConnectSucceeded += new EventHandler<ConnectedEventArgs>(OnAppConnectSucceeded);
				application.ConnectionProgress += new EventHandler<ConnectionProgressEventArgs>(OnAppConnectionProgress);
				application.Disconnected += new EventHandler<DisconnectedEventArgs>(OnDisconnected);

				ProtocolDescriptor pds = Settings.Instance.Protocols.ByName(m_bstrProtocol);
				if (pds != null)
				{
					_ = pds.AccessMode;
					_ = pds.ServerRestrictions;
				}

				ProxyCertError pICertError = m_spICertError;
				// The check ignores case, so "ssl" or "Wss" also match. For these protocols a
				// default certificate error with AbortSession is built when the caller gave none.
				if (m_bstrProtocol.StartsWith("SSL", StringComparison.CurrentCultureIgnoreCase) ||
				    m_bstrProtocol.StartsWith("WSS", StringComparison.CurrentCultureIgnoreCase))
				{
					if (pICertError == null)
					{
						pICertError = new ProxyCertError();
						pICertError.Action = CertErrorAction.AbortSession;
						pICertError.Error = unchecked((int)0xC004C02E);
					}
				}

				// Connect to the station we've been asked to.
				application.Connect(m_bstrProtocol, m_nPort, "cGW", m_bstrGWSSpecifier, "",
				                                Proxy.Mono.Transport.PrxNetClient.Asf.ItemNameType.UNC, "", "Host.TestGateway.Function", "",
				                                Proxy.Mono.Transport.PrxNetClient.Asf.MediumType.FLUIT, Proxy.Mono.Transport.PrxNetClient.Asf.MediumType.STREAM,
				                               3, pICertError);
			}
			catch (Exception e)
			{
				Log.WriteWarning(Debug.LOG_TRACE_STAT_REPORT, "TestGatewayConnection failed({0}), attempt to ({1}, {2})",
				                 e.HResult, m_bstrProtocol, m_bstrGWSSpecifier);
				// This path reports the exception's HResult with the caller's certificate error,
				// not the default one built above.
				NotifyReplyTargetAboutCertError(e.HResult, m_spICertError);
			}

			return hRes;
		}

		/// <summary>Cancel the current operation.</summary>
		public void Cancel()
		{
			// Later calls do nothing. TestGatewayConnection must have set application first.
			if (!cancelRequested)
			{
				cancelRequested = true;
				appCloseCalled = true;
				application.Close(false);
			}
		}

		// NSM Application event handlers

		/// <summary>Handles the ConnectSucceeded event.</summary>
		private void OnAppConnectSucceeded(object sender, ConnectedEventArgs e)
		{
			Log.WriteInfo(Debug.LOG_TRACE_STAT_REPORT, "OnAppConnectSucceeded, attempt to ({0}, {1})", m_bstrProtocol, m_bstrGWSSpecifier);
			// A success is reported with result 0 and the caller's certificate error.
			NotifyReplyTargetAboutCertError(0, m_spICertError);
		}

		/// <summary>Handles the ConnectFailed event.</summary>
		private void OnAppConnectFailed(object sender, ErrorEventArgs e)
		{
			Log.WriteInfo(Debug.LOG_TRACE_STAT_REPORT, "OnAppConnectFailed, attempt to ({0}, {1}), error(0x{2:X})",
			              m_bstrProtocol, m_bstrGWSSpecifier, e.Exception.HResult);

			ProxyCertError pICertError = null;
			// This is an exact type match, so a subclass of UntrustedCertificateException falls
			// through to the accepted-error branch.
			if (e.Exception.GetType() == typeof(UntrustedCertificateException))
			{
				pICertError = ((UntrustedCertificateException)e.Exception).CertError;
			}
			else if (application.CurrentConnection != null && application.CurrentConnection.Peer != null &&
			    application.CurrentConnection.Peer.AcceptedCertError != null)
			{
				pICertError = application.CurrentConnection.Peer.AcceptedCertError;
			}
			NotifyReplyTargetAboutCertError(e.Exception.HResult, pICertError);
		}

		private void OnDisconnected(object sender, DisconnectedEventArgs e)
		{
			Log.WriteDebug(Debug.LOG_TRACE_STAT_REPORT, "OnDisconnected, attempt to ({0}, {1}), {2}", m_bstrProtocol, m_bstrGWSSpecifier, e);
		}

		private void OnAppConnectionProgress(object sender, ConnectionProgressEventArgs e)
		{
			Log.WriteDebug(Debug.LOG_TRACE_STAT_REPORT, "OnAppConnectionProgress, attempt to ({0}, {1}), {2}", m_bstrProtocol, m_bstrGWSSpecifier, e.Progress);
		}

		private int NotifyReplyTargetAboutCertError(int hrResult, ProxyCertError pICertError)
		{
			try
			{
				// The application is closed after each outcome unless Cancel already closed it.
				if (!appCloseCalled && application != null)
					application.Close(false);
				// Results equal to any of these codes are reported as S_OK, both to the event and
				// in the RPC.
				if (unchecked((int)0xC004C009) == hrResult ||
				    unchecked((int)0xC004C00A) == hrResult ||
				    unchecked((int)0xC004C018) == hrResult ||
				    unchecked((int)0xC004C01C) == hrResult ||
				    unchecked((int)0xC004C042) == hrResult ||
				    unchecked((int)0x80070005) == hrResult ||
				    unchecked((int)0xC004C066) == hrResult ||
				    unchecked((int)0xC004C05E) == hrResult)
				{
					hrResult = (int)HRESULT.S_OK;
				}

				// Only process if there is anyone interested...
				if ((TestGatewayConnectionReport != null))
				{
					TestGatewayConnectionReport(m_bstrProtocol, m_nPort, m_bstrGWSSpecifier, hrResult, pICertError);
				}

				// The record gets a "certerror" field only when a certificate error exists;
				// otherwise it is sent empty.
				Record cfri = new Record();
				if (pICertError != null)
				{
					Record rec;
					Proxy.Mono.Transport.MsgServer.Utility.GetCertErrorInfo(pICertError, out rec);
					cfri.AddField(GatewayConfigDataset.GetFieldIndex("certerror"), rec.Data);
				}

				if (this.m_pMessageServerReplyTarget != null)
				{
					var rpc = new RpcClient(this.m_pMessageServerReplyTarget, RPCID.HOSTINTERFACE_NSM_ON_GATEWAY_LOG_WRITTEN_NORESULT);

					var protocolAndPort = new ProtocolAndPort(m_bstrProtocol, m_nPort);
					// Protocol and port travel as one string parameter built by ProtocolAndPort.
					rpc.AddParam(protocolAndPort.ToString());
					rpc.AddParam(m_bstrGWSSpecifier);
					rpc.AddParam(hrResult);
					rpc.AddParam(cfri);

					// The call does not wait for a reply. Only a failed invoke result is returned
					// to the caller.
					var hrInvoke = rpc.InvokeNoWait();
					if (HRESULT.FAILED(hrInvoke))
						return hrInvoke;
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and swallowed, and the method still returns S_OK.
				Log.WriteError(Debug.LOG_TRACE_STAT_REPORT, "NotifyReplyTargetAboutCertError for {0}, {1}, caught exception {2}",
				               m_bstrProtocol, m_bstrGWSSpecifier, e);
			}

			return (int)HRESULT.S_OK;
		}
	}
}
