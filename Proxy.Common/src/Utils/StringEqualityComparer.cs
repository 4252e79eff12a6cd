/*
 * Compares strings ignoring case by lowering both sides with the current culture, and hashes the
 * same lowered form so that equal strings hash alike.
 */
using System;
using System.Collections.Generic;

namespace Proxy.Common.Utils
{
    public class StringEqualityComparer : IEqualityComparer<string>
    {
        public bool Equals(string s1, string s2)
        {
            return s1.ToLower().Equals(s2.ToLower());
        }
        public int GetHashCode(string s)
        {
            return s.ToLower().GetHashCode();
        }
    }
}
