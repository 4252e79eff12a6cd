/*
 * Adds a DateTime-to-NSDate conversion that treats a timestamp of unspecified kind as local time
 * before casting.
 */
using System;
using Foundation;

namespace Proxy.Mono.Mac.Master
{
    public static class Extensions
    {
        public static NSDate DateTimeToNSDate(this DateTime date)
        {
            //Treat an unspecified timestamp as local time
            if (date.Kind == DateTimeKind.Unspecified)
            {
                date = DateTime.SpecifyKind(date, DateTimeKind.Local);
            }
            return (NSDate)date;
        }
    }
}
