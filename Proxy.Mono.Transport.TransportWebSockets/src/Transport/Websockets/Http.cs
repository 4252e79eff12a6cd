/*
 * Reads an HTTP request or response header from a stream and turns it into a three-part start line
 * plus a map from upper-cased header names to lists of comma-separated values. ParseRequestAsync
 * and ParseResponseAsync both call ReadHTTPHeaderFromTransportAsync, which pulls bytes until a
 * blank line. Each then splits the first line into three parts and hands the remaining lines to
 * ParseHeaderLines, which fills a HeaderFieldsWithValues through AddValueToHeaderField. The
 * collection and header classes only hold these results. Stream failures and malformed input are
 * thrown as WSException or its subclasses rather than returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.Websockets
{
    public class LineCollection
    {
        public LineCollection(int capacity = 0)
        {
            Lines = new List<string>(capacity);
        }

        public List<string> Lines { get; set; }
    }

    public class ValuesCollection
    {
        public ValuesCollection(int capacity = 0)
        {
            Values = new List<string>(capacity);
        }

        public List<string> Values { get; set; }
    }

    /// <summary>
    /// Keys are header names upper-cased by AddValueToHeaderField. Each list keeps values in
    /// arrival order, including values from repeated lines with the same name.
    /// </summary>
    public class HeaderFieldsWithValues
    {
        public HeaderFieldsWithValues(int capacity = 0)
        {
            Fields = new Dictionary<string, ValuesCollection>(capacity);
        }

        public Dictionary<string, ValuesCollection> Fields { get; set; }
    }

    public class HTTPRequestHeader
    {
        public HTTPRequestHeader(string method, string uri, string version, HeaderFieldsWithValues fields)
        {
            Method = method;
            Uri = uri;
            Version = version;
            Fields = fields;
        }

        public string Method { get; private set; }
        public string Uri { get; private set; }
        public string Version { get; private set; }
        public HeaderFieldsWithValues Fields { get; private set; }
    }

    public class HTTPResponseHeader
    {
        public HTTPResponseHeader(string version, string code, string reason, HeaderFieldsWithValues fields)
        {
            Version = version;
            Code = code;
            Reason = reason;
            Fields = fields;
        }

        public string Code { get; private set; }
        public string Version { get; private set; }
        public string Reason { get; private set; }
        public HeaderFieldsWithValues Fields { get; private set; }
    }

    public class ParseHttpHeader
    {
        static readonly char[] WHITE_SPACE_DELIM = { ' ', '\t', '\n', '\r', '\f' };
        static readonly char[] HEADER_NAME_DELIM = { ':' };
        static readonly char[] HEADER_VALUE_DELIM = { ',' };

        /// <summary>
        /// A line that reaches MAX_LINE_SIZE bytes without a newline is rejected, and the start
        /// line counts toward MAX_LINES_IN_HEADER. The two CAP constants only size the initial
        /// collections and impose no limit.
        /// </summary>
        const int MAX_LINE_SIZE = 16384;
        const int MAX_LINES_IN_HEADER = 64;
        const int CAP_FIELDS_IN_HEADER = 128;
        const int CAP_VALUES_IN_FIELD = 32;

        public static async Task<HTTPRequestHeader> ParseRequestAsync(Stream stream)
        {
            LineCollection header_lines = await ReadHTTPHeaderFromTransportAsync(stream);
            if (header_lines.Lines.Count < 1)
            {
                throw new WSException("Wrong HTTP request. Less than 1 line in Header.");
            }
            DebugOutputStringCollection(header_lines, "ParseRequest got header:");

            // With a count of 3, the third part takes the rest of the line. Adjacent delimiters
            // yield empty parts instead of being merged.
            string[] tmpArray = header_lines.Lines[0].Split(WHITE_SPACE_DELIM, 3);
            if (tmpArray.Length != 3)
            {
                throw new WSException("Wrong HTTP request. Cannot parse 'method', 'uri' and 'version' from the first line.");
            }

            // SkipWhile with index < 1 drops only the start line and passes every field line on.
            return new HTTPRequestHeader(
                tmpArray[0], /* method */
                tmpArray[1], /* uri */
                tmpArray[2], /* version */
                ParseHeaderLines(header_lines.Lines.SkipWhile((string ln, int index) => index < 1).ToList())
                );
        }

        public static async Task<HTTPResponseHeader> ParseResponseAsync(Stream stream)
        {
            LineCollection header_lines = await ReadHTTPHeaderFromTransportAsync(stream);
            if (header_lines.Lines.Count < 1)
            {
                throw new WSException("Wrong HTTP response. Less than 1 line in Header.");
            }
            DebugOutputStringCollection(header_lines, "ParseResponse got header:");

            // The reason keeps its inner spaces: "HTTP/1.1 101 Switching Protocols" gives code
            // "101" and a reason beginning "Switching Protocols".
            string[] tmpArray = header_lines.Lines[0].Split(WHITE_SPACE_DELIM, 3);
            if (tmpArray.Length < 3)
            {
                throw new WSException("Wrong HTTP response. Cannot parse 'version', 'code' and 'reason' from the first line.");
            }

            return new HTTPResponseHeader(
                tmpArray[0], /* version */
                tmpArray[1], /* code */
                tmpArray[2], /* reason */
                ParseHeaderLines(header_lines.Lines.SkipWhile((string ln, int index) => index < 1).ToList())
                );
        }

        /// <summary>
        /// Every line must contain a colon, otherwise the whole parse fails. Lines with the same
        /// name merge into one value list.
        /// </summary>
        static HeaderFieldsWithValues ParseHeaderLines(List<string> lines)
        {
            HeaderFieldsWithValues header_fields = new HeaderFieldsWithValues(CAP_FIELDS_IN_HEADER);

            // Parse: Name: Value, Value, Value...
            foreach (string line in lines)
            {
                // Get Name: Value list...
                string[] nameAndValues = line.Split(HEADER_NAME_DELIM, 2);
                // The count of 2 splits only at the first colon, so "Host: h:8080" gives name
                // "Host" and value " h:8080".
                if (nameAndValues.Length != 2) { throw new WSHTTPException(string.Format("Malformed name/value in header line: {0}.", line)); }

                // Get Value, Value, Value, list...
                string[] values = nameAndValues[1].Split(HEADER_VALUE_DELIM);
                if (values.Length < 1) { throw new WSHTTPException(string.Format("Malformed value in header line: {0}.", line)); }

                // Store parsed values...
                foreach (string value in values)
                {
                    // Each comma part becomes its own value: "Connection: keep-alive, Upgrade"
                    // stores ["keep-alive", "Upgrade"] under "CONNECTION".
                    AddValueToHeaderField(nameAndValues[0], value, ref header_fields);
                }
            }

            return header_fields;
        }

        /// <summary>
        /// The name is upper-cased but not trimmed, so "Host :" would be stored under "HOST " with
        /// a trailing space. Trimming the value also removes the CR/LF bytes that stored lines end
        /// with.
        /// </summary>
        static void AddValueToHeaderField(string field_name, string field_value, ref HeaderFieldsWithValues header_fields)
        {
            field_name = field_name.ToUpper();
            field_value = field_value.Trim();

            if (header_fields.Fields.ContainsKey(field_name))
            {
                header_fields.Fields[field_name].Values.Add(field_value);
            }
            else
            {
                ValuesCollection values_collection = new ValuesCollection(CAP_VALUES_IN_FIELD);
                values_collection.Values.Add(field_value);
                header_fields.Fields[field_name] = values_collection;
            }
        }

        /// <summary>
        /// Issues one single-byte ReadAsync per byte, so no byte after the terminating blank line
        /// is consumed. The stream is left at the first byte following the header for whoever reads
        /// next.
        /// </summary>
        static async Task<LineCollection> ReadHTTPHeaderFromTransportAsync(Stream stream)
        {
            LineCollection header_lines = new LineCollection(MAX_LINES_IN_HEADER);

            // Read the header lines...
            byte[] line_buffer = new byte[MAX_LINE_SIZE];
            while (true)
            {
                bool got_data = false;
                bool got_delimiter = false;
                // Per-line state: got_data means some byte other than CR or LF was seen, and
                // line_buffer_pos counts every byte read, CR and LF included.
                int line_buffer_pos = 0;

                // Read one line...
                while (line_buffer_pos < MAX_LINE_SIZE)
                {
                    int bytes_read = 0;
                    // Any read failure is rewrapped, keeping only the original message.
                    try { bytes_read = await stream.ReadAsync(line_buffer, line_buffer_pos, 1); }
                    catch (Exception e)
                    {
                        throw new WSTransportException(string.Format("Cannot read from the stream. Exception: {0}", e.Message));
                    }
                    // A zero-byte read means the stream ended before a complete header arrived.
                    if (bytes_read == 0)
                    { 
                        // Stream is over?
                        throw new WSTransportException("Read the end of the stream before forming HTTP header.");
                    }

                    // Check it...
                    byte b = line_buffer[line_buffer_pos];
                    line_buffer_pos++;

                    // CR stays in the buffer but does not set got_data, so both "\r\n" and "\n"
                    // count as a blank line.
                    if (b == '\r')
                    {
                        continue;
                    }
                    else if (b == '\n')
                    {
                        got_delimiter = true;
                        break;
                    }
                    else
                    {
                        got_data = true;
                        continue;
                    }
                }

                // Reached only when MAX_LINE_SIZE bytes arrive without a line feed.
                if (!got_delimiter) { throw new WSHTTPException("Malformed header: data stream finished with line without delimiter."); }

                // It is the end of the header - empty line found...
                if ((!got_data) && (line_buffer_pos == 1 || line_buffer_pos == 2))
                {
                    // A blank line ends the header only after at least the start line has been
                    // read. A blank first line is rejected.
                    if (header_lines.Lines.Count >= 1)
                    {
                        break;
                    }
                    throw new WSHTTPException("Malformed header: no lines.");
                }

                // Process the data...
                if (line_buffer[0] == ' ' || line_buffer[0] == '\t')
                {
                    // It's continuation of the previous line...
                    if (header_lines.Lines.Count < 2)
                    {
                        throw new WSHTTPException("ParseHeaderLines() malformed HTTP request: Header Line should not begin with the white space unless it's continuation of the previous line.");
                    }

                    // The continuation line, minus its first whitespace byte, is appended to the
                    // last stored line. With fewer than two lines only the start line exists, and
                    // it may not be continued.
                    header_lines.Lines[header_lines.Lines.Count - 1] +=
                        Encoding.ASCII.GetString(line_buffer, 1, line_buffer_pos - 1);
                }
                else
                {
                    // The limit is checked before adding, so at most MAX_LINES_IN_HEADER lines are
                    // kept.
                    if (header_lines.Lines.Count >= MAX_LINES_IN_HEADER)
                    {
                        throw new WSHTTPException("Malformed header: too many lines.");
                    }

                    // The stored text includes the line's trailing CR and LF bytes.
                    header_lines.Lines.Add(Encoding.ASCII.GetString(line_buffer, 0, line_buffer_pos));
                }
            } /* while (true) */

            return header_lines;
        }

        /// <summary>
        /// Logs the explanation, then each stored line as a separate debug entry.
        /// </summary>
        static void DebugOutputStringCollection(LineCollection http_header_lines, string explanation)
        {
            Debug.Log.WriteDebug(0x04000000, "ParseHttpHeader: {0}", explanation);

            foreach (string line in http_header_lines.Lines)
            {
                Debug.Log.WriteDebug(0x04000000, "ParseHttpHeader: {0}", line);
            }
        }
    }
}
