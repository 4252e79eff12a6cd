/*
 * Declares the logging calls the identity code makes: four format-string levels plus exception
 * output.
 */
using System;

namespace Proxy.Identity.Log
{
    public interface ISymeVio
    {
        void WriteError(string format, params object[] arguments);
        void WriteDebug(string format, params object[] arguments);
        void WriteInfo(string format, params object[] arguments);
        void WriteWarning(string format, params object[] arguments);
        void WriteException(Exception ex);
    }
}
