/*
 * Exception that carries the exit code and captured output of a command-line utility that failed,
 * with a message built from the exit code and, optionally, the utility's name.
 */
using System;

namespace ProxyHelperManaged
{
    public class UtilityException : Exception
    {
        public UtilityException(int UtilityExitCode, string UtilityOutput)
            : base(string.Format("A command line utility returned exit code {0}", UtilityExitCode))
        {
            this.ExitCode = UtilityExitCode;
            this.Output = UtilityOutput;
        }

        public UtilityException(string UtilityName, int UtilityExitCode, string UtilityOutput)
            : base(string.Format("Utility '{0}' returned exit code {1}", UtilityName, UtilityExitCode))
        {
            this.ExitCode = UtilityExitCode;
            this.Output = UtilityOutput;
        }

        /// <summary>
        /// The setters are protected, so only this class and its subclasses can change the values
        /// after construction.
        /// </summary>
        public int ExitCode
        {
            get;
            protected set;
        }

        public string Output
        {
            get;
            protected set;
        }
    }
}
