/*
 * Maps between TransportProtocols values and the names that connection specifiers and settings
 * use, splits "protocol|port" strings, expands %MACRO% name templates, and declares the source of
 * authentication secrets. One table maps each protocol to its canonical name. The reverse lookup
 * is built from that table once, when the type is initialized, and gains enum member names and
 * extra aliases, so parsing accepts more spellings than ProtocolToString ever writes.
 * ProtocolAndPort and NetworkName share no state with the protocol tables or with each other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// The protocol names of connection specifiers and settings ("TCP", "SSL", "WSS",
    /// "DISKREAD"...), and their TransportProtocols.
    /// </summary>
    public static class ProtocolUtilities
    {
        public const string TCP = "TCP";
        public const string TCP_1WAY = "TCP-1WAY";
        public const string HTTP = "HTTP";
        public const string HTTP_1WAY = "HTTP-1WAY";
        public const string SSL = "SSL";
        public const string WS = "WS";
        public const string WSS = "WSS";
        public const string NamedPort = "NAMEDPORT";
        public const string DISK = "DISKREAD";

        /// <summary>
        /// Canonical name of each protocol. ProtocolToString writes these, and CreateByName derives
        /// its reverse map from them, so an entry added here also becomes parseable.
        /// </summary>
        static readonly Dictionary<TransportProtocols, string> names = new Dictionary<TransportProtocols, string>
        {
            { TransportProtocols.TCP, TCP },
            { TransportProtocols.TCP_1WAY, TCP_1WAY },
            { TransportProtocols.HTTP, HTTP },
            { TransportProtocols.HTTP_1WAY, HTTP_1WAY },
            { TransportProtocols.SSL, SSL },
            { TransportProtocols.Websockets, WS },
            { TransportProtocols.WebsocketsSecure, WSS },
            { TransportProtocols.NamedPort, NamedPort },
            { TransportProtocols.DISK, DISK },
        };

        /// <summary>
        /// Must stay below names: static field initializers run in textual order, and CreateByName
        /// reads names.
        /// </summary>
        static readonly Dictionary<string, TransportProtocols> byName = CreateByName();

        static Dictionary<string, TransportProtocols> CreateByName()
        {
            // Case-insensitive keys, so "tcp", "Tcp" and "TCP" all parse to
            // TransportProtocols.TCP.
            var map = new Dictionary<string, TransportProtocols>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in names)
            {
                // Each protocol can be reached by its wire name and by its enum member name;
                // Websockets, for example, answers to both "WS" and "Websockets".
                map[pair.Value] = pair.Key;
                map[pair.Key.ToString()] = pair.Key;
            }
            // These spellings are accepted on input only and are never produced by
            // ProtocolToString. The indexer is used rather than Add, so a spelling already added
            // above is simply set again instead of throwing.
            map["TCP_1WAY"] = TransportProtocols.TCP_1WAY;
            map["HTTP_1WAY"] = TransportProtocols.HTTP_1WAY;
            map["TLS"] = TransportProtocols.SSL;
            map["DISK"] = TransportProtocols.DISK;
            return map;
        }

        /// <summary>
        /// The protocol of a name, ignoring case.
        /// </summary>
        /// <exception cref="UnknownProtocolException">The name is no protocol's.</exception>
        public static TransportProtocols ParseProtocolString(string protocol)
        {
            TransportProtocols result;
            // Surrounding whitespace is ignored, so " ssl " gives SSL. A null name and an unknown
            // name both throw UnknownProtocolException; neither returns a default.
            if (protocol == null || !byName.TryGetValue(protocol.Trim(), out result))
            {
                throw new UnknownProtocolException();
            }
            return result;
        }

        public static string ProtocolToString(TransportProtocols protocol)
        {
            string name;
            // A protocol missing from the names table falls back to its enum member name instead
            // of throwing.
            return names.TryGetValue(protocol, out name) ? name : protocol.ToString();
        }

        /// <summary>
        /// The one-way protocols carry connections the other side opens back to us; their
        /// transport is the plain one.
        /// </summary>
        public static TransportProtocols TransportOf(TransportProtocols protocol)
        {
            // Only the two one-way protocols map to something else; every other value, SSL and the
            // websocket ones included, is returned unchanged.
            switch (protocol)
            {
                case TransportProtocols.TCP_1WAY: return TransportProtocols.TCP;
                case TransportProtocols.HTTP_1WAY: return TransportProtocols.HTTP;
                default: return protocol;
            }
        }
    }

    /// <summary>
    /// A protocol and port written as one string, "protocol|port" (the port in decimal; "0x"
    /// hexadecimal is read too). A string without "|" is a protocol with port 0.
    /// </summary>
    public class ProtocolAndPort
    {
        public ProtocolAndPort(string protocol, int port)
        {
            // Protocol is never null afterwards, so callers can trim or compare it without a
            // check.
            Protocol = protocol ?? "";
            Port = port;
        }

        public ProtocolAndPort(string protocolAndPort)
        {
            if (protocolAndPort == null)
            {
                throw new ArgumentNullException("protocolAndPort");
            }
            // Only the first bar splits the string. "TCP|0x1F90" gives Protocol "TCP" and port
            // 8080 through the hex branch, and "TCP|" gives port 0. Any later bar stays in the
            // port text, and int.Parse then throws FormatException.
            int bar = protocolAndPort.IndexOf('|');
            if (bar < 0)
            {
                Protocol = protocolAndPort.Trim();
                Port = 0;
                return;
            }
            Protocol = protocolAndPort.Substring(0, bar).Trim();
            string port = protocolAndPort.Substring(bar + 1).Trim();
            int value;
            if (port.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // Only hex digits may follow the prefix. HexNumber allows no sign, so "0x-1"
                // throws FormatException, and eight digits are read as the bit pattern, so
                // "0xFFFFFFFF" yields -1.
                value = int.Parse(port.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            else
            {
                // Empty port text counts as 0. Anything else must be a decimal integer; bad text
                // throws FormatException and out-of-range text throws OverflowException.
                value = port.Length == 0 ? 0 : int.Parse(port, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            Port = value;
        }

        public string Protocol { get; set; }

        public int Port { get; set; }

        public override string ToString()
        {
            // Always writes the port in decimal after a bar, so "TCP|0x10" parses to the same
            // values but is written back as "TCP|16".
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}", Protocol, Port);
        }
    }

    /// <summary>
    /// A name template whose %MACRO% parts are replaced by their values (for example
    /// "%NAME%-%USER%"); a macro without a value stays as written.
    /// </summary>
    public class NetworkName
    {
        /// <summary>
        /// Macro names are matched without regard to case, so %user% and %USER% expand to the same
        /// value.
        /// </summary>
        readonly Dictionary<string, string> macros = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public NetworkName(string template)
        {
            Template = template ?? "";
        }

        public string Template { get; set; }

        public void SetMacroSubstitution(string macro, string value)
        {
            // The key is the macro name without its percent signs. A later call replaces the
            // earlier value, and a null value expands to nothing.
            macros[macro] = value ?? "";
        }

        public override string ToString()
        {
            // Scans for pairs of percent signs from left to right. A known name is replaced and
            // the scan resumes after the closing sign. An unknown name emits only its opening %
            // and the scan resumes just after it, so the closing sign can open the next macro.
            // With USER=bob, "%A%USER%" becomes "%Abob".
            var result = new System.Text.StringBuilder();
            int i = 0;
            string template = Template;
            while (i < template.Length)
            {
                int start = template.IndexOf('%', i);
                int end = start < 0 ? -1 : template.IndexOf('%', start + 1);
                // No closing sign, or no sign at all, remains: the rest is copied as written, so a
                // lone % survives unchanged.
                if (end < 0)
                {
                    result.Append(template, i, template.Length - i);
                    break;
                }
                result.Append(template, i, start - i);
                string macro = template.Substring(start + 1, end - start - 1);
                string value;
                if (macros.TryGetValue(macro, out value))
                {
                    result.Append(value);
                    i = end + 1;
                }
                else
                {
                    result.Append('%');
                    i = start + 1;
                }
            }
            return result.ToString();
        }
    }

    /// <summary>
    /// Supplies the secrets an outgoing connection authenticates with.
    /// </summary>
    public interface IAuthenticationProxy
    {
        string GetSharedSecret();

        bool IsFirstConnectionToKnownGateway();

        string GetSimplePassword();
    }
}
