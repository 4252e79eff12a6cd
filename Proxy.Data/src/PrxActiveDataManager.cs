/*
 * Turns the active-session rows returned by Db into collections of display entities. Each paged
 * list method passes the page number, page size and any sort expression or identity filters to one
 * Db query. It then reads the total from the rows and maps every row into a new entity, shifting
 * start times by the caller's offset and either storing the shifted time with its format or
 * formatting it into text. The ById methods return a single record with no time shift or
 * formatting. Every Db result is read inside a using block, so it is disposed once the loop
 * finishes or throws.
 */
namespace Proxy.Data
{
    #region using ...

    using System;
    using Proxy.Common.Enums;
    using Proxy.Common.Utils;
    using Proxy.Entity.Active;
    using Proxy.Entity.Web;

    #endregion

    /// <summary>
    /// Reads active sessions page by page and turns database rows into display objects. Times are
    /// shifted by the caller's offset, and flags become image keys, where an empty string or
    /// "nodisplay" means no image.
    /// </summary>
    public class PrxActiveDataManager : ProxyDataManager
    {
        /// <summary>
        /// The parameterless form leaves connection setup to the base class's parameterless
        /// constructor.
        /// </summary>
        public PrxActiveDataManager()
        { }

        /// <summary>
        /// The connection string goes straight to the base class without any check here.
        /// </summary>
        public PrxActiveDataManager(string connectionString)
            : base(connectionString)
        { }

        /// <summary>
        /// Returns one page of concurrent users. The total count reports all matching rows, not
        /// just this page, and is zero when the page is empty.
        /// </summary>
        public ActiveConcurrentUserCollection GetActiveConcurrentData(
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            ActiveConcurrentUserCollection col = new ActiveConcurrentUserCollection();
            totalCount = 0;

            // Paging and sorting are done by the query; this method only maps the rows it returns,
            // in the order received.
            using (var items = Db.GetConcurrentUser(pageNumber, rowsPerPage, sortExpression))
            {
                foreach (var item in items)
                {
                    // The total is taken from the first row, since every row of the page carries
                    // the same total. An empty page leaves it at zero.
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    // Each boolean flag picks a fixed image key or an empty string; this list uses
                    // empty strings where the detail list uses nodisplay. Example: a row with PRP
                    // true and the other flags false gets prp as RecordingPlaybackImage and empty
                    // strings for the other four. The start time stays a DateTime shifted by the
                    // offset, with the format stored beside it, and the category is cast to the
                    // enum unchecked.
                    ActiveConcurrentUser c = new ActiveConcurrentUser()
                    {
                        TotalCount = item.TotalCount,
                        ConcurrentId = item.ConcurrentId,
                        GatewayId = item.GatewayId,
                        LicenseCount = item.LicenseCount,
                        AuthenticatedUser = item.AuthenticatedUser,
                        IdentityId = item.IdentityId,
                        IpAddress = item.IpAddress,
                        ConnectedHostCount = item.HostCount,
                        OtherGWConnectionImage = (item.PGW) ? "pgw" : string.Empty,
                        RecordingPlaybackImage = (item.PRP) ? "prp" : string.Empty,
                        MasterGWConnectionImage = (item.PMC) ? "pmc" : string.Empty,
                        WCGatewayConnectionImage = (item.PWC) ? "pwc" : string.Empty,
                        GatewayRCConnectionImage = (item.PRC) ? "prc" : string.Empty,
                        UserCategory = (UserCategoryEnum)item.UserCategory,
                        WorkstationId = item.WorkstationId,
                        StartTime = item.StartTime.Add(localTimeOffset),
                        DateTimeFormat = dateTimeFormat
                    };

                    col.Add(c);
                }
            }

            return col;
        }

        /// <summary>
        /// Returns one page of connections for a single concurrent user. No sort expression is
        /// passed, so the stored order is used.
        /// </summary>
        public ActiveConcurrentUserDetailCollection GetActiveConcurrentDetailData(
            int pageNumber,
            int rowsPerPage,
            out int totalCount,
            TimeSpan localTimeOffset,
            Guid concurrentId,
            int identityId,
            bool clientPerm,
            bool masterPerm,
            string dateTimeFormat)
        {
            ActiveConcurrentUserDetailCollection col = new ActiveConcurrentUserDetailCollection();
            totalCount = 0;

            // Row values are copied into locals so the three connection-type tests below read the
            // same text.
            string connectionType;
            string applicationName;

            // Each permission flag decides one filter argument: a caller holding the permission
            // sends null, and one without it sends its own identityId. For example, clientPerm
            // true and masterPerm false sends null and then identityId.
            using (var items = Db.GetConcurrentUserDetail(
                concurrentId,
                pageNumber,
                rowsPerPage,
                string.Empty,
                (clientPerm ? (int?)null : identityId),
                (masterPerm ? (int?)null : identityId)))
            {
                foreach (var item in items)
                {
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    connectionType = item.ConnectionType;
                    applicationName = item.ApplicationName;

                    // Only ActiveClient rows get a connection-type image, and then exactly one of
                    // three. An application name ending in Console gives pwc, one ending in Master
                    // gives pmc, and any other gives pgw. For example, ActiveClient with
                    // application Admin Console gets pwc, and nodisplay for the other two.
                    // RecordingPlayback and ActiveMaster rows get prp or prc instead.
                    // ConnectedHostCount is always zero in this view.
                    ActiveConcurrentUserDetail c = new ActiveConcurrentUserDetail()
                    {
                        ConcurrentId = item.ConcurrentId,
                        GatewayId = item.GatewayId,
                        LicenseCount = item.LicenseCount,
                        AuthenticatedUser = item.AuthenticatedUser,
                        IdentityId = item.IdentityId,
                        IpAddress = item.IpAddress,
                        ConnectedHostCount = 0,
                        WCGatewayConnectionImage = connectionType.Equals("ActiveClient") && applicationName.EndsWith("Console") ? "pwc" : "nodisplay",
                        MasterGWConnectionImage = connectionType.Equals("ActiveClient") && applicationName.EndsWith("Master") ? "pmc" : "nodisplay",
                        OtherGWConnectionImage = connectionType.Equals("ActiveClient") && !applicationName.EndsWith("Console") && !applicationName.EndsWith("Master") ? "pgw" : "nodisplay",
                        RecordingPlaybackImage = item.ConnectionType.Equals("RecordingPlayback") ? "prp" : "nodisplay",
                        GatewayRCConnectionImage = item.ConnectionType.Equals("ActiveMaster") ? "prc" : "nodisplay",
                    };

                    // Ordinal, case-sensitive match on the exact station text. A row that differs
                    // only in case or spacing is treated as an ordinary connection.
                    bool isGatewayService = item.StationName.Equals("Gateway: GWNAME");

                    // The three branches are exclusive and checked in this order. A gateway
                    // service row wins even if it is also flagged as a recording playback.
                    if (isGatewayService)
                    {
                        // Gateway service rows hide every capability image and show a fixed
                        // service text. IGS is set true only in this branch.
                        c.CBImage = "nodisplay";
                        c.CHImage = "nodisplay";
                        c.FTImage = "nodisplay";
                        c.RCImage = "nodisplay";
                        c.RDImage = "nodisplay";
                        c.RPImage = "nodisplay";
                        c.ICImage = "nodisplay";
                        c.ServiceText = "Gateway Data Services";
                        c.IGS = true;
                        c.StationName = item.StationName;
                    }
                    else if (item.IRP)
                    {
                        // Playback rows also hide all capability images but keep IGS false, and
                        // their service text differs from the gateway text.
                        c.CBImage = "nodisplay";
                        c.CHImage = "nodisplay";
                        c.FTImage = "nodisplay";
                        c.RCImage = "nodisplay";
                        c.RDImage = "nodisplay";
                        c.RPImage = "nodisplay";
                        c.ICImage = "nodisplay";
                        c.ServiceText = "Playing Recording";
                        c.IGS = false;
                        // The recording start time is appended only when known. For example, a
                        // station "WS1" with a recording start of 10:00 UTC and an offset of +2h
                        // shows as "WS1 @ " followed by 12:00 in the given format. A null start
                        // leaves the name bare.
                        c.StationName = string.Concat(
                            item.StationName,
                            ((item.RecStartTime == null) ? string.Empty : " @ " + ProxyUtils.ToDateTimeString(((DateTime)item.RecStartTime).Add(localTimeOffset), dateTimeFormat)));
                    }
                    else
                    {
                        // Normal rows take each capability image from its flag through
                        // ImageHelper. The pairing is not by letters everywhere: CL drives CBImage
                        // and AD drives RDImage.
                        c.CBImage = ImageHelper.CBImage(item.CL);
                        c.CHImage = ImageHelper.CHImage(item.CH);
                        c.FTImage = ImageHelper.FTImage(item.FT);
                        c.RCImage = ImageHelper.RCImage(item.RC);
                        c.RDImage = ImageHelper.RDImage(item.AD);
                        c.RPImage = ImageHelper.RPImage(item.RP);
                        c.ICImage = ImageHelper.ICImage(item.IC);
                        c.ServiceText = string.Empty;
                        c.IGS = false;
                        c.StationName = item.StationName;
                    }
                    // These assignments run after the branch for every row, so they apply to
                    // gateway, playback and normal rows alike.
                    c.IC = item.IC;
                    // The numeric category is cast unchecked, so a value outside UserCategoryEnum
                    // is kept as a bare number.
                    c.UserCategory = (UserCategoryEnum)item.UserCategory;
                    c.IpAddress = item.IpAddress;
                    c.ClientWorkstationId = item.ClientWorkstationId;
                    // Shifted by the caller's offset; for example, a 09:30 start with an offset of
                    // minus one hour becomes 08:30. The format string is stored so rendering can
                    // happen later.
                    c.StartTime = item.StartTime.Add(localTimeOffset);
                    c.ApplicationName = item.ApplicationName;
                    c.HostKey = item.HostKey;
                    c.ProcessId = item.ProcessId;
                    c.AppGroup = item.AppGroup;
                    c.ClientKey = item.ClientKey;
                    c.Id = item.Id;
                    // Value throws InvalidOperationException when the row carries no total, so
                    // every detail row must supply both totals or the whole page fails to load.
                    c.TotalDataServiceCount = item.TotalDataServiceCount.Value;
                    c.TotalInputControlCount = item.TotalInputControlCount.Value;
                    // IRP is copied even for gateway rows, so a row can have IGS and IRP both
                    // true.
                    c.IRP = item.IRP;
                    c.DateTimeFormat = dateTimeFormat;

                    col.Add(c);
                }    
            }

            return col;
        }

        /// <summary>
        /// When several rows match, the last row wins. With no rows, null is returned.
        /// </summary>
        public ConcurrentUserData GetActiveConcurrentUserById(Guid concurrentId)
        {
            ConcurrentUserData user = null;

            using (var list = Db.GetConcurrentUserById(concurrentId))
            {
                foreach (var item in list)
                {
                    // StartTime is copied raw, with no offset applied, unlike the paged lists, and
                    // each row builds a fresh object instead of updating the earlier one.
                    user = new ConcurrentUserData()
                    {
                        AuthenticatedUser = item.AuthenticatedUser,
                        ConcurrentId = item.ConcurrentId,
                        GatewayDataServices = item.GatewayDataServices,
                        GatewayId = item.GatewayId,
                        HasInputControl = item.HasInputControl,
                        IpAddress = item.IpAddress,
                        LicenseCount = item.LicenseCount,
                        MasterConnectionServices = item.MasterConnectionServices,
                        StartTime = item.StartTime,
                        TokenId = item.TokenId,
                        UserCategory = (UserCategoryEnum)item.UserCategory,
                        WorkstationId = item.WorkstationId
                    };
                }
            }

            return user;
        }

        /// <summary>
        /// Returns one page of active hosts for the token. Here the start time is formatted into
        /// text rather than stored as a date.
        /// </summary>
        public ActiveHostCollection GetActiveHostData(
            int tokenId,
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            ActiveHostCollection col = new ActiveHostCollection();
            totalCount = 0;

            // tokenId narrows the query, and sorting and paging are done by Db.
            using (var items = Db.GetActiveHostView(tokenId, pageNumber, rowsPerPage, sortExpression))
            {
                foreach (ActiveHostView item in items)
                {
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    // StationName shows only the host name when HostName equals HostMachineName
                    // ignoring case; otherwise the machine name follows in brackets. Then comes
                    // "via", the protocol with every IP inside it turned into UDP, "at" and the
                    // host address. Example: WS1, machine PC7, protocol IP gives "WS1 (PC7) via
                    // UDP at" plus the address. Protocol replaces only an exact IP, so IPX stays
                    // IPX there but becomes UDPX in StationName. HostKey is lowercased, and the
                    // start time is formatted into text.
                    ActiveHost h = new ActiveHost()
                    {
                        ApplicationName = item.ApplicationName,
                        MasterKey = item.Masterkey,
                        HostKey = item.Hostkey.ToLower(),
                        AuthenticatedUser = item.AuthenticatedUser,
                        CBImage = ImageHelper.CBImage(item.CL),
                        CHImage = ImageHelper.CHImage(item.CH),
                        FTImage = ImageHelper.FTImage(item.FT),
                        RCImage = ImageHelper.RCImage(item.RC),
                        RDImage = ImageHelper.RDImage(item.AD),
                        RPImage = ImageHelper.RPImage(item.RP),
                        EncryptionDescription = item.EncryptionDescription,
                        ICImage = ImageHelper.ICImage((bool)item.HasInputControl),
                        IC = (bool)item.HasInputControl,
                        IpAddress = item.IpAddress,
                        HostName = item.HostName,
                        HostMachineName = item.HostMachineName,
                        HostIpAddress = item.HostIpAddress,
                        StationName = string.Concat(
                        ((item.HostName.Equals(item.HostMachineName, StringComparison.CurrentCultureIgnoreCase)) ? item.HostName : item.HostName + " (" + item.HostMachineName + ")"),
                        " via ",
                        item.HostProtocol.Replace("IP", "UDP"),
                        " at ",
                        item.HostIpAddress),
                        IsEncrypted = Convert.ToBoolean(item.IsEncrypted),
                        MasterName = item.MasterName,
                        MasterUser = item.MasterUser,
                        Protocol = item.Protocol.Equals("IP") ? "UDP" : item.Protocol,
                        StartTime = ProxyUtils.ToDateTimeString(item.StartTime.Add(localTimeOffset), dateTimeFormat),
                        TotalCount = item.TotalCount,
                        UserCategory = (UserCategoryEnum)item.UserCategory,
                        Id = item.Id,
                        GatewayId = item.GatewayId
                    };

                    col.Add(h);
                }
            }

            return col;
        }

        /// <summary>
        /// Returns the last matching client row, or null if none matches.
        /// </summary>
        public ClientData GetActiveClientById(Guid clientId)
        {
            ClientData client = null;

            using (var items = Db.GetActiveClientById(clientId))
            {
                foreach (var item in items)
                {
                    // Every field is copied as stored: StartTime is not shifted, and UserCategory
                    // is not cast to the enum here.
                    client = new ClientData()
                    {
                        Id = item.Id,
                        ApplicationName = item.ApplicationName,
                        AuthenticatedUser = item.AuthenticatedUser,
                        AuthenticationMethod = item.AuthenticationMethod,
                        ClientKey = item.ClientKey,
                        ClientUser = item.ClientUser,
                        EncryptionDescription = item.EncryptionDescription,
                        GatewayId = item.GatewayId,
                        IdentityId = item.IdentityId,
                        IpAddress = item.IpAddress,
                        IpAddressSortable = item.IpAddressSortable,
                        IsEncrypted = item.IsEncrypted,
                        MachineName = item.MachineName,
                        Port = item.Port,
                        ProcessId = item.ProcessId,
                        Protocol = item.Protocol,
                        StartTime = item.StartTime,
                        UserCategory = item.UserCategory
                    };
                }
            }

            return client;
        }

        /// <summary>
        /// Returns one page of active clients, using the same permission rule as the detail list:
        /// each permission held sends null for its identity argument, otherwise identityId. The
        /// total is taken from the first row.
        /// </summary>
        public ActiveClientCollection GetActiveClientData(
            int identityId,
            bool clientPerm,
            bool masterPerm,
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            ActiveClientCollection col = new ActiveClientCollection();
            totalCount = 0;

            using (var items = Db.GetActiveClientView(
                            pageNumber,
                            rowsPerPage,
                            sortExpression,
                            (clientPerm ? (int?)null : identityId),
                            (masterPerm ? (int?)null : identityId)))
            {
                foreach (var item in items)
                {
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    // Only keys and identity are set in the initializer; everything else is filled
                    // in after the gateway, playback or normal branch.
                    ActiveClient c = new ActiveClient()
                    {
                        ClientKey = item.ClientKey,
                        TargetKey = item.TargetKey,
                        AuthenticatedUser = item.AuthenticatedUser,
                        IdentityId = item.IdentityId
                    };

                    // Same exact, case-sensitive gateway test as in the detail view. The branch
                    // order is gateway, then playback, then normal.
                    if (item.ClientTarget.Equals("Gateway: GWNAME"))
                    {
                        // Gateway rows hide every capability image and get IGS true, as in the
                        // detail view.
                        c.CBImage = "nodisplay";
                        c.CHImage = "nodisplay";
                        c.FTImage = "nodisplay";
                        c.RCImage = "nodisplay";
                        c.RDImage = "nodisplay";
                        c.RPImage = "nodisplay";
                        c.ICImage = "nodisplay";
                        c.ServiceText = "Gateway Data Services";
                        c.IGS = true;
                        c.ClientTarget = item.ClientTarget;
                    }
                    else if (item.IRP)
                    {
                        // Playback rows hide the images too but leave IGS false.
                        c.CBImage = "nodisplay";
                        c.CHImage = "nodisplay";
                        c.FTImage = "nodisplay";
                        c.RCImage = "nodisplay";
                        c.RDImage = "nodisplay";
                        c.RPImage = "nodisplay";
                        c.ICImage = "nodisplay";
                        c.ServiceText = "Playing Recording";
                        c.IGS = false;
                        // The target is suffixed with the shifted recording start only when one
                        // exists; otherwise it stays unchanged.
                        c.ClientTarget = string.Concat(
                            item.ClientTarget,
                            ((item.RecStartTime == null) ? string.Empty : " @ " + ProxyUtils.ToDateTimeString(((DateTime)item.RecStartTime).Add(localTimeOffset), dateTimeFormat)));
                    }
                    else
                    {
                        // As in the detail view, ImageHelper maps each flag, with CL driving
                        // CBImage and AD driving RDImage.
                        c.CBImage = ImageHelper.CBImage(item.CL);
                        c.CHImage = ImageHelper.CHImage(item.CH);
                        c.FTImage = ImageHelper.FTImage(item.FT);
                        c.RCImage = ImageHelper.RCImage(item.RC);
                        c.RDImage = ImageHelper.RDImage(item.AD);
                        c.RPImage = ImageHelper.RPImage(item.RP);
                        c.ICImage = ImageHelper.ICImage(item.IC);
                        c.ServiceText = string.Empty;
                        c.IGS = false;
                        c.ClientTarget = item.ClientTarget;
                    }
                    // These fields are set for every branch. Unlike the detail view, the start
                    // time below is formatted into text.
                    c.IC = item.IC;
                    c.IpAddress = item.IpAddress;
                    c.ProcessId = item.ProcessId;
                    c.ApplicationName = item.ApplicationName;
                    c.AuthenticationMethod = item.AuthenticationMethod;
                    c.ClientName = item.ClientName;
                    // The IP address is assigned twice with the same value, so the second
                    // assignment changes nothing.
                    c.IpAddress = item.IpAddress;
                    c.MachineName = item.MachineName;
                    c.ClientUser = item.ClientUser;
                    // An exact "IP" protocol is displayed as UDP; other protocols pass through.
                    c.Protocol = item.Protocol.Equals("IP") ? "UDP" : item.Protocol;
                    c.UserCategory = (UserCategoryEnum)item.UserCategory;
                    // Example: a stored 23:30 with an offset of plus one hour formats as 00:30 on
                    // the next day.
                    c.StartTime = ProxyUtils.ToDateTimeString(item.StartTime.Add(localTimeOffset), dateTimeFormat);
                    c.Id = item.Id;
                    c.IRP = item.IRP;
                    c.GatewayId = item.GatewayId;

                    col.Add(c);
                }    
            }

            return col;
        }

        /// <summary>
        /// Returns the last matching recording, or null. The cast throws if the stop time is null.
        /// </summary>
        public RecordingData GetActiveRecordingById(Guid recordingId)
        {
            RecordingData recordingData = null;

            using (var list = Db.GetActiveRecordingById(recordingId))
            {
                foreach (var item in list)
                {
                    // No time offset is applied, and RelativeStopTime keeps its full value, unlike
                    // the paged list, which divides it by 60.
                    recordingData = new RecordingData()
                    {
                        Id = item.Id,
                        ApplicationName = item.ApplicationName,
                        ClientIpAddress = item.ClientIpAddress,
                        ClientIpAddressSortable = item.ClientIpAddressSortable,
                        ExtensionTag = item.ExtensionTag,
                        GatewayId = item.GatewayId,
                        HostKey = item.HostKey,
                        IdentityId = item.IdentityId,
                        ProcessId = item.ProcessId,
                        RecordingFile = item.RecordingFile,
                        RecordingStatus = item.RecordingStatus,
                        RelativeStopTime = (int)item.RelativeStopTime,
                        SessionBased = item.SessionBased,
                        SessionKey = item.SessionKey,
                        StartedBy = item.StartedBy,
                        StartTime = item.StartTime,
                        WorkstationId = item.WorkstationId,
                        WorkstationUser = item.WorkstationUser,
                        StationName = item.StationName
                    };
                }
            }

            return recordingData;
        }

        /// <summary>
        /// Returns one page of active recordings for a token and host key. displayAll true sends
        /// null for the identity argument; otherwise identityId is sent. The total is taken from
        /// the first row.
        /// </summary>
        public ActiveRecordingCollection GetActiveRecordings(
            int identityId,
            bool displayAll,
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            out int totalCount,
            TimeSpan localTimeOffset,
            int tokenId,
            string hostKey,
            string dateTimeFormat)
        {
            totalCount = 0;
            ActiveRecordingCollection col = new ActiveRecordingCollection();

            using (var rec = Db.GetActiveRecordingView(
                tokenId,
                pageNumber,
                rowsPerPage,
                sortExpression,
                hostKey,
                (displayAll ? (int?)null : identityId)))
            {
                foreach (var item in rec)
                {
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    // RelativeStopTime and NewRelativeStopTime start out equal. Both are the
                    // stored value cast to int and then divided by 60 with integer division, so
                    // 150 gives 2 and 59 gives 0. The start time stays a DateTime shifted by the
                    // offset.
                    ActiveRecording ar = new ActiveRecording()
                    {
                        ApplicationName = item.ApplicationName,
                        ClientIpAddress = item.ClientIpAddress,
                        ExtensionTag = item.ExtensionTag,
                        HostIpAddress = item.HostIpAddress,
                        HostKey = item.HostKey,
                        Id = item.Id,
                        GatewayId = item.GatewayId,
                        RecordingFile = item.RecordingFile,
                        RelativeStopTime = (int)item.RelativeStopTime / 60,
                        NewRelativeStopTime = (int)item.RelativeStopTime / 60,
                        SessionKey = item.SessionKey,
                        StartedBy = item.StartedBy,
                        IdentityId = item.IdentityId,
                        StartTime = item.StartTime.Add(localTimeOffset),
                        StationName = item.StationName,
                        WorkstationUser = item.WorkstationUser,
                        DateTimeFormat = dateTimeFormat
                    };

                    col.Add(ar);
                }    
            }

            return col;
        }


        /// <summary>
        /// Returns the last matching host row, or null when the id is unknown.
        /// </summary>
        public HostData GetActiveHostById(Guid hostId)
        {
            HostData host = null;

            using (var list = Db.GetActiveHostById(hostId))
            {
                foreach (var item in list)
                {
                    // Every field is copied as stored, with no time shift and no IP-to-UDP rewrite
                    // of Protocol.
                    host = new HostData()
                    {
                        Id = item.Id,
                        EncryptionDescription = item.EncryptionDescription,
                        EnumService = item.EnumService,
                        GatewayId = item.GatewayId,
                        HostKey = item.HostKey,
                        InputControlId = item.InputControlId,
                        IpAddress = item.IpAddress,
                        IpAddressSortable = item.IpAddressSortable,
                        IsEncrypted = item.IsEncrypted,
                        Port = item.Port,
                        Protocol = item.Protocol,
                        StartTime = item.StartTime,
                        StationName = item.StationName
                    };
                }
            }

            return host;
        }

        /// <summary>
        /// Lists every service of one host without paging. A null port is shown as zero.
        /// </summary>
        public ActiveHostServiceCollection GetActiveHostServices(string hostKey, TimeSpan localTimeOffset, string dateTimeFormat)
        {
            ActiveHostServiceCollection col = new ActiveHostServiceCollection();

            // Filtered by hostKey alone, with no paging, sort or total count.
            using (var items = Db.GetActiveHostServices(hostKey))
            {
                foreach (var item in items)
                {
                    // EnumService is cast to HostService unchecked, an exact IP protocol becomes
                    // UDP, and the shifted start time is kept with its format.
                    ActiveHostService ahs = new ActiveHostService()
                    {
                        EncryptionDescription = item.EncryptionDescription,
                        EnumService = (HostService)item.EnumService,
                        HostKey = item.HostKey,
                        Id = item.Id,
                        InputControlid = item.InputControlId,
                        IpAddress = item.IpAddress,
                        IsEncrypted = item.IsEncrypted,
                        Port = item.Port == null ? 0 : (int)item.Port,
                        Protocol = item.Protocol.Equals("IP") ? "UDP" : item.Protocol,
                        StartTime = item.StartTime.Add(localTimeOffset),
                        DateTimeFormat = dateTimeFormat,
                        GatewayId = item.GatewayId,
                        StationName = item.StationName
                    };

                    col.Add(ahs);
                }
            }

            return col;
        }

        /// <summary>
        /// Returns the last master row read, or null when none is read. All fields are copied raw,
        /// with no time shift, enum cast or protocol rewrite.
        /// </summary>
        public MasterData GetActiveMasterById(Guid masterId)
        {
            MasterData master = null;

            using (var list = Db.GetActiveMasterById(masterId))
            {
                foreach (var item in list)
                {
                    master = new MasterData()
                    {
                        Id = item.Id,
                        ApplicationName = item.ApplicationName,
                        AuthenticatedUser = item.AuthenticatedUser,
                        AuthPackageName = item.AuthPackageName,
                        EncryptionDescription = item.EncryptionDescription,
                        EnumService = item.EnumService,
                        GatewayId = item.GatewayId,
                        HasInputControl = item.HasInputControl,
                        HostKey = item.HostKey,
                        IdentityId = item.IdentityId,
                        IpAddress = item.IpAddress,
                        IpAddressSortable = item.IpAddressSortable,
                        IsEncrypted = item.IsEncrypted,
                        MachineName = item.MachineName,
                        MasterId = item.MasterId,
                        MasterKey = item.MasterKey,
                        MasterUser = item.MasterUser,
                        ProcessId = item.ProcessId,
                        Port = item.Port,
                        Protocol = item.Protocol,
                        SessionKey = item.SessionKey,
                        StartTime = item.StartTime,
                        UserCategory = item.UserCategory,
                        StationName = item.StationName
                    };
                }
            }

            return master;
        }

        /// <summary>
        /// Lists master services without paging. Unlike the host services list, a null port throws
        /// here instead of becoming zero.
        /// </summary>
        public ActiveMasterServiceCollection GetActiveMasterServices(int tokenId, string clientKey, Guid processId, TimeSpan localTimeOffset, string dateTimeFormat)
        {
            ActiveMasterServiceCollection col = new ActiveMasterServiceCollection();

            using (var items = Db.GetActiveMasterServices(tokenId, clientKey, processId))
            {
                foreach (var item in items)
                {
                    // An exact IP protocol is shown as UDP. The start time is shifted but kept as
                    // a DateTime with its format, and EnumService is cast to HostService
                    // unchecked.
                    ActiveMasterService ams = new ActiveMasterService()
                    {
                        AuthenticatedUser = item.AuthenticatedUser,
                        EncryptionDescription = item.EncryptionDescription,
                        HasInputControl = item.HasInputControl,
                        HostKey = item.HostKey,
                        Id = item.Id,
                        IpAddress = item.IpAddress,
                        IsEncrypted = item.IsEncrypted,
                        MachineName = item.MachineName,
                        MasterUser = item.MasterUser,
                        MasterId = item.MasterId,
                        MasterKey = item.MasterKey,
                        Port = (int)item.Port,
                        ProcessId = item.ProcessId,
                        Protocol = item.Protocol.Equals("IP") ? "UDP" : item.Protocol,
                        StartTime = item.StartTime.Add(localTimeOffset),
                        EnumService = (HostService)item.EnumService,
                        DateTimeFormat = dateTimeFormat
                    };

                    col.Add(ams);
                }
            }

            return col;
        }

        /// <summary>
        /// Returns the last matching connection, or null. The casts throw if the status or
        /// transience is missing.
        /// </summary>
        public HostConnectionData GetActiveHostConnectionById(Guid hostId, bool isControlConnection)
        {
            HostConnectionData data = null;

            using (var list = Db.GetActiveHostConnectionById(hostId, isControlConnection))
            {
                foreach (var item in list)
                {
                    // Unlike the paged connection list, StartTime stays unshifted here, and
                    // IsControlConnection comes from the row.
                    data = new HostConnectionData()
                    {
                        Id = item.Id,
                        EncryptionDescription = item.EncryptionDescription,
                        GatewayId = item.GatewayId,
                        HostName = item.HostName,
                        HostStatus = (int)item.HostStatus,
                        IpAddress = item.IpAddress,
                        IpAddressSortable = item.IpAddressSortable,
                        IsConnected = item.IsConnected,
                        IsControlConnection = item.IsControlConnection,
                        IsEncrypted = item.IsEncrypted,
                        IsInbound = item.IsInbound,
                        Port = item.Port,
                        Protocol = item.Protocol,
                        StartTime = item.StartTime,
                        Transience = Convert.ToBoolean(item.Transience),
                        WorkstationId = item.WorkstationId
                    };
                }
            }

            return data;
        }

        /// <summary>
        /// Returns one page of host connections filtered by the control-connection flag. The total
        /// count comes from the first row.
        /// </summary>
        public HostControlConnectionCollection GetActiveHostConnectionData(
            int tokenId,
            int pageNumber,
            int rowsPerPage,
            string sortExpression,
            out int totalCount,
            TimeSpan localTimeOffset,
            bool isControlConnection,
            string dateTimeFormat)
        {
            HostControlConnectionCollection col = new HostControlConnectionCollection();
            totalCount = 0;

            // The control-connection flag is a query argument, so a page holds either control
            // connections or the others, never both.
            using (var items = Db.GetActiveHostConnectionView(
                tokenId,
                isControlConnection,
                pageNumber,
                rowsPerPage,
                sortExpression))
            {
                foreach (ActiveHostConnectionView item in items)
                {
                    if (totalCount == 0)
                    {
                        totalCount = item.TotalCount;
                    }

                    // IsControlConnection is set from the method argument rather than the row, so
                    // every entity in the page carries the requested flag. An exact IP protocol is
                    // shown as UDP.
                    HostControlConnection hc = new HostControlConnection()
                    {
                        HostName = item.HostName,
                        IpAddress = item.IpAddress,
                        WorkstationId = item.WorkstationId,
                        IsConnected = item.IsConnected,
                        IsControlConnection = isControlConnection,
                        IsInbound = item.IsInbound,
                        IsEncrypted = item.IsEncrypted,
                        HostStatus = item.HostStatus,
                        Id = item.Id,
                        Protocol = item.Protocol.Equals("IP") ? "UDP" : item.Protocol,
                        Port = (int)item.Port,
                        Transience = Convert.ToBoolean(item.Transience),
                        DateTimeFormat = dateTimeFormat,
                        StartTime = item.StartTime.Add(localTimeOffset)
                    };

                    col.Add(hc);
                }
            }

            return col;
        }
    }
}
