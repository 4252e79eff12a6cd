/*
 * Same shape as AccessRight but without the nested list, so dependent rights cannot nest further.
 */
using System;

namespace Proxy.Entity.Security
{
    public class DependentRight
    {
        public int BitMask { get; set; }

        public string RightName { get; set; }

        public string RightNameDisplay { get; set; }

        public bool IsSelected { get; set; }
    }
}
