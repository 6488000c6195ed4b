/*
 * Runs the built proxy as a separate `dotnet` process and checks it from outside over loopback
 * TCP. `RunningProxy` gives each instance its own temp folder as TMPDIR and can seed an upstream
 * file there. It then waits for the proxy to write its port file and reads the port. `Send` and
 * `ReadAll` exchange one raw request and collect every byte until the proxy closes. `LocalServer`
 * acts as the target server or the upstream proxy and records the head of the last request it
 * received, so tests can assert on both sides of the proxy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace GameProxy.Tests
{
    // Starts the built proxy as its users do, each with its own temp folder.
    sealed class RunningProxy : IDisposable
    {
        /// <summary>
        /// Each instance gets a GUID-named folder ("N" format: 32 hex digits, no dashes), so two
        /// proxies running at once never see each other's port or upstream files.
        /// </summary>
        public readonly string TempDir = Path.Combine(Path.GetTempPath(), "proxytest_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled in by the constructor from the number the proxy writes to its port file.
        /// </summary>
        public int Port;
        Process process;

        /// <summary>
        /// The `arg` value is used twice: it is the single command-line argument and it picks the
        /// upstream file's number. With "7" the file is `shk_upstream_proxy_7.txt`; with no
        /// argument the file is `shk_upstream_proxy_0.txt`.
        /// </summary>
        public RunningProxy(string upstreamFile = null, string arg = null)
        {
            Directory.CreateDirectory(TempDir);
            if (upstreamFile != null)
                File.WriteAllText(Path.Combine(TempDir, "shk_upstream_proxy_" + (arg ?? "0") + ".txt"), upstreamFile);
            // `UseShellExecute` must be false, or the `Environment` changes below are not applied
            // to the child.
            var psi = new ProcessStartInfo("dotnet") { UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameProxy.dll"));
            if (arg != null) psi.ArgumentList.Add(arg);
            // `Path.GetTempPath` on Unix reads TMPDIR, so pointing it at `TempDir` makes the proxy
            // write its port file where this class looks for it.
            psi.Environment["TMPDIR"] = TempDir;
            // Removes both lower- and upper-case proxy variables so no proxy setting from the test
            // run's environment is passed to the child.
            foreach (string v in new[] { "http_proxy", "HTTP_PROXY", "https_proxy", "HTTPS_PROXY", "all_proxy", "ALL_PROXY" })
                psi.Environment.Remove(v);
            process = Process.Start(psi);
            string portFile = Path.Combine(TempDir, "shk_game_proxy_port.txt");
            // Polls up to 300 times at 50 ms, about 15 seconds. If the file never appears, the
            // `ReadAllText` below throws and the test fails.
            for (int i = 0; i < 300 && !File.Exists(portFile); i++) Thread.Sleep(50);
            // The file can exist before its contents are written; this short pause keeps
            // `int.Parse` from reading an empty or partial number.
            Thread.Sleep(50);
            Port = int.Parse(File.ReadAllText(portFile));
        }

        public TcpClient Connect()
        {
            var c = new TcpClient();
            c.Connect(IPAddress.Loopback, Port);
            // A 10 s receive timeout keeps a read from blocking forever when the proxy neither
            // answers nor closes. The timeout surfaces as an `IOException`, which `ReadAll`
            // absorbs.
            c.ReceiveTimeout = 10000;
            return c;
        }

        // Sends one raw request and returns everything read until the proxy closes.
        public string Send(string request)
        {
            // Disposing the client closes the connection only after the whole reply has been read.
            using (TcpClient c = Connect())
            {
                NetworkStream s = c.GetStream();
                byte[] data = Encoding.ASCII.GetBytes(request);
                s.Write(data, 0, data.Length);
                return ReadAll(s);
            }
        }

        /// <summary>
        /// Reads to end of stream. An `IOException` (reset or receive timeout) just ends the read,
        /// so a connection closed without a reply yields "" and tests can assert on that.
        /// </summary>
        public static string ReadAll(Stream s)
        {
            var ms = new MemoryStream();
            try { s.CopyTo(ms); } catch (IOException) { }
            return Encoding.ASCII.GetString(ms.ToArray());
        }

        /// <summary>
        /// Kills the proxy, waits up to 5 s for it to exit, then deletes its folder. Every failure
        /// is ignored so cleanup can never replace a test's own result.
        /// </summary>
        public void Dispose()
        {
            try { process.Kill(); process.WaitForExit(5000); } catch { }
            try { Directory.Delete(TempDir, true); } catch { }
        }
    }

    // A one-connection-at-a-time HTTP server on 127.0.0.1 that answers every request with a fixed reply.
    sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port; the `Port` property reads it back once the
        /// listener has started.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Holds only the head of the most recent request, up to the blank line. It stays null
        /// until some request arrives, which lets tests prove that nothing reached this server.
        /// </summary>
        public string LastRequest;
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public LocalServer(string contentType, string body)
        {
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(() =>
            {
                try
                {
                    // Serves one connection at a time. When `Dispose` stops the listener,
                    // `AcceptTcpClient` throws, the catch swallows it, and the thread ends.
                    while (true)
                    {
                        using (TcpClient c = listener.AcceptTcpClient())
                        {
                            NetworkStream s = c.GetStream();
                            // Reads byte by byte until the first CRLFCRLF, so only the request
                            // head is captured and any body is left unread.
                            var sb = new StringBuilder();
                            while (!sb.ToString().Contains("\r\n\r\n")) sb.Append((char)s.ReadByte());
                            LastRequest = sb.ToString();
                            // Content-Length is the ASCII byte count of the body, matching the
                            // bytes actually sent. "Connection: close" plus closing the socket
                            // marks the end of the reply.
                            string reply = "HTTP/1.1 200 OK\r\nContent-Type: " + contentType + "\r\nContent-Length: " +
                                Encoding.ASCII.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body;
                            byte[] data = Encoding.ASCII.GetBytes(reply);
                            s.Write(data, 0, data.Length);
                        }
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Stop(); }
    }

    /// <summary>
    /// Placing every test in one xUnit collection runs them one after another, so no other test's
    /// proxy can take a port while the consecutive-port check is running.
    /// </summary>
    [Collection("proxy ports")]
    public class ProxyTests
    {
        /// <summary>
        /// All characters are ASCII, so `Xml.Length` equals its byte count and can be compared
        /// directly with a Content-Length header.
        /// </summary>
        const string Xml = "<?xml version=\"1.0\"?><SOAP-ENV:Envelope>ok</SOAP-ENV:Envelope>";

        [Fact]
        public void StartPublishesListeningPortAndSecondTakesNext()
        {
            // The second proxy starts while the first still holds its port.
            using (var first = new RunningProxy())
            using (var second = new RunningProxy())
            {
                // The first proxy must publish a port in the range 9870 to 9889. Connecting to it
                // proves that port is really listening.
                Assert.InRange(first.Port, 9870, 9889);
                using (first.Connect()) { }
                // The second instance must take the very next port.
                Assert.Equal(first.Port + 1, second.Port);
            }
        }

        [Fact]
        public void ForwardsXmlWithExactLengthAndFixedUserAgent()
        {
            using (var server = new LocalServer("text/xml", Xml))
            using (var proxy = new RunningProxy())
            {
                // An absolute-form request line, as clients send to an HTTP proxy, with a 4-byte
                // body "ping" and the client's own User-Agent.
                string reply = proxy.Send("POST http://127.0.0.1:" + server.Port + "/remote HTTP/1.1\r\nHost: x\r\n" +
                    "User-Agent: client/1.0\r\nContent-Length: 4\r\n\r\nping");
                Assert.StartsWith("HTTP/1.1 200", reply);
                // The Content-Length relayed back must equal the XML body's length, and the body
                // must follow the blank line exactly.
                Assert.Contains("Content-Length: " + Xml.Length + "\r\n", reply);
                Assert.EndsWith("\r\n\r\n" + Xml, reply);
                // The server must receive the fixed User-Agent in place of the client's. The
                // `DoesNotContain` check proves the original header was removed, not just joined
                // by a second one.
                Assert.Contains("User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; MS Web Services Client Protocol 2.0.50727.8806)", server.LastRequest);
                Assert.DoesNotContain("client/1.0", server.LastRequest);
            }
        }

        [Fact]
        public void HtmlAnswerIsNotRelayed()
        {
            // A text/html reply from the server is expected to reach the client as nothing at all:
            // the proxy closes with no bytes sent.
            using (var server = new LocalServer("text/html", "<html>error</html>"))
            using (var proxy = new RunningProxy())
                Assert.Equal("", proxy.Send("GET http://127.0.0.1:" + server.Port + "/ HTTP/1.1\r\nHost: x\r\n\r\n"));
        }

        [Fact]
        public void ConnectTunnelsBytesBothWays()
        {
            // The echo peer reads exactly 5 bytes, reverses them, and writes them back, so a
            // correct round trip turns "hello" into "olleh".
            var echo = new TcpListener(IPAddress.Loopback, 0);
            echo.Start();
            new Thread(() =>
            {
                using (TcpClient c = echo.AcceptTcpClient())
                {
                    // A single `Read` may return fewer bytes than asked for, so the loop keeps
                    // reading until all 5 have arrived.
                    byte[] b = new byte[5]; int n = 0;
                    while (n < 5) n += c.GetStream().Read(b, n, 5 - n);
                    Array.Reverse(b);
                    c.GetStream().Write(b, 0, 5);
                }
            }) { IsBackground = true }.Start();
            using (var proxy = new RunningProxy())
            using (TcpClient c = proxy.Connect())
            {
                NetworkStream s = c.GetStream();
                // "hello" is sent in the same write as the CONNECT head. The proxy must therefore
                // forward bytes that arrived together with the head, not only those sent after its
                // 200 reply.
                byte[] req = Encoding.ASCII.GetBytes("CONNECT 127.0.0.1:" + ((IPEndPoint)echo.LocalEndpoint).Port + " HTTP/1.1\r\n\r\nhello");
                s.Write(req, 0, req.Length);
                // The expected reply is the 200 "Connection established" line, the blank line, and
                // then the echoed bytes.
                Assert.Equal("HTTP/1.1 200 Connection established\r\n\r\nolleh", RunningProxy.ReadAll(s));
            }
            echo.Stop();
        }

        [Fact]
        public void ConnectToClosedPortAnswers502()
        {
            // Binds to a free port, records its number, and releases it, leaving a port that
            // nothing is listening on.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int closed = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            using (var proxy = new RunningProxy())
                Assert.Equal("HTTP/1.1 502 Bad Gateway\r\n\r\n", proxy.Send("CONNECT 127.0.0.1:" + closed + " HTTP/1.1\r\n\r\n"));
        }

        [Fact]
        public void UpstreamProxyFromNumberedFileCarriesRequest()
        {
            // The upstream file's lines are host, port, user, and password. Argument "7" makes the
            // proxy read the file numbered 7.
            using (var upstream = new LocalServer("text/xml", Xml))
            using (var proxy = new RunningProxy("127.0.0.1\n" + upstream.Port + "\nuser\npw\n", "7"))
            {
                // Names under .invalid never resolve, so a reply can only come by way of the
                // configured upstream.
                string reply = proxy.Send("GET http://game.invalid/x HTTP/1.1\r\nHost: game.invalid\r\n\r\n");
                Assert.EndsWith(Xml, reply);
                // The upstream must receive the absolute-form request line unchanged.
                Assert.StartsWith("GET http://game.invalid/x HTTP/1.1", upstream.LastRequest);
                // The reply is ignored. The next two checks only look at what the upstream
                // received for the CONNECT.
                proxy.Send("CONNECT game.invalid:443 HTTP/1.1\r\n\r\n");
                Assert.StartsWith("CONNECT game.invalid:443 HTTP/1.1", upstream.LastRequest);
                // The CONNECT must carry Basic credentials, which are base64 of "user:pw" in
                // UTF-8.
                Assert.Contains("Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pw")) + "\r\n", upstream.LastRequest);
            }
        }

        [Fact]
        public void MalformedUpstreamFileFailsClosed()
        {
            // The upstream file holds only a host line. Plain requests are then expected to get no
            // reply, and CONNECT to get a 502 even to a reachable local server. The null
            // `LastRequest` proves no traffic went direct.
            using (var server = new LocalServer("text/xml", Xml))
            using (var proxy = new RunningProxy("127.0.0.1\n"))
            {
                Assert.Equal("", proxy.Send("GET http://game.invalid/x HTTP/1.1\r\nHost: game.invalid\r\n\r\n"));
                Assert.Equal("HTTP/1.1 502 Bad Gateway\r\n\r\n", proxy.Send("CONNECT 127.0.0.1:" + server.Port + " HTTP/1.1\r\n\r\n"));
                Assert.Null(server.LastRequest);
            }
        }
    }
}
