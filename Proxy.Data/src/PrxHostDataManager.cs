/*
 * Queries host rows through the inherited Db context and turns each PrxHostByGroup row into a
 * UserHost. The paged group listing builds fuller rows with CreateInstance, adding feature icons,
 * connection status and the total match count. The station-name, id and host-key lookups use the
 * leaner CreateHostInstance. Both builders shift stored timestamps by the caller's local offset
 * before formatting them, and show a year-1899 value as an empty string. The membership count and
 * inheritance-flag update wrap any failure in ProxyDataException, while the lookup methods let
 * exceptions pass through unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proxy.Common;
using Proxy.Common.Enums;
using Proxy.Common.Utils;
using Proxy.Data;
using Proxy.Entity.Web;
using System.Data.Objects;

// ReSharper disable once CheckNamespace
namespace Proxy.Data
{
    public class PrxHostDataManager : ProxyDataManager
    {

        #region Constructors

        public PrxHostDataManager() { }

        /// <summary>
        /// Hands the connection string to ProxyDataManager; the parameterless constructor relies on
        /// the base default.
        /// </summary>
        public PrxHostDataManager(string connectionString) : base(connectionString) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the host for group.
        /// </summary>
        /// <param name="hostSC">The host search criteria.</param>
        /// <param name="totalCount">The total count.</param>
        /// <returns></returns>
        public UserHostCollection GetHostForGroup(UserHostSearchCriteria hostSC, out int totalCount)
        {
            // Starts at zero, so a search with no matches returns an empty collection and a total
            // of 0.
            UserHostCollection userHostsList = new UserHostCollection();
            totalCount = 0;

            Guid? workstationId = null;
            int? identityId = null;

            // Unless all active recordings are displayed, or for these user categories, we retrieve with an identity ID parameter
            if ((!hostSC.DisplayAllActiveRecording) || hostSC.UserCategory == UserCategoryEnum.OrgChartAdministrator || hostSC.UserCategory == UserCategoryEnum.OrgChartManager)
            {
                // The identity filter applies unless all active recordings are shown, and for
                // org-chart administrators and managers it applies even then. Example:
                // DisplayAllActiveRecording set to true with any other category leaves identityId
                // null, so the query is not narrowed to one identity.
                identityId = hostSC.IdentityId;
            }

            // An empty or null WorkstationId means no workstation filter. A non-empty value must
            // be a valid Guid string, because Guid.Parse throws FormatException otherwise and
            // nothing here catches it.
            if (!string.IsNullOrEmpty(hostSC.WorkstationId))
            {
                workstationId = Guid.Parse(hostSC.WorkstationId);
            }
            else
            {
                workstationId = null;
            }
            // Arguments go to the database call by position, so their order must match its
            // parameter list; the two literal nulls leave those parameters unset. The result is
            // disposed when the block ends, so all rows must be read inside it.
            using (var hostByGroup = Db.GetHostByGroup(hostSC.GroupId, hostSC.TokenId, (int?)hostSC.UserCategory,
                hostSC.PageNumber, hostSC.RowsPerPage, hostSC.SortExpression, hostSC.StationName, hostSC.MachineName, hostSC.HostVersion, hostSC.IpAddress, null,
                null, hostSC.ConnectStartTime, hostSC.ConnectEndTime, hostSC.LoggedInUser, workstationId, identityId, hostSC.FilterStatus))
            {
                foreach (var pHL in hostByGroup)
                {
                    // The first row with a non-zero Total sets totalCount, and later rows are not
                    // consulted, so the value is the whole-result count rather than the number of
                    // rows on this page. Example: a page of 10 rows out of 57 matches sets
                    // totalCount to 57 on the first row and leaves it unchanged afterwards.
                    if (totalCount == 0)
                    {
                        totalCount = pHL.Total;
                    }
                    // Station and display names are encoded only when the criteria ask for it, and
                    // times are shifted by the criteria's LocalTimeOffset.
                    userHostsList.Add(CreateInstance(pHL, hostSC.LocalTimeOffset, hostSC.DateTimeFormat, hostSC.EncodeStationName));
                }
            }

            return userHostsList;
        }

        public ProxyHostCollection GetHostByStationName(string stationName, UserCategoryEnum userCategory, TimeSpan localTimeOffset, string dateTimeFormat, int tokenId, bool managedOnly)
        {
            ProxyHostCollection userHostsList = new ProxyHostCollection();
            // Filters only by station name, with the id and host-key arguments null; the rows are
            // enumerated once in the loop below.
            var hostByGroup = Db.GetHost(tokenId, (int?) userCategory, null, null, stationName);

            foreach (var pHL in hostByGroup)
            {

                if (managedOnly)
                {
                    // With managedOnly set, a row is kept only when it is managed, has Transience
                    // 0 and has a protocol other than "internal"; otherwise every returned row is
                    // kept. Names are never encoded on this path.
                    if (pHL.IsManaged && (pHL.Transience == 0) && pHL.Protocol != "internal")
                    {
                        userHostsList.Add(CreateHostInstance(pHL, localTimeOffset, dateTimeFormat, false));
                    }
                }
                else
                {
                    userHostsList.Add(CreateHostInstance(pHL, localTimeOffset, dateTimeFormat, false));
                }
            }

            return userHostsList;
        }

        public ProxyHost GetHostById(Guid hostId, UserCategoryEnum userCategory, TimeSpan localTimeOffset, string dateTimeFormat, int tokenId, bool encodeName)
        {
            // Filters by host id only. When several rows come back only the first is mapped, and
            // no row yields null rather than an exception.
            var hostByGroup = Db.GetHost(tokenId, (int?)userCategory, hostId, null, null).FirstOrDefault();

            if (hostByGroup != null)
            {
                return CreateHostInstance(hostByGroup, localTimeOffset, dateTimeFormat, encodeName);
            }

            return null;
        }

        public ProxyHost GetHostByHostKey(string hostKey, UserCategoryEnum userCategory, TimeSpan localTimeOffset, string dateTimeFormat, int tokenId)
        {

            // Same lookup as GetHostById but keyed by hostKey, and the station and display names
            // are always encoded in the result.
            PrxHostByGroup hostByGroup = Db.GetHost(tokenId, (int?)userCategory, null , hostKey, null).FirstOrDefault();

            if (hostByGroup != null)
            {
                return CreateHostInstance(hostByGroup, localTimeOffset, dateTimeFormat, true);
            }
            return null;
        }

        /// <summary>
        /// Gets the membership count.
        /// </summary>
        /// <param name="hostId">The host unqiue identifier.</param>
        /// <returns></returns>
        public int MembershipCount(Guid hostId)
        {
            try
            {
                // Execute the query and read the results into a list
                List<HostMembershipView> classResults = Db.GetHostMembership(hostId).ToList();
                // The rows are materialised first, so the count is the number of membership rows
                // returned for the host, or 0 when there are none. Any database error becomes
                // ProxyDataException.
                return System.Linq.Enumerable.Count(classResults);
            }
            catch (Exception ex)
            {
                throw new PrxException.ProxyDataException("Error reading hosts membership count", ex);
            }
        }

        /// <summary>
        /// Sets the host inheritance flag
        /// </summary>
        /// <param name="hostId">The unique host identifier</param>
        /// <param name="inheritFlag">The inheritance flag</param>
        public void SetHostInheritanceFlag(Guid hostId, bool inheritFlag)
        {
            // Writes the flag directly; a failure surfaces as ProxyDataException with the database
            // error as its inner exception.
            try
            {
                // Execute the query and read the results into a list
                Db.SetHostInheritanceFlag(hostId, inheritFlag);
            }
            catch (Exception ex)
            {
                throw new PrxException.ProxyDataException("Error updating host Inheritence Flag", ex);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Creates a new UserHost instance.
        /// </summary>
        /// <param name="pHL"></param>
        /// <param name="localTimeOffset"></param>
        /// <param name="dateTimeFormat"></param>
        /// <param name="encodeStationName"></param>
        /// <returns></returns>
        private ProxyHost CreateHostInstance(PrxHostByGroup pHL, TimeSpan localTimeOffset, string dateTimeFormat, bool encodeStationName)
        {
            // Create and fill attributes in the new UserHost instance
            UserHost retHost = new UserHost
            {
                HostCRC = pHL.HostCRC,
                DisplayName = encodeStationName ? ProxyUtils.EncodeString(pHL.DisplayName) : pHL.DisplayName,
                DNSName = pHL.DNSName,
                GpxFlags = (uint)pHL.GpxFlags,
                HostKey = pHL.HostKey,
                HostVersion = pHL.HostVersion,
                HostId = (pHL.HostId),
                HostType = HostType.Proxy,
                IpAddress = pHL.IpAddress,
                IsKnownGateway = pHL.IsKnownGateway,
                IsManaged = Convert.ToBoolean(pHL.IsManaged),
                Transience = pHL.Transience,
                IsRunning = Convert.ToBoolean(pHL.IsRunning),
                IsSharedSecret = pHL.IsSharedSecret,
                LastConnect = (pHL.LastConnect.Year != 1899) ? ProxyUtils.ToDateTimeString(pHL.LastConnect.Add(localTimeOffset), dateTimeFormat) : string.Empty,
                LastKnownIpAddress = pHL.LastKnownIpAddress,
                LastStatus = (int)pHL.LastStatus,
                LastUpdate = (pHL.LastUpdate.Year != 1899) ? ProxyUtils.ToDateTimeString(pHL.LastUpdate.Add(localTimeOffset), dateTimeFormat) : string.Empty,
                MacAddress = pHL.MacAddress,
                HostCaps = pHL.HostCaps,
                MachineName = pHL.MachineName,
                OS = pHL.OperatingSystem,
                ProtocolValue = pHL.Protocol,
                SerialNumber = pHL.SerialNumber,
                StationName = encodeStationName ? ProxyUtils.EncodeString(pHL.StationName) : pHL.StationName,
                HostMaxAccess = pHL.HostMaxAccess,
                SessionMaxAccess = pHL.SessionMaxAccess,
                LastStatusIsControlConnection = pHL.LastStatusIsControlConnection,
                InheritPermissions = pHL.InheritPermissions
            };
            // The builder fills a UserHost and returns it typed as ProxyHost. LastConnect and
            // LastUpdate are shifted by localTimeOffset and formatted with dateTimeFormat, except
            // that a stored year of 1899 gives an empty string. For example, with an offset of +2
            // hours, a stored 10:00 is formatted as 12:00. IsManaged and IsRunning are converted
            // to bool, and GpxFlags is cast to uint.
            return retHost;
        }

        /// <summary>
        /// Creates a new UserHost instance.
        /// </summary>
        /// <param name="hBG"></param>
        /// <param name="localTimeOffset"></param>
        /// <param name="dateTimeFormat"></param>
        /// <param name="encodeStationName"></param>
        /// <returns></returns>
        private UserHost CreateInstance(PrxHostByGroup hBG, TimeSpan localTimeOffset, string dateTimeFormat, bool encodeStationName)
        {
            // Create  a new UserHost instance
            UserHost userHost = new UserHost
            {
                CB = hBG.Clipboard,
                CH = hBG.Chat,
                HostCRC = hBG.HostCRC,
                DisplayName = encodeStationName? ProxyUtils.EncodeString(hBG.DisplayName) : hBG.DisplayName,
                DNSName = hBG.DNSName,
                FT = hBG.FileTransfer,
                GpxFlags = (uint)hBG.GpxFlags,
                HostKey = hBG.HostKey,
                HostVersion = hBG.HostVersion,
                HostId = (hBG.HostId),
                HostType = HostType.Proxy,
                IpAddress = hBG.IpAddress,
                Enc = hBG.IsEncrypted,
                IsKnownGateway = hBG.IsKnownGateway,
                IsManaged = Convert.ToBoolean(hBG.IsManaged),
                Rec = hBG.IsRec,
                RevC = hBG.IsRev,
                Transience = hBG.Transience,
                IsRunning = Convert.ToBoolean(hBG.IsRunning),
                IsSharedSecret = hBG.IsSharedSecret,
                LastConnect = (hBG.LastConnect.Year != 1899) ? ProxyUtils.ToDateTimeString(hBG.LastConnect.Add(localTimeOffset), dateTimeFormat) : string.Empty,
                LastKnownIpAddress = hBG.LastKnownIpAddress,
                LastStatus = (int)hBG.LastStatus,
                LastUpdate = (hBG.LastUpdate.Year != 1899) ? ProxyUtils.ToDateTimeString(hBG.LastUpdate.Add(localTimeOffset), dateTimeFormat) : string.Empty,
                MacAddress = hBG.MacAddress,
                HostCaps = hBG.HostCaps,
                MachineName = hBG.MachineName,
                OS = hBG.OperatingSystem,
                ProtocolValue = hBG.Protocol,
                RC = hBG.RemoteControl,
                RD = hBG.RemoteManagement,
                RP = hBG.RemotePrinting,
                CBImage = ImageHelper.CBImage(hBG.Clipboard),
                CHImage = ImageHelper.CHImage(hBG.Chat),
                FTImage = ImageHelper.FTImage(hBG.FileTransfer),
                RCImage = ImageHelper.RCImage(hBG.RemoteControl),
                RDImage = ImageHelper.RDImage(hBG.RemoteManagement),
                RPImage = ImageHelper.RPImage(hBG.RemotePrinting),
                ConnImage = ImageHelper.ConnStatusImage(hBG.ConnCount, (LastHostStatus)(int)hBG.LastStatus),
                ConnColor = ImageHelper.ConnStatusColor(hBG.ConnCount, (LastHostStatus)(int)hBG.LastStatus),
                EncImage = ImageHelper.EncImage(hBG.IsEncrypted),
                PinImage = hBG.Transience == 5 ? "on" : string.Empty,
                RevCImage = ImageHelper.RevCImage(hBG.IsRev),
                RecImage = ImageHelper.RecImage(hBG.IsRec),
                ConnCount = hBG.ConnCount,
                SerialNumber = hBG.SerialNumber,
                StationName = encodeStationName ? ProxyUtils.EncodeString(hBG.StationName) : hBG.StationName,
                HostMaxAccess = hBG.HostMaxAccess,
                SessionMaxAccess = hBG.SessionMaxAccess,
                TotalCount = hBG.Total,
                StartTime = (hBG.StartTime != null) ? ((hBG.StartTime.Value.Year != 1899) ? ProxyUtils.ToDateTimeString(hBG.StartTime.Value.Add(localTimeOffset), dateTimeFormat) : string.Empty) : string.Empty,
                LastStatusIsControlConnection= hBG.LastStatusIsControlConnection,
                InheritPermissions = hBG.InheritPermissions
            };

            // Beyond the fields CreateHostInstance sets, this builder copies the per-feature
            // permission columns and derives their icons through ImageHelper. It computes the
            // connection icon and colour from ConnCount and LastStatus, sets PinImage to "on" only
            // when Transience is 5, and keeps the row's Total. StartTime is empty when it is null
            // or has year 1899; otherwise it is shifted and formatted like the other times.
            return userHost;
        }

        #endregion Private Methods
    }
}
