/*
 * A workstation id with an error code and text, plus a string named key.
 */
using System;

namespace Proxy.Entity.Web
{
    public class SessionError
    {
        public string WorkstationId { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorText { get; set; }

        public string key { get; set; }
    }
}
