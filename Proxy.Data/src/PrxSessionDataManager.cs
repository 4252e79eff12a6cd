/*
 * Reads user session rows through the Db queries inherited from ProxyDataManager and turns each
 * row into a UserSession through PopulateSession. The criteria search returns one page of sessions
 * and passes a total count back through an out parameter. The lookup by id returns null when no
 * row matches, and a third query returns only session ids. PopulateSession shifts each start time
 * by the caller's offset and stores the caller's date format on the session.
 */
using Proxy.Common.Utils;
using Proxy.Entity.Web;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Proxy.Data
{
    public class PrxSessionDataManager : ProxyDataManager
    {

         /// <summary>
         /// Default Constructor
         /// </summary>
         public PrxSessionDataManager() : base()
         {
         }

         /// <summary>
         /// One argument constructor
         /// </summary>
         public PrxSessionDataManager(string connectionString) : base(connectionString)
         {
         }

        //<summary>
        //Gets the list of sessions based on the search criteria
        //</summary>
        public UserSessionCollection GetSessionForCriteria(UserSessionSearchCriteria sc, int tokenId, out int totalCount)
        {
            UserSessionCollection usc = new UserSessionCollection();
            // When the query yields no rows, totalCount stays 0 and an empty collection is
            // returned.
            totalCount = 0;
            // The arguments are positional and must match the parameter order of
            // Db.GetUserSession, including the null passed between WorkstationUser and
            // WorkstationId; the using block disposes the result after enumeration.
            using (var userSessionObjRes = Db.GetUserSession(tokenId,
                              (int)sc.UserCategory,
                              sc.PageNumber,
                              sc.RowsPerPage,
                              sc.SortExpression,
                              sc.StationName,
                              sc.MachineName,
                              sc.StartTime,
                              sc.EndTime,
                              sc.StartRecSpan,
                              sc.EndRecSpan,
                              sc.StartedBy,
                              sc.StartedByAuthority,
                              sc.WorkstationUser,
                              null,
                              sc.WorkstationId))
            {
                foreach (var sv in userSessionObjRes)
                {
                    // The count comes from the first row whose TotalCount is non-zero. If the
                    // first row reports 0, the next row is checked, and so on.
                    if (totalCount == 0)
                    {
                        totalCount = sv.TotalCount;
                    }                         
                    usc.Add(PopulateSession(sv, sc.LocalTimeOffset, sc.DateTimeFormat));
                }
            }

            return usc;
        }        
        /// <summary>
        /// Get session record based on Session Id.
        /// </summary>
        /// <returns>UserSession</returns>
        public UserSession GetSessionById(Guid sessionId, TimeSpan localTimeOffset, string dateTimeFormat)
        {
             // Only the first matching row is used; any further rows are ignored.
             var userSessionObj = Db.GetUserSessionById(sessionId).FirstOrDefault();

             if (userSessionObj != null)
             {
                return PopulateSession(userSessionObj,localTimeOffset,dateTimeFormat);
             }
             return null;
        }

        //<summary>
        //Gets all the session ids
        //</summary>
        public List<Guid> GetAllSessionId(Guid? workstationId)
        {
            List<Guid> sessionListId = new List<Guid>();
            // A null workstationId is sent as an empty string. Otherwise the Guid is sent in its
            // default hyphenated text form.
            using (var allSessionIdObjRes = Db.GetAllSessionId(workstationId != null ? workstationId.ToString() : ""))
            {
                foreach (var sc in allSessionIdObjRes)
                    sessionListId.Add(sc.SessionId);
            }
            return sessionListId;
        }

        //<summary>
        // populate session
        //</summary>
        private UserSession PopulateSession(UserSessionView sv, TimeSpan localTimeOffset, string dateTimeFormat)
        {
            // SizeBytesDisplay uses integer division on the uint cast, so partial kilobytes are
            // dropped: 5120 bytes shows "5 KB" and 2047 shows "1 KB". StartTime adds the offset,
            // so 10:00 with +02:00 becomes 12:00. Both station names pass through
            // ProxyUtils.EncodeString.
            UserSession session = new UserSession
            {
                Duration = double.Parse((sv.Duration / 1000).ToString()),
                ExtensionTag = sv.ExtensionTag,
                HostIpAddress = sv.IpAddress,
                HostKey = sv.HostKey,
                RecordingFile = sv.RecordingFile,
                SessionId = sv.SessionId,
                SizeBytes = sv.SizeBytes,
                SizeBytesDisplay = ((uint)sv.SizeBytes / 1024).ToString() + " KB",
                StartedBy = sv.StartedBy,
                StartedByAuthority = sv.StartedByAuthority,
                StartTime = sv.StartTime.Add(localTimeOffset),
                StationName = ProxyUtils.EncodeString(sv.StationName),
                GroupStationName = ProxyUtils.EncodeString(sv.GroupStationName)
            };
            // A null Transience is stored as 0.
            session.Transience = sv.Transience != null ? (int) sv.Transience : 0;
            session.WorkstationId = sv.WorkstationId;
            session.WorkstationUser = sv.WorkstationUser;
            session.MachineName = sv.MachineName;
            session.FileTypeVersion = sv.FileTypeVersion;
            session.MaxExtentsHeight = sv.MaxExtentsHeight;
            session.MaxExtentsWidth = sv.MaxExtentsWidth;
            session.IpAddress = sv.IpAddress;
            session.SessionMaxAccess = sv.SessionMaxAccess;
            // The format string is only stored here; no date on the session is formatted with it
            // in this method.
            session.DateTimeFormat = dateTimeFormat;
            session.GatewayId = sv.GatewayId;
            return session;
        }
    }
}
