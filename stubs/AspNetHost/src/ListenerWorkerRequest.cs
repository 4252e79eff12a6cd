// Part of the web server stand-in (see Program.cs): one HttpListener request as the ASP.NET
// runtime reads it, and its answer, buffered until the request ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace AspNetHost
{
    internal class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly string virtualDir;
        private readonly string physicalDir;
        private readonly byte[] body;
        private readonly MemoryStream output = new MemoryStream();
        private readonly Action ended;
        private bool headersSent;

        public ListenerWorkerRequest(HttpListenerContext context, string virtualDir, string physicalDir, Action ended)
        {
            this.ended = ended;
            this.context = context;
            this.virtualDir = virtualDir;
            this.physicalDir = physicalDir;
            using (var buffer = new MemoryStream())
            {
                if (context.Request.HasEntityBody)
                {
                    context.Request.InputStream.CopyTo(buffer);
                }
                body = buffer.ToArray();
            }
        }

        public override string GetUriPath() { return context.Request.Url.LocalPath; }
        public override string GetQueryString() { return context.Request.Url.Query.TrimStart('?'); }
        public override byte[] GetQueryStringRawBytes() { return Encoding.UTF8.GetBytes(GetQueryString()); }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
        public override string GetProtocol() { return "http"; }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return context.Request.Url.Host; }
        /// <summary>
        /// Always false, and GetProtocol always gives "http", even when the HttpListener took the
        /// request over HTTPS; a real ASP.NET host under IIS reports such requests as secure.
        /// </summary>
        public override bool IsSecure() { return false; }
        public override string GetAppPath() { return virtualDir; }
        public override string GetAppPathTranslated() { return physicalDir; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetFilePathTranslated() { return MapPath(GetFilePath()); }
        public override string GetPathInfo() { return ""; }

        /// <summary>
        /// A virtual path under the site as a file path in its folder (Mono hands in some paths
        /// with a doubled leading slash).
        /// </summary>
        public override string MapPath(string virtualPath)
        {
            string path = virtualPath ?? "";
            while (path.StartsWith("//"))
            {
                path = path.Substring(1);
            }
            if (path.StartsWith(virtualDir, StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(virtualDir.Length);
            }
            return Path.Combine(physicalDir, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var headers = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    headers.Add(new[] { name, context.Request.Headers[name] });
                }
            }
            return headers.ToArray();
        }

        /// <summary>
        /// Every server variable reads as empty here, whereas IIS supplies values such as
        /// REMOTE_ADDR or HTTPS.
        /// </summary>
        public override string GetServerVariable(string name) { return ""; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override int GetTotalEntityBodyLength() { return body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                // Framing headers from ASP.NET are dropped, because EndOfRequest sets the length
                // itself and HttpListener manages the connection.
                case "content-length":
                case "transfer-encoding":
                case "connection":
                case "keep-alive":
                    break;
                case "content-type":
                    context.Response.ContentType = value;
                    break;
                case "location":
                    context.Response.RedirectLocation = value;
                    break;
                default:
                    context.Response.AppendHeader(name, value);
                    break;
            }
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override bool HeadersSent() { return headersSent; }

        /// <summary>
        /// This does nothing: all output stays in the memory buffer until EndOfRequest, so
        /// Response.Flush sends nothing early and a streamed answer arrives all at once at the end.
        /// </summary>
        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            headersSent = true;
            try
            {
                context.Response.ContentLength64 = output.Length;
                output.WriteTo(context.Response.OutputStream);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
            finally
            {
                ended();
            }
        }

        public override void CloseConnection()
        {
            context.Response.KeepAlive = false;
        }
    }
}
