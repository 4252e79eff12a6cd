/*
 * Exception whose message places the caller's text into a shared format string.
 */
using System;

namespace Proxy.Mono.Master.CommonMaster
{
	public class WebConsoleURLException : System.Exception
	{
		public WebConsoleURLException(string Message) : base(String.Format(strings.Message_WebConsoleUrlError_Formatted, Message))
		{}
	}

}
