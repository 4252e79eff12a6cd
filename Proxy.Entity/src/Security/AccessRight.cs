/*
 * One selectable right keyed by BitMask, with an internal name, a display name, a selection flag
 * and a list of DependentRight entries nested under it.
 */
using System;

namespace Proxy.Entity.Security
{
    public class AccessRight
    {
        public int BitMask { get; set; }

        public string RightName { get; set; }

        public string RightNameDisplay { get; set; }

        public bool IsSelected { get; set; }

        public DependentRightCollecton DependentRights { get; set; }
    }
}
