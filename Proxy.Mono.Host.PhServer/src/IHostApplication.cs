using System;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Host.PhServer
{
    /// <summary>
    /// One hosted application instance as seen by the host server.
    /// </summary>
    public interface IHostApplication
    {
        /// The event detailing what application user info was removed.
        event EventHandler<AppIdEventArgs> ApplicationDisconnected;

        /// Called when start should be running
        void Start();

        ///  Called as the application is about to terminate
        bool Stop();

        /// Send error to the application
        void SendError(int error);

        /// Globally unique application instance ID.
        Guid Id { get; }

        /// Application code: cRC, cTT, cAF, cRP, cFT, cHC, cWB, cCH, etc.
        String Application { get; }

        /// Namely to set the AppClass in the AppId facade, since all other member functions reference AppId.
        /// And for calls that must retain object, to call the HostedApplication that owns this object.
        ClientApplication ClientApplicationInstance { get; }
    }
}
