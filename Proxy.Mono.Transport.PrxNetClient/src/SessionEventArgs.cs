using System;
using System.Collections.Generic;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// A viewer joined (or, as WireProtocolViewerLeftJointArgs, left) a shared session; sent by
    /// the peer as SUBCODE_SYS_FYI_VIEWERENTEREDJOINT / SUBCODE_SYS_FYI_VIEWERLEFTJOINT.
    /// </summary>
    public class WireProtocolViewerEnteredJointArgs : EventArgs
    {
        public WireProtocolViewerEnteredJointArgs()
        {
            DisplayName = "";
            AuthenticatedName = "";
            Protocol = "";
            Address = "";
        }

        /// <summary>
        /// True when the viewer's application id is AppId_Guid, false when it is AppId_I64.
        /// </summary>
        public bool AppIdIsGuid { get; set; }

        public long AppId_I64 { get; set; }

        public Guid AppId_Guid { get; set; }

        public int TypeFlags { get; set; }

        public Guid WksId { get; set; }

        public Guid ProcessId { get; set; }

        public string DisplayName { get; set; }

        public string AuthenticatedName { get; set; }

        public string Protocol { get; set; }

        public string Address { get; set; }
    }

    /// <summary>
    /// A viewer left a shared session. It carries the same details as the entry, so a handler of
    /// either kind can take it.
    /// </summary>
    public class WireProtocolViewerLeftJointArgs : WireProtocolViewerEnteredJointArgs
    {
    }

    /// <summary>
    /// The id of the viewer that now holds input control (SUBCODE_MED_FYI_CONTROLID).
    /// </summary>
    public class WireProtocolFyiControlIdEventArgs : EventArgs
    {
        public WireProtocolFyiControlIdEventArgs(long controlId)
        {
            IsGuid = false;
            ControlId = controlId;
        }

        public WireProtocolFyiControlIdEventArgs(Guid controlIdGuid)
        {
            IsGuid = true;
            ControlIdGuid = controlIdGuid;
        }

        public bool IsGuid { get; private set; }

        public long ControlId { get; private set; }

        public Guid ControlIdGuid { get; private set; }
    }

    /// <summary>
    /// The peer's platform, product and software version (SUBCODE_SYS_FYI_VERSIONDETAIL).
    /// </summary>
    public class WireProtocolysFyiVersionDetailEventArgs : EventArgs
    {
        public WireProtocolysFyiVersionDetailEventArgs(ushort platformId, ushort productId, ushort[] softwareVersion)
        {
            PlatformId = platformId;
            ProductId = productId;
            SoftwareVersion = softwareVersion ?? new ushort[0];
        }

        public ushort PlatformId { get; private set; }

        public ushort ProductId { get; private set; }

        public ushort[] SoftwareVersion { get; private set; }
    }

    /// <summary>
    /// A medium control request of the peer: the medium, and the flag byte that follows it
    /// (REQ_GRANT_CONTROL: unconditionally; REQ_COMMAND_SUPPRESS: suppress).
    /// </summary>
    public class MediumControlRequestEventArgs : EventArgs
    {
        public MediumControlRequestEventArgs(byte[] message)
        {
            Medium = (MediumType)message[3];
            Flag = message.Length > 4 && message[4] != 0;
        }

        public MediumType Medium { get; private set; }

        public bool Flag { get; private set; }
    }

    /// <summary>
    /// A system control request of the peer: REQ_APPOPTIONS' options, or the time in
    /// milliseconds of SET_PLAYPOSITION and SET_PLAYLIMIT.
    /// </summary>
    public class SystemControlRequestEventArgs : EventArgs
    {
        public SystemControlRequestEventArgs(byte[] message)
        {
            if ((SYSTEM_CONTROL_SUBCODE)message[2] == SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_APPOPTIONS)
            {
                Options = new List<APPOPTION>(ASF_FYI_APPOPTIONS.Parse(message).GetAppOptions());
            }
            else
            {
                AsfWire.Require(message, 7);
                Milliseconds = BitConverter.ToUInt32(message, 3);
            }
        }

        public List<APPOPTION> Options { get; private set; }

        public uint Milliseconds { get; private set; }
    }
}
