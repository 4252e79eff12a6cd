using System;
using System.Collections.Generic;

namespace ProxyHelperManaged
{
    // Declare an extension (non-Common Language Run Time) class to implement extension methods
    public static class UtilExt
    {
        /// <summary>
        /// Returns a comma-delimited string from a list of values
        /// </summary>
        // https://msdn.microsoft.com/en-us/library/bb311042.aspx
        // http://stackoverflow.com/questions/8645881/concise-way-to-create-comma-delimited-list
        public static string ToCommaDelimitedString<T>(this List<T> L)
        {
            // An empty list gives "", and a null element throws on ToString.
            string retval = "";
            foreach (T val in L)
            {
                if (retval != "")
                {
                    retval += ",";
                }
                retval += val.ToString();
            }
            return retval;
        }

        /// <summary>
        /// Parts that are not numbers are silently dropped, so "1,x,3" gives [1, 3] and "" gives an
        /// empty list.
        /// </summary>
        public static List<long> CommaDelimitedToLongList(this String S)
        {
            List<long> retVal = new List<long>();
            foreach (string sNum in S.Split(','))
            {
                long longNum;
                if (long.TryParse(sNum, out longNum))
                {
                    //  found a number
                    retVal.Add(longNum);
                }
            }

            return retVal;

        }
        
    }
}
