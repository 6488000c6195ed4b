/*
 * Runs a loopback HTTP proxy for a local client, forwarding each plain request through
 * HttpWebRequest and tunnelling CONNECT requests as raw byte relays. Main binds the first free
 * loopback port from 9870 to 9889, publishes it in a temp file, and hands each accepted connection
 * to a pool thread running HandleClient. HandleClient loops ProcessRequest while the client asks
 * for keep-alive. Both forwarding paths call GetUpstreamProxy, which rereads a temp file on every
 * call: with no usable file they connect directly over IPv4 only, and malformed content yields an
 * unreachable proxy so traffic fails rather than going direct. Responses are fully buffered, and
 * empty or HTML-looking bodies close the connection instead of being passed on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameProxy
{
    class Program
    {
        /// <summary>
        /// Main overwrites this with the id from the command line before the listener starts, and
        /// GetUpstreamProxy reads it on every request.
        /// </summary>
        internal static string UpstreamProxyPath = Path.Combine(Path.GetTempPath(), "shk_upstream_proxy_0.txt");
        /// <summary>
        /// Ports tried are BasePort through BasePort+19, that is 9870 to 9889.
        /// </summary>
        const int BasePort = 9870;
        /// <summary>
        /// File name only; PortFilePath places it in the temp folder, and Main writes the chosen
        /// port there as plain text.
        /// </summary>
        const string PortFile = "shk_game_proxy_port.txt";

        // Present a .NET Framework-style UA.
        internal const string ClrUserAgent =
            "Mozilla/4.0 (compatible; MSIE 6.0; MS Web Services Client Protocol 2.0.50727.8806)";

        internal static string PortFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), PortFile); }
        }

        [STAThread]
        static void Main(string[] args)
        {
            // Optional: GameProxy.exe [upstreamProxyFileId]
            int upstreamProxyFileId = 0;
            // A missing or non-numeric argument leaves the id at 0 because TryParse writes 0 on
            // failure; no arguments gives shk_upstream_proxy_0.txt, and "7" gives
            // shk_upstream_proxy_7.txt.
            if (args.Length > 0) int.TryParse(args[0], out upstreamProxyFileId);
            UpstreamProxyPath = Path.Combine(Path.GetTempPath(), "shk_upstream_proxy_" + upstreamProxyFileId + ".txt");

            TcpListener listener = null;
            int port = 0;
            // Only loopback is bound, so only local processes can connect; a SocketException such
            // as port in use moves on to the next port.
            for (int p = BasePort; p < BasePort + 20; p++)
            {
                try
                {
                    listener = new TcpListener(IPAddress.Loopback, p);
                    listener.Start();
                    port = p;
                    break;
                }
                catch (SocketException)
                {
                    listener = null;
                }
            }
            // All 20 ports taken: exit without writing the port file.
            if (listener == null)
                return;

            // Written after Start succeeds, so the file only ever names a port that is already
            // listening.
            File.WriteAllText(PortFilePath, port.ToString());
            try
            {
                // The loop has no normal exit; the finally block runs only if AcceptTcpClient
                // throws, stopping the listener and removing the port file.
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    // Each connection is served on a pool thread, so the accept loop never waits
                    // for one to finish.
                    ThreadPool.QueueUserWorkItem(ProxyServer.HandleClient, client);
                }
            }
            finally
            {
                try { listener.Stop(); } catch { }
                try { File.Delete(PortFilePath); } catch { }
            }
        }
    }

    static class ProxyServer
    {
        internal static void HandleClient(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                // Disposing the client closes the socket when the loop ends or an exception
                // escapes; the outer catch swallows the exception so one failing connection cannot
                // end the process.
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    while (client.Connected)
                    {
                        // False comes back on end of stream, a malformed request line, CONNECT, a
                        // forwarding failure or no keep-alive, and each of these ends the
                        // connection.
                        bool keepAlive = ProcessRequest(stream);
                        if (!keepAlive) break;
                    }
                }
            }
            catch { }
        }

        static bool ProcessRequest(Stream clientStream)
        {
            string requestLine = ReadLine(clientStream);
            if (requestLine == null || requestLine.Length == 0) return false;

            string[] parts = requestLine.Split(new char[] { ' ' }, 3);
            if (parts.Length < 3) return false;

            string method = parts[0];
            string url = parts[1];

            var reqHeaders = new List<string[]>();
            // Stays 0 when the header is absent or unparseable, so no body is read; chunked
            // request bodies are not decoded.
            int contentLength = 0;
            // Off unless requested. Connection sets it either way, but Proxy-Connection can only
            // turn it on, and headers apply in order, so a later Connection: close overrides an
            // earlier Proxy-Connection keep-alive.
            bool keepAlive = false;

            string hline;
            // Stops at the blank line (empty string) or at end of stream (null); lines with no
            // colon, or with one at the start, are dropped.
            while (!String.IsNullOrEmpty(hline = ReadLine(clientStream)))
            {
                int idx = hline.IndexOf(':');
                if (idx > 0)
                {
                    string name = hline.Substring(0, idx).Trim();
                    string val = hline.Substring(idx + 1).Trim();
                    reqHeaders.Add(new string[] { name, val });
                    if (String.Compare(name, "Content-Length", true) == 0)
                        int.TryParse(val, out contentLength);
                    if (String.Compare(name, "Connection", true) == 0)
                        keepAlive = val.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0;
                    if (String.Compare(name, "Proxy-Connection", true) == 0)
                        if (val.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0) keepAlive = true;
                }
            }

            // CONNECT turns the stream into a tunnel, so the connection is never reused for
            // another request.
            if (method == "CONNECT")
            {
                HandleConnect(clientStream, url);
                return false;
            }

            byte[] body = ReadExact(clientStream, contentLength);
            return ForwardHttp(clientStream, method, url, reqHeaders, body, keepAlive);
        }

        static bool ForwardHttp(Stream clientStream, string method, string url,
            List<string[]> reqHeaders, byte[] body, bool keepAlive)
        {
            HttpWebRequest webReq;
            // A URL that WebRequest cannot parse, or that creates a non-HTTP request so the cast
            // throws, ends the connection without any response.
            try { webReq = (HttpWebRequest)WebRequest.Create(url); }
            catch { return false; }

            webReq.Method = method;
            webReq.UserAgent = Program.ClrUserAgent;
            // Redirects go back to the client unchanged instead of being followed here.
            webReq.AllowAutoRedirect = false;
            webReq.KeepAlive = true;

            IWebProxy explicitProxy = GetUpstreamProxy();
            // With no upstream file the system proxy settings apply, and the bind delegate below
            // refuses IPv6 endpoints.
            webReq.Proxy = explicitProxy ?? WebRequest.GetSystemWebProxy();
            if (explicitProxy == null)
            {
                // No explicit proxy: bind to any local IPv4 address and reject IPv6 routes,
                // which would otherwise bypass the OS-level VPN adapter.
                webReq.ServicePoint.BindIPEndPointDelegate = delegate(ServicePoint sp, IPEndPoint remoteEndPoint, int retryCount)
                {
                    if (remoteEndPoint.AddressFamily == AddressFamily.InterNetworkV6)
                        throw new InvalidOperationException("Rejecting IPv6 route to avoid bypassing OS-level VPN.");
                    // IPAddress.Any with port 0 lets the OS choose the local interface and port;
                    // the delegate is set on the ServicePoint, which HttpWebRequest shares among
                    // requests to the same endpoint.
                    return new IPEndPoint(IPAddress.Any, 0);
                };
            }

            // Headers that HttpWebRequest manages itself or that describe only the client-to-proxy
            // hop are skipped, and the fixed UserAgent replaces the client's own.
            foreach (string[] hdr in reqHeaders)
            {
                string lname = hdr[0].ToLowerInvariant();
                if (lname == "user-agent" || lname == "host" || lname == "content-length" ||
                    lname == "connection" || lname == "proxy-connection" || lname == "keep-alive" ||
                    lname == "transfer-encoding") continue;
                // Content-Type and Accept are restricted headers that Headers.Add rejects, so they
                // go through the properties.
                if (lname == "content-type") { webReq.ContentType = hdr[1]; continue; }
                if (lname == "accept")       { webReq.Accept = hdr[1]; continue; }
                // Other restricted or invalid headers, such as Referer or Expect, make Add throw
                // and are silently dropped.
                try { webReq.Headers.Add(hdr[0], hdr[1]); } catch { }
            }

            // ContentLength is set only when there is a body, so a bodiless POST never opens a
            // request stream.
            if (body.Length > 0)
            {
                webReq.ContentLength = body.Length;
                using (Stream rs = webReq.GetRequestStream())
                    rs.Write(body, 0, body.Length);
            }

            HttpWebResponse webResp = null;
            // HTTP error statuses arrive as a WebException carrying the response, so 4xx and 5xx
            // are relayed like any other; only failures with no response end the connection.
            try { webResp = (HttpWebResponse)webReq.GetResponse(); }
            catch (WebException we) { webResp = we.Response as HttpWebResponse; if (webResp == null) return false; }

            using (webResp)
            {
                byte[] respBody;
                using (Stream rs = webResp.GetResponseStream())
                using (MemoryStream ms = new MemoryStream())
                {
                    // The whole body is buffered so it can be checked and its length sent before
                    // anything reaches the client.
                    byte[] buf = new byte[8192]; int n;
                    while ((n = rs.Read(buf, 0, buf.Length)) > 0) ms.Write(buf, 0, n);
                    respBody = ms.ToArray();
                }

                // Validate: .NET remoting response must NOT start with '<' (HTML error page)
                bool looksLikeHtml = respBody.Length > 0 && respBody[0] == '<' &&
                                     !IsXmlRemotingResponse(respBody);
                // Nothing has been written to the client yet, so returning false just closes it
                // with no status line; an HTML gateway error page is dropped, while an XML SOAP
                // fault passes through.
                if (respBody.Length == 0 || looksLikeHtml) return false;

                // Write response back to game client
                WriteAscii(clientStream, "HTTP/1.1 " + (int)webResp.StatusCode + " " + webResp.StatusDescription + "\r\n");
                foreach (string name in webResp.Headers.AllKeys)
                {
                    string ln = name.ToLowerInvariant();
                    // The upstream Transfer-Encoding and Content-Length no longer describe the
                    // buffered body, so they are replaced by the Content-Length line written
                    // below.
                    if (ln == "transfer-encoding" || ln == "content-length" || ln == "connection") continue;
                    // Each value goes on its own line, so several cookies stay separate.
                    foreach (string value in webResp.Headers.GetValues(name))
                        WriteAscii(clientStream, name + ": " + value + "\r\n");
                }
                WriteAscii(clientStream, "Content-Length: " + respBody.Length + "\r\n");
                // This header follows the client's request rather than the upstream reply, and the
                // return value tells HandleClient whether to read another request.
                WriteAscii(clientStream, keepAlive ? "Connection: keep-alive\r\n\r\n" : "Connection: close\r\n\r\n");
                clientStream.Write(respBody, 0, respBody.Length);
            }

            return keepAlive;
        }

        static bool IsXmlRemotingResponse(byte[] data)
        {
            // Fewer than 5 bytes cannot hold any of the checked prefixes.
            if (data.Length < 5) return false;
            // Only the first 20 bytes are decoded, and matching ignores case, so "<Soap" also
            // counts.
            string preview = Encoding.ASCII.GetString(data, 0, Math.Min(20, data.Length));
            return preview.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase) ||
                   preview.StartsWith("<SOAP", StringComparison.OrdinalIgnoreCase) ||
                   preview.StartsWith("<soap", StringComparison.OrdinalIgnoreCase);
        }

        static void HandleConnect(Stream clientStream, string hostPort)
        {
            string host;
            int port;
            // Without a numeric port after the last colon, 443 is assumed: "example.com:8443"
            // gives 8443, and "example.com" gives 443.
            ParseHostPort(hostPort, out host, out port);

            Stream upstream = null;
            TcpClient upstreamTcp = null;

            IWebProxy proxy = GetUpstreamProxy();
            if (proxy != null)
            {
                Uri pu = ((WebProxy)proxy).Address;
                try
                {
                    upstreamTcp = new TcpClient(pu.Host, pu.Port);
                    upstream = upstreamTcp.GetStream();
                    // CONNECT built by hand for the upstream proxy, with Basic credentials when
                    // configured; user "u" and password "p" send the base64 of "u:p".
                    string req = "CONNECT " + hostPort + " HTTP/1.1\r\nHost: " + hostPort + "\r\n";
                    NetworkCredential cred = ((WebProxy)proxy).Credentials as NetworkCredential;
                    if (cred != null)
                        req += "Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(cred.UserName + ":" + cred.Password)) + "\r\n";
                    req += "\r\n";
                    WriteAscii(upstream, req);
                    string line = ReadLine(upstream);
                    // The rest of the upstream reply headers is drained so the tunnel starts on
                    // payload bytes.
                    while (!String.IsNullOrEmpty(ReadLine(upstream))) { }
                    // Any status line containing "200" counts as success.
                    if (line == null || !line.Contains("200"))
                    {
                        WriteAscii(clientStream, "HTTP/1.1 502 Bad Gateway\r\n\r\n");
                        try { upstreamTcp.Close(); } catch { }
                        return;
                    }
                }
                catch
                {
                    WriteAscii(clientStream, "HTTP/1.1 502 Bad Gateway\r\n\r\n");
                    if (upstreamTcp != null) { try { upstreamTcp.Close(); } catch { } }
                    return;
                }
            }
            else
            {
                try
                {
                    // Direct tunnels keep the same IPv4-only rule as the forwarding path.
                    upstreamTcp = ConnectIPv4Only(host, port);
                    upstream = upstreamTcp.GetStream();
                }
                catch
                {
                    WriteAscii(clientStream, "HTTP/1.1 502 Bad Gateway\r\n\r\n");
                    return;
                }
            }

            // The client gets 200 only once the upstream side is connected; from here bytes pass
            // unparsed in both directions.
            WriteAscii(clientStream, "HTTP/1.1 200 Connection established\r\n\r\n");
            Relay(clientStream, upstream);
            // Relay has returned, possibly while the upstream-to-client copy is still running;
            // closing the TCP client here ends that copy.
            try { upstreamTcp.Close(); } catch { }
        }

        static TcpClient ConnectIPv4Only(string host, int port)
        {
            // Force IPv4: DNS resolution must return at least one IPv4 answer,
            // and the TCP socket is explicitly IPv4 so IPv6-only routes cannot bypass VPN.
            IPAddress[] addrs = Dns.GetHostAddresses(host);
            IPAddress v4 = null;
            // The first IPv4 address in DNS order is used, and no other address is tried if it
            // fails to connect.
            foreach (IPAddress a in addrs)
            {
                if (a.AddressFamily == AddressFamily.InterNetwork) { v4 = a; break; }
            }
            // HostNotFound makes the failure look like a normal DNS miss; the caller turns any
            // exception into a 502.
            if (v4 == null) throw new SocketException((int)SocketError.HostNotFound);
            TcpClient tc = new TcpClient(AddressFamily.InterNetwork);
            tc.Connect(v4, port);
            return tc;
        }

        /// <summary>
        /// Copies until src ends or a read or write fails, then closes dst so the peer sees end of
        /// stream and the opposite copy can finish.
        /// </summary>
        static void CopyStream(Stream src, Stream dst)
        {
            byte[] buf = new byte[8192];
            int n;
            try
            {
                while ((n = src.Read(buf, 0, buf.Length)) > 0)
                    dst.Write(buf, 0, n);
            }
            catch { }
            finally { try { dst.Close(); } catch { } }
        }

        static void Relay(Stream a, Stream b)
        {
            // The upstream-to-client copy runs on a background thread so it cannot keep the
            // process alive, while the current thread copies client-to-upstream.
            Thread t = new Thread(delegate(object o) { CopyStream(b, a); });
            t.IsBackground = true;
            t.Start();
            CopyStream(a, b);
            // Waits at most 5 seconds for the other direction before returning.
            t.Join(5000);
        }

        /// <summary>
        /// Returns null for direct connections (no file, or only blank lines), a WebProxy from
        /// lines host, port and optional user and password, or the fail-closed proxy for malformed
        /// content or a read error.
        /// </summary>
        internal static IWebProxy GetUpstreamProxy()
        {
            try
            {
                string path = Program.UpstreamProxyPath;
                if (!File.Exists(path)) return null;
                string[] lines = File.ReadAllLines(path);
                bool hasAny = false;
                // A file of whitespace-only lines counts as absent, so clearing the file switches
                // back to direct connections.
                foreach (string ln in lines) { if (!String.IsNullOrEmpty(ln.Trim())) { hasAny = true; break; } }
                if (!hasAny) return null;
                if (lines.Length < 2) return FailClosedUpstreamProxy();
                string host = lines[0].Trim();
                string portText = lines[1].Trim();
                if (String.IsNullOrEmpty(host) || String.IsNullOrEmpty(portText))
                    return FailClosedUpstreamProxy();
                int port;
                // The port must parse and lie in 1..65535; "0" or "70000" fails closed rather than
                // going direct.
                if (!int.TryParse(portText, out port) || port < 1 || port > 65535)
                    return FailClosedUpstreamProxy();
                WebProxy p = new WebProxy(host, port);
                p.BypassProxyOnLocal = true;
                // Loopback destinations skip the upstream proxy.
                p.BypassList = new string[] { "localhost", "127.0.0.1", "::1" };
                // Credentials need at least four lines and a non-empty third; a user name on only
                // three lines is ignored.
                if (lines.Length >= 4 && !String.IsNullOrEmpty(lines[2]))
                    p.Credentials = new NetworkCredential(lines[2].Trim(), lines.Length > 3 ? lines[3].Trim() : "");
                return p;
            }
            catch
            {
                // A read failure on an existing file fails closed; only a missing file falls back
                // to direct.
                return File.Exists(Program.UpstreamProxyPath) ? FailClosedUpstreamProxy() : null;
            }
        }

        static IWebProxy FailClosedUpstreamProxy()
        {
            // Loopback port 1 normally has no listener, so requests fail instead of going around
            // the configured proxy.
            return new WebProxy("http://127.0.0.1:1");
        }

        static byte[] ReadExact(Stream s, int count)
        {
            // A negative Content-Length makes this allocation throw, and HandleClient's catch then
            // closes the connection.
            byte[] buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                // End of stream stops the loop early, and the unread tail of the buffer stays
                // zero.
                if (n <= 0) break;
                read += n;
            }
            return buf;
        }

        static string ReadLine(Stream s)
        {
            // Reads one byte at a time so nothing past the line is consumed; each byte maps to one
            // char, and CR is dropped wherever it appears.
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                if (b == '\n') break;
                if (b != '\r') sb.Append((char)b);
            }
            // Null only when the stream ended before any byte; a blank line returns an empty
            // string, which callers treat as the end of headers.
            if (b < 0 && sb.Length == 0) return null;
            return sb.ToString();
        }

        static void WriteAscii(Stream s, string text)
        {
            // Characters outside ASCII become '?' under Encoding.ASCII.
            byte[] data = Encoding.ASCII.GetBytes(text);
            s.Write(data, 0, data.Length);
        }

        static void ParseHostPort(string hostPort, out string host, out int port)
        {
            // Splitting at the last colon lets "[::1]:443" give host "[::1]", and colon > 0
            // rejects a leading colon.
            int colon = hostPort.LastIndexOf(':');
            if (colon > 0 && int.TryParse(hostPort.Substring(colon + 1), out port))
                host = hostPort.Substring(0, colon);
            else
            {
                host = hostPort;
                port = 443;
            }
        }
    }
}
