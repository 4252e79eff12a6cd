/*
 * One connection record whose time setters add a fixed offset, given once at construction, so the
 * getters return shifted times; a nullable time stays null.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyConnectionData
    {
        /// <summary>
        /// Readonly and set only at construction, so every time on one instance uses the same
        /// shift.
        /// </summary>
        private readonly TimeSpan localTimeOffset;

        /// <summary>
        /// The times assigned later are stored times; they are kept shifted by the caller's offset, and the
        /// format goes with them.
        /// </summary>
        public ProxyConnectionData(TimeSpan localTimeOffset, string dateTimeFormat)
        {
            this.localTimeOffset = localTimeOffset;
            DateTimeFormat = dateTimeFormat;
        }

        public string DateTimeFormat { get; private set; }

        public string ClientWksId { get; set; }

        public string ClientAppId { get; set; }

        public string ClientUser { get; set; }

        public string ClientUserAuthority { get; set; }

        public string ApplicationName { get; set; }

        public string ClientAddress { get; set; }

        private DateTime? authTime;

        /// <summary>
        /// With an offset of +2 hours, assigning 10:00 stores 12:00; assigning the read value back
        /// would shift it again, to 14:00.
        /// </summary>
        public DateTime? AuthTime
        {
            get { return authTime; }
            set { authTime = value?.Add(localTimeOffset); }
        }

        public bool ConnectionStatus { get; set; }

        private DateTime beginTime;

        public DateTime BeginTime
        {
            get { return beginTime; }
            // DateTime.Add throws ArgumentOutOfRangeException when the shifted time passes
            // DateTime.MinValue or MaxValue, for example MinValue with a negative offset.
            set { beginTime = value.Add(localTimeOffset); }
        }

        private DateTime? endTime;

        public DateTime? EndTime
        {
            get { return endTime; }
            set { endTime = value?.Add(localTimeOffset); }
        }

        public int TotalCount { get; set; }
    }
}
