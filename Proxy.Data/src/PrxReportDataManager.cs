using System;
using System.Linq;
using Proxy.Entity.Web;

namespace Proxy.Data
{
    /// <summary>
    /// Each Get method returns one page of rows plus the overall match count, which is taken from
    /// the first row. Times are shifted by the caller's local offset and formatted with the given
    /// format.
    /// </summary>
    public class PrxReportDataManager: ProxyDataManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrxReportDataManager"/> class.
        /// </summary>
        public PrxReportDataManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrxReportDataManager"/> class.
        /// </summary>
        /// <param name="connectionString">string parameter specified the connection string.</param>
        public PrxReportDataManager(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Gets the event data using the specified parameters.
        /// </summary>
        /// <param name="pageNumber">int parameter specified the page number.</param>
        /// <param name="rowsPerPage">int parameter specified the number of rows per page.</param>
        /// <param name="sortExpression">string parameter specified the sort expression.</param>
        /// <param name="clientUser">string parameter specified the client uer.</param>
        /// <param name="clientUserAuthority">string parameter specified the client user authority.</param>
        /// <param name="clientIpAddress">string parameter specified the client ip address</param>
        /// <param name="startTime">DateTime parameter specified the start date time.</param>
        /// <param name="endTime">DateTime parameter specified the end date time.</param>
        /// <param name="connectionStatus">bool? parameter specified the connect status.</param>
        /// <param name="stationName">string parameter specified the station name.</param>
        /// <param name="eventType">string parameter specified the event type.</param>
        /// <param name="protocol">string parameter specified the protocol.</param>
        /// <param name="port">string parameter specified the port.</param>
        /// <param name="totalCount">out integer parameter specified the total number of record that match the criteria.</param>
        /// <param name="localTimeOffset">System.TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>ProxyEventDataCollection that contains the matching events.</returns>
        public ProxyEventDataCollection GetEventData(int pageNumber,
            int rowsPerPage,
            string sortExpression,
            string clientUser,
            string clientUserAuthority,
            string clientIpAddress,
            DateTime startTime,
            DateTime endTime,
            bool? connectionStatus,
            string stationName,
            string eventType,
            string protocol,
            string port,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            totalCount = 0;
            ProxyEventDataCollection eventCollection = new ProxyEventDataCollection();
            ProxyEventData eventData = null;
            // Empty filter strings become null, which the query takes as "no filter". eventType,
            // protocol and port are passed through unchanged, so an empty string there is sent as
            // it is.
            using (var events = Db.GetEventData(pageNumber,
               rowsPerPage,
               sortExpression,
               String.IsNullOrEmpty(clientUser) ? null : clientUser,
               String.IsNullOrEmpty(clientUserAuthority) ? null : clientUserAuthority,
               String.IsNullOrEmpty(clientIpAddress) ? null : clientIpAddress,
               startTime,
               endTime,
               connectionStatus,
               String.IsNullOrEmpty(stationName) ? null : stationName,
               eventType,
               protocol,
               port))
            {
                foreach (EventDataView data in events)
                {
                    if (totalCount == 0)
                        totalCount = data.TotalCount;

                    // The offset and format go into the constructor. Times assigned after this are
                    // raw stored values, and the entity itself applies the offset.
                    eventData = new ProxyEventData(localTimeOffset, dateTimeFormat);

                    eventData.ClientAddress = data.ClientAddress;
                    eventData.ClientAppId = data.ClientAppId;
                    eventData.ClientUser = data.ClientUser;
                    eventData.ClientUserAuthority = data.ClientUserAuthority;
                    eventData.ClientWksId = data.ClientWksId;
                    eventData.ConnectionStatus = data.ConnectionStatus;
                    eventData.ConnectTime = data.ConnectTime;
                    eventData.Duration = data.Duration;
                    eventData.EndTime = data.EndTime;
                    eventData.EventId = data.EventId;
                    eventData.EventType = (Proxy.Common.Enums.HostService)data.EventType;
                    eventData.HostId = data.HostId;
                    eventData.HostIpAddress = data.HostIpAddress;
                    eventData.MachineName = data.MachineName;
                    eventData.MasterUser = data.MasterUser;
                    eventData.Port = data.Port;
                    eventData.ProcessId = data.ProcessId;
                    // A stored protocol of exactly "IP" is shown as "UDP". A null protocol throws
                    // a NullReferenceException here.
                    eventData.Protocol = data.Protocol.Equals("IP") ? "UDP" : data.Protocol;
                    eventData.StartTime = data.StartTime;
                    eventData.StationName = data.StationName;
                    eventData.UserCategory = (Proxy.Common.Enums.UserCategoryEnum)data.UserCategory;
                    eventData.TotalCount = data.TotalCount;
                    eventCollection.Add(eventData);
                }
            }

            return eventCollection;
        }

        /// <summary>
        /// Gets the connection data using the specified parameters.
        /// </summary>
        /// <param name="pageNumber">int parameter specified the page number.</param>
        /// <param name="rowsPerPage">int parameter specified the number of rows per page.</param>
        /// <param name="sortExpression">string parameter specified the sort expression.</param>
        /// <param name="clientUser">string parameter specified the client uer.</param>
        /// <param name="clientUserAuthority">string parameter specified the client user authority.</param>
        /// <param name="clientIpAddress">string parameter specified the client ip address</param>
        /// <param name="startTime">DateTime parameter specified the start date time.</param>
        /// <param name="endTime">DateTime parameter specified the end date time.</param>
        /// <param name="connectionStatus">byte? parameter specified the connect status.</param>
        /// <param name="applicationName">string parameter specified the application name.</param>
        /// <param name="totalCount">out integer parameter specified the total number of record that match the criteria.</param>
        /// <param name="localTimeOffset">System.TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>ProxyConnectionDataCollection that contains the matching connections.</returns>
        public ProxyConnectionDataCollection GetConnectionData(int pageNumber,
            int rowsPerPage,
            string sortExpression,
            string clientUser,
            string clientUserAuthority,
            string clientIpAddress,
            DateTime startTime,
            DateTime endTime,
            byte? connectionStatus,
            string applicationName,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            totalCount = 0;
            ProxyConnectionDataCollection connectCollection = new ProxyConnectionDataCollection();
            ProxyConnectionData connectData = null;

            // No empty-to-null conversion is done here, so empty filter strings reach the query as
            // empty strings.
            using (var connections = Db.GetConnectionData(pageNumber,
               rowsPerPage,
               sortExpression,
               clientUser,
               clientUserAuthority,
               clientIpAddress,
               startTime,
               endTime,
               connectionStatus,
               applicationName))
            {
                foreach (ConnectionDataView data in connections)
                {
                    if (totalCount == 0)
                        totalCount = data.TotalCount;

                    connectData = new ProxyConnectionData(localTimeOffset, dateTimeFormat);


                    connectData.ClientWksId = data.ClientWksId;
                    connectData.ClientAppId = data.ClientAppId;
                    connectData.ClientUser = data.ClientUser;
                    connectData.ClientUserAuthority = data.ClientUserAuthority;
                    connectData.ApplicationName = data.ApplicationName;
                    connectData.ClientAddress = data.ClientAddress;
                    connectData.AuthTime = data.AuthTime;
                    connectData.ConnectionStatus = data.ConnectionStatus;
                    connectData.BeginTime = data.BeginTime;
                    connectData.EndTime = data.EndTime;
                    connectData.TotalCount = data.TotalCount;

                    connectCollection.Add(connectData);
                }
            }

            return connectCollection;
        }
        /// <summary>
        /// Gets the recording event data using the specified parameters.
        /// </summary>
        /// <param name="pageNumber">int parameter specified the page number.</param>
        /// <param name="rowsPerPage">int parameter specified the number of rows per page.</param>
        /// <param name="sortExpression">string parameter specified the sort expression.</param>
        /// <param name="clientUser">string parameter specified the client uer.</param>
        /// <param name="clientUserAuthority">string parameter specified the client user authority.</param>
        /// <param name="hostIpAddress">string parameter specified the host ip address</param>
        /// <param name="stationName">string parameter specified the station name.</param>
        /// <param name="startTime">DateTime parameter specified the start date time.</param>
        /// <param name="endTime">DateTime parameter specified the end date time.</param>
        /// <param name="totalCount">out integer parameter specified the total number of record that match the criteria.</param>
        /// <param name="localTimeOffset">System.TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="gatewayName">string parameter that specifies the gateway name.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>ProxyRecordingEventCollection that contains the matching recording events.</returns>
        public ProxyRecordingEventCollection GetRecordingEventData(int pageNumber,
            int rowsPerPage,
            string sortExpression,
            string clientUser,
            string clientUserAuthority,
            string hostIpAddress,
            string stationName,
            DateTime startTime,
            DateTime endTime,
            out int totalCount,
            TimeSpan localTimeOffset,
            string gatewayName,
            string dateTimeFormat
            )
        {
            totalCount = 0;
            ProxyRecordingEventCollection recordingCollection = new ProxyRecordingEventCollection();
            ProxyRecordingEvent recordingData = null;

            using (var recordings = Db.GetRecordingEvent(
                pageNumber,
                rowsPerPage,
                sortExpression,
                String.IsNullOrEmpty(clientUser) ? null : clientUser,
                String.IsNullOrEmpty(clientUserAuthority) ? null : clientUserAuthority,

                startTime,
                endTime,
                String.IsNullOrEmpty(stationName) ? null : stationName,
                String.IsNullOrEmpty(hostIpAddress) ? null : hostIpAddress))
            {
                foreach (RecordingEventView data in recordings)
                {
                    if (totalCount == 0)
                        totalCount = data.TotalCount;

                    recordingData = new ProxyRecordingEvent(localTimeOffset, dateTimeFormat);

                    recordingData.AuditTime = data.AuditTime;
                    recordingData.ClientAddress = data.ClientAddress;
                    // The marker "[Gateway]" is replaced by "Gateway: " plus the caller's gateway
                    // name; for example, a name of "gw1" gives "Gateway: gw1". A null ClientUser
                    // throws here.
                    recordingData.ClientUser = data.ClientUser.Equals("[Gateway]") ? String.Concat("Gateway: ", gatewayName) : data.ClientUser;
                    recordingData.ClientUserAuthority = data.ClientUserAuthority;
                    recordingData.EventId = data.EventId;
                    recordingData.FileExtension = data.FileExtension;
                    recordingData.HostIpAddress = data.HostIpAddress;
                    recordingData.MachineName = data.MachineName;
                    // Replace changes every occurrence of "IP", not only an exact match as
                    // GetEventData does. A value that contains "IP" inside a longer name is
                    // rewritten too.
                    recordingData.Protocol = data.Protocol.Replace("IP", "UDP");
                    recordingData.RecordingDetailId = data.RecordingDetailId;

                    recordingData.RecordingFile = data.RecordingFile;
                    recordingData.RecordingId = data.RecordingId;
                    recordingData.SessionId = data.SessionId;
                    recordingData.StationName = data.StationName;
                    recordingData.TotalCount = data.TotalCount;

                    recordingCollection.Add(recordingData);
                }
            }

            return recordingCollection;
        }

        /// <summary>
        /// Returns the license events according to the specified criteria.
        /// </summary>
        /// <param name="pageNumber">int parameter specified the page number.</param>
        /// <param name="rowsPerPage">int parameter specified the rows per page.</param>
        /// <param name="sortExpression">string parameter specified the sort expression.</param>
        /// <param name="clientUser">string parameter specified the client user.</param>
        /// <param name="clientUserAuthority">string parameter specified the client user authority.</param>
        /// <param name="clientIpAddress">string parameter specified the client ip address.</param>
        /// <param name="startTime">DateTime paramater specified the start time.</param>
        /// <param name="endTime">DateTime parameter specified the end time.</param>
        /// <param name="eventId">int parameter specified the event id.</param>
        /// <param name="totalCount">out integer parameter specified the total number of record that match the criteria.</param>
        /// <param name="localTimeOffset">System.TimeSpan object that specified the adjustment of the local time.</param>
        /// <param name="dateTimeFormat">string specified the date time format.</param>
        /// <returns>ProxyLicenseEventCollection that contains the matching license events.</returns>
        public ProxyLicenseEventCollection GetLicenseEvent(int pageNumber,
            int rowsPerPage,
            string sortExpression,
            string clientUser,
            string clientUserAuthority,
            string clientIpAddress,
            DateTime startTime,
            DateTime endTime,
            int eventId,
            out int totalCount,
            TimeSpan localTimeOffset,
            string dateTimeFormat)
        {
            totalCount = 0;
            ProxyLicenseEventCollection licenseEventCollection = new ProxyLicenseEventCollection();
            ProxyLicenseEvent licenseEventData = null;


            using (var licenseEvents = Db.GetLicenseEvent(pageNumber,
               rowsPerPage,
               sortExpression,
               String.IsNullOrEmpty(clientUser) ? null : clientUser,
               String.IsNullOrEmpty(clientUserAuthority) ? null : clientUserAuthority,
               String.IsNullOrEmpty(clientIpAddress) ? null : clientIpAddress,
               startTime,
               endTime,
               eventId == 0 ? (int?)null : eventId))
            {
                foreach (LicenseEventView data in licenseEvents)
                {
                    if (totalCount == 0)
                        totalCount = data.TotalCount.Value;

                    licenseEventData = new ProxyLicenseEvent(localTimeOffset, dateTimeFormat);

                    licenseEventData.LicenseEventId = data.LicenseEventId;
                    licenseEventData.ClientWksId = data.ClientWksId;
                    licenseEventData.ClientAppId = data.ClientAppId;
                    licenseEventData.ClientUser = data.ClientUser;
                    licenseEventData.UserCategory = (Proxy.Common.Enums.UserCategoryEnum)data.UserCategory.Value;
                    licenseEventData.ClientAddress = data.ClientAddress;
                    licenseEventData.ClientUser = data.ClientUser;
                    licenseEventData.ClientUserAuthority = data.ClientUserAuthority;
                    licenseEventData.LicenseExceedTime = data.LicenseExceedTime;
                    licenseEventData.EventId = data.EventId;
                    licenseEventData.MaxLicenseCount = data.MaxLicenseCount.Value;
                    licenseEventData.UserCategoryName = data.UserCategoryName;
                    licenseEventData.StationName = data.StationName;
                    licenseEventData.WorkstationId = data.WorkStationId;
                    licenseEventData.TotalCount = data.TotalCount.Value;

                    licenseEventCollection.Add(licenseEventData);
                }
            }

            return licenseEventCollection;
        }
    }
}
