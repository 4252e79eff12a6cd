using System;

namespace Proxy.Entity.Web
{
    /// <summary>
    /// One diagnostic of a host; two with the same key and time are the same entry.
    /// </summary>
    public class DiagnoticsItem
    {
        public override bool Equals(object obj)
        {
            return obj is DiagnoticsItem other && other.Key == Key && other.Timestamp == Timestamp;
        }

        public override int GetHashCode()
        {
            return (Key ?? string.Empty).GetHashCode() ^ Timestamp.GetHashCode();
        }

        public string Key { get; set; }

        public DateTime Timestamp { get; set; }

        public string Value { get; set; }
    }
}
