using static Proxy.Log.LogManager;
using System;
using System.Globalization;

namespace Proxy.Common.Utils
{
    public static class TransformUtils
    {
        /// <summary>
        /// Parse the input datetime in string format to corresponding instance of nullable DateTime
        /// </summary>
        /// <param name="dateString">Input date time string</param>
        /// <returns></returns>
        public static DateTime? ParseDateTime(string dateString)
        {
            DateTime? resultDateTime;
            resultDateTime = default(DateTime?);
            // If sent empty date string return directly.
            if(String.IsNullOrEmpty(dateString))
            {
                return resultDateTime;
            }

            SymeVio.WriteInfo("Parsing Date string: " + dateString);

            DateTime dateResult;
            // Both custom formats need the literal "UTC" suffix. The single-'d' form accepts days
            // written with one digit.
            string[] sFormats = new string[] {"ddd, dd MMM yyyy HH:mm:ss UTC",//default, has a leading 0 on day
                                                "ddd, d MMM yyyy HH:mm:ss UTC",//non-conforming date, has single digit for day
                                                "o", "r", "R" };
            // First try custom date time parsing. Next try generic date time parsing and finally parse with assume universal format
            if (DateTime.TryParseExact(dateString, sFormats, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateResult))
            {
                resultDateTime = dateResult;
            }
            else if (DateTime.TryParse(dateString, out dateResult))
            {
                resultDateTime = dateResult;
            }
            else
            {
                // Try to parse the date time even if it doesn't meet the universal date standard by assuming universal time if there is any date format mismatch or gmt error.
                if (DateTime.TryParse(dateString, null, DateTimeStyles.AssumeUniversal, out dateResult))
                {
                    resultDateTime = dateResult;
                }
            }
            
            if(!resultDateTime.HasValue)
            {
                SymeVio.WriteError("Error parsing date with string: " + dateString);
            }
            return resultDateTime;
        }
    }
}
