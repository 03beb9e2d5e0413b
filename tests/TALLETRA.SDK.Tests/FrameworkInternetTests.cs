/*
 * Tests the Internet HTTP helpers against a real HttpListener on a free loopback port. The browser
 * and mail launchers are tested by putting stub desktop programs first on PATH and reading the log
 * those stubs write. Each Serve answers exactly one request, so every HTTP call gets its own
 * listener, which is disposed right after.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TORSATRA.Framework;
using Xunit;

namespace TORSATRA.Tests
{
    public class FrameworkInternetTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick an unused port. The probe is stopped at once so
        /// that Serve can claim that port number.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Serves one request: a GET gets a UTF-8 page, a POST its own body back; any other path is 404.</summary>
        private static HttpListener Serve(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The callback is registered once and never re-armed, so only the first request is
            // answered.
            listener.BeginGetContext(result =>
            {
                HttpListenerContext context = listener.EndGetContext(result);
                // A POST echoes the request body plus a trailing CRLF, and the assertion expects
                // HttpPost to return the text without it. The non-ASCII GET page checks that
                // ReadFile decodes UTF-8.
                string body = context.Request.HttpMethod == "POST"
                    ? new StreamReader(context.Request.InputStream).ReadToEnd() + "\r\n"
                    : "Grüße";
                // Paths other than /page still get a body, but with status 404. This lets the
                // failure test check that an error status gives null.
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/page" ? 200 : 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }, null);
            return listener;
        }

        private static string[] Opened(Action launch)
        {
            // Walks up from the test binaries' folder until it reaches one that contains
            // stubs/Desktop.
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs/Desktop")))
            {
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            }
            string log = Path.GetTempFileName();
            string path = Environment.GetEnvironmentVariable("PATH");
            // XDG_OPEN_LOG tells the stub where to write each address it receives. The stub folder
            // is prepended to PATH with a Unix-style colon separator.
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs/Desktop") + ":" + path);
            try
            {
                launch();
                // Launching may return before the stub has written anything. The log is therefore
                // polled every 100 ms for up to 50 tries, about five seconds, until it is
                // non-empty.
                for (int i = 0; i < 50 && new FileInfo(log).Length == 0; i++) { Thread.Sleep(100); }
                return File.ReadAllLines(log);
            }
            finally
            {
                // PATH is restored even when the launch or the read throws, so later code sees the
                // normal search path.
                Environment.SetEnvironmentVariable("PATH", path);
                File.Delete(log);
            }
        }

        [Fact]
        public void ReadsPostsAndHandsAddressesToTheDesktop()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            string text;
            using (Serve(prefix)) { Assert.True(Internet.ReadFile(prefix + "page", out text)); }
            Assert.Equal("Grüße", text);
            using (Serve(prefix)) { Assert.Equal("a=1&b=two", Internet.HttpPost(prefix + "page", "a=1&b=two")); }

            Assert.True(Internet.IsInternetURL("HTTPS://example.com"));
            Assert.False(Internet.IsInternetURL("ftp://example.com"));
            // A non-http address is refused before it reaches the desktop.
            Assert.Equal(new[] { "http://example.com/x" }, Opened(() =>
            {
                // The log holds only the http address, which shows that the refused address never
                // reached the stub.
                Assert.False(Internet.LaunchBrowser("file:///etc/passwd"));
                Assert.True(Internet.LaunchBrowser("http://example.com/x"));
            }));
            // The mailto line joins the recipient, subject and body as given. The body is already
            // percent-encoded and is passed through unchanged.
            Assert.Equal(new[] { "mailto:ann@example.com?subject=Hi&body=Hello%20Ann" },
                Opened(() => Internet.LaunchEmail("ann@example.com", "Hi", "Hello%20Ann")));
        }

        [Fact]
        public void FailedRequestsGiveFalseOrNull()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            string text;
            // With nothing listening on the port, ReadFile returns false and sets text to empty
            // rather than null.
            Assert.False(Internet.ReadFile(prefix + "page", out text));
            Assert.Equal(string.Empty, text);
            using (Serve(prefix)) { Assert.Null(Internet.HttpPost(prefix + "missing", "a=1")); }
        }
    }
}
