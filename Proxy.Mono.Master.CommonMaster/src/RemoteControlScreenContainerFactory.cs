/*
 * Abstract factory, reached through a static Instance that must be assigned before use, building
 * one screen container per session.
 */
namespace Proxy.Mono.Master.CommonMaster
{
    public abstract class RemoteControlScreenContainerFactory
    {
        // implement this as a Singleton...
        static public RemoteControlScreenContainerFactory Instance { get; set; }

        public abstract IRemoteControlScreenContainer CreateRemoteControlScreenContainer(RemoteControlSessionInfo SessionInfo);
    }
}
