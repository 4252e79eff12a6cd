/*
 * Wraps a Logger so that format-based messages from one object start with that object's type name
 * and hash code, then forwards each call to the matching Logger method. All level and flag
 * filtering happens in Logger. The only state is the prefix, built once in the constructor;
 * exceptions and hex dumps pass through without it.
 */
using System;

namespace Proxy.Mono.Utility.SymeVio
{
    /// <summary>
    /// Wrapper for Logger class that prepends the class name and the hash code of the instance
    /// </summary>
    public class InstanceLogger
    {
        #region props

        Logger ModuleLogger { get; set; }

        Type ClassType { get; set; }

        object ClassInstance { get; set; }

        string Prefix { get; set; }

        #endregion
    

        public InstanceLogger(Logger moduleLogger, object classInstance)
        {

            ModuleLogger = moduleLogger;
            // A null classInstance throws at GetType, so callers must pass a non-null instance.
            ClassType = classInstance.GetType();
            ClassInstance = classInstance;
            // For a Worker object with hash code 255 the prefix is "Worker[0x000000ff]::". x8 pads
            // to eight hex digits, and a negative hash prints in two's complement, so -1 gives
            // ffffffff.
            Prefix = string.Format("{0}[0x{1:x8}]::", ClassType != null ? ClassType.Name : "unknown", ClassInstance != null ? ClassInstance.GetHashCode() : 0);
        }

        public void WriteError(string format, params object[] arguments)
        {
            ModuleLogger.WriteError(Prefix + format, arguments);
        }

        public void WriteError(UInt64 flags, string format, params object[] arguments)
        {
            ModuleLogger.WriteError(flags, Prefix + format, arguments);
        }

        public void WriteDebug(string format, params object[] arguments)
        {
            ModuleLogger.WriteDebug(Prefix + format, arguments);
        }

        /// <summary>
        /// Only this overload hands the prefix over separately. Concatenation then happens only
        /// after the level and flag checks pass, while the other overloads build the string before
        /// Logger filters it.
        /// </summary>
        public void WriteDebug(UInt64 flags, string format, params object[] arguments)
        {
            ModuleLogger.WriteDebugWithPrefix(flags, Prefix, format, arguments);
        }

        public void WriteInfo(string format, params object[] arguments)
        {
            ModuleLogger.WriteInfo(Prefix + format, arguments);
        }

        public void WriteInfo(UInt64 flags, string format, params object[] arguments)
        {
            ModuleLogger.WriteInfo(flags, Prefix + format, arguments);
        }

        public void WriteWarning(string format, params object[] arguments)
        {
            ModuleLogger.WriteWarning(Prefix + format, arguments);
        }

        public void WriteWarning(UInt64 flags, string format, params object[] arguments)
        {
            ModuleLogger.WriteWarning(flags, Prefix + format, arguments);
        }

        /// <summary>
        /// The exception and the dump are forwarded unchanged, so their output carries the module
        /// name but not this instance's prefix.
        /// </summary>
        public void WriteException(UInt64 flags, System.Exception ex)
        {
            ModuleLogger.WriteException(flags, ex);
        }

        public void DumpHex(UInt64 flags, string dataSourceName, byte[] Data, int Offset = 0, int Count = -1)
        {
            ModuleLogger.DumpHex(flags, dataSourceName, Data, Offset, Count);
        }

    }


}
