using System;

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
}
