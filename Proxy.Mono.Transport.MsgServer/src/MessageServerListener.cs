/*
 * Connects callers to the ServerMgr singleton. Listen registers an application name with
 * ServerMgr. For each new connection that ServerMgr reports, the listener builds a MessageServer,
 * gives it the ClientApplication and the V2 header version, and hands it to AcceptConnection
 * subscribers. Only then does it tell the application that a local sink is attached. ServerMgr
 * errors are forwarded through the Error event until Stop removes the registered applications and
 * the handler.
 */
using System;
using Proxy.Mono.Transport.PrxNetClient;

using System.Collections.Generic;


namespace Proxy.Mono.Transport.MsgServer
{
    public class MessageServerListener
    {
        public delegate void AcceptConnectionHandler(MessageServer server);
        public delegate void ErrorHandler(Exception exception);

        public event AcceptConnectionHandler AcceptConnection;
        public event ErrorHandler Error;

        /// <summary>
        /// This value is copied into every MessageServer created afterwards. The constructor sets
        /// it to Int32.MaxValue until a caller changes it.
        /// </summary>
        int protocolVersionForV2Headers_;
        /// <summary>
        /// Holds the names already registered, so a repeated Listen call does not register twice,
        /// and Stop can remove each name.
        /// </summary>
        List<string> applications_ = new List<string>();

        public MessageServerListener()
        {
            protocolVersionForV2Headers_ = Int32.MaxValue;
            ServerMgr.Instance.Error += new ServerMgr.ErrorHandler(Instance_Error);
        }

        /// <summary>
        /// Protocol and Port are not used, and the method always returns 0.
        /// </summary>
        public int Listen(TransportProtocols Protocol, int Port, string Application)
        {
            if (applications_.FindIndex(x => x == Application) == -1)
            {
                applications_.Add(Application);

                ServerMgr.Instance.AddApplication(Application);
                ServerMgr.Instance.WatchForNewApplications(Application, Instance_NewMsgServerConnection);
            }

            return 0;
        }

        public void Stop()
        {
            foreach (string app in applications_)
            {
                ServerMgr.Instance.RemoveApplication(app);
            }

            // Unsubscribing with a new delegate works because delegates compare equal when target
            // and method match.
            ServerMgr.Instance.Error -= new ServerMgr.ErrorHandler(Instance_Error);
        }

        private void Instance_Error(Exception exception)
        {
            if (Error != null)
                Error(exception);
        }

        /// <summary>
        /// This is a factory hook, so a subclass can return a derived MessageServer.
        /// </summary>
        protected virtual MessageServer CreateMessageServer()
        {
            return new MessageServer();
        }

        void Instance_NewMsgServerConnection(string id, ClientApplication newapp)
        {
            var messageServer = this.CreateMessageServer();
            messageServer.SetApplication(newapp);
            messageServer.ProtocolVersionForV2Headers = this.ProtocolVersionForV2Headers;

            if (AcceptConnection != null)
                AcceptConnection(messageServer);

            // This runs after the AcceptConnection handlers return, so subscribers have the server
            // before the application is told a sink is attached.
            newapp.LocalSinkAttached();
        }

        public int ProtocolVersionForV2Headers { get { return protocolVersionForV2Headers_; } set { protocolVersionForV2Headers_ = value; } }
    }
}
