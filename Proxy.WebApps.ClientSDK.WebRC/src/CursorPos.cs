/*
 * Value type for a cursor position and its flag. Equality compares all three fields, and the hash
 * combines them so equal values hash alike. ClientState uses this to detect cursor changes with !=
 * on nullable positions.
 */
using System;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Immutable struct.
    /// </summary>
    public struct CursorPos
    {
        public CursorPos(int x, int y, bool flagSameAsMaster)
            : this()
        {
            X = x;
            Y = y;
            FlagSameAsMaster = flagSameAsMaster;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public bool FlagSameAsMaster { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj is CursorPos)
            {
                CursorPos right = (CursorPos)obj;
                return this.X == right.X
                    && this.Y == right.Y
                    && this.FlagSameAsMaster == right.FlagSameAsMaster;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Tuple hashing mixes the three values, consistent with Equals and the operators.
            return Tuple.Create<int, int, bool>(this.X, this.Y, this.FlagSameAsMaster).GetHashCode();
        }

        /// <summary>
        /// Matches Equals field for field; the CursorPos? comparisons in ClientState are lifted
        /// from this operator.
        /// </summary>
        public static bool operator ==(CursorPos left, CursorPos right)
        {
            return left.X == right.X
                && left.Y == right.Y
                && left.FlagSameAsMaster == right.FlagSameAsMaster;
        }

        public static bool operator !=(CursorPos left, CursorPos right)
        {
            return !(left == right);
        }
    }
}
