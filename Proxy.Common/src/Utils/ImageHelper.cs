/*
 * Turns display flags and connection state into short token strings for callers to use. Each
 * single-flag method returns its own fixed lowercase token when the flag is true and an empty
 * string, never null, when it is false. ConnStatusImage and ConnStatusColor apply the same
 * three-way test to a connection count and the last host status, so their results pair up: "on"
 * with "green", "rdy" with "yellow", and empty with "grey".
 */
using System;
using Proxy.Common.Enums;

namespace Proxy.Common.Utils
{

    public static class ImageHelper
    {
        public static string RCImage(bool bRC)
        {
            if (bRC)
            {
                return "rc";
            }
            else
            {
                return  string.Empty;
            }
        }

        public static string CBImage(bool bCB)
        {
            if (bCB)
            {
                return "cb";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string FTImage(bool bFT)
        {
            if (bFT)
            {
                return "ft";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string RPImage(bool bRP)
        {
            if (bRP)
            {
                return "rp";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string RDImage(bool bRD)
        {
            if (bRD)
            {
                return "rd";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string CHImage(bool bCH)
        {
            if (bCH)
            {
                return "ch";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string ICImage(bool bIC)
        {
            if (bIC)
            {
                return "ic";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// An active connection takes priority over host status, so connCount 2 with any status
        /// gives "on". A zero or negative count falls through to the status check, so connCount 0
        /// with LastHostStatus.Ok gives "rdy".
        /// </summary>
        public static string ConnStatusImage(int connCount, LastHostStatus lastHostStatus)
        {    if (connCount > 0)
            {
                return "on";
            }
            else
            {
                if (lastHostStatus == LastHostStatus.Ok)
                {
                    return "rdy";
                }
                else
                {
                    // Every status other than Ok ends up here when there are no connections.
                    return String.Empty;
                }
            }
        }

        public static string EncImage(bool bEnc)
        {
            if (bEnc)
            {
                return "enc";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string RevCImage(bool bRevC)
        {
            if (bRevC)
            {
                return "rev";
            }
            else
            {
                return string.Empty;
            }
        }

        public static string RecImage(bool bRec)
        {
            if (bRec)
            {
                return "rec";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same branches as ConnStatusImage, so change both together or the token and the
        /// color will disagree. For example, connCount 0 with Ok gives "yellow", which matches
        /// "rdy".
        /// </summary>
        public static string ConnStatusColor(int connCount, LastHostStatus lastHostStatus)
        {
            if (connCount > 0)
            {
                return "green";
            }
            else
            {
                if (lastHostStatus == LastHostStatus.Ok)
                {
                    return "yellow";
                }
                else
                {
                    // Covers every non-Ok status with no connections, including a negative count.
                    return "grey";
                }
            }
        }

    }

}
