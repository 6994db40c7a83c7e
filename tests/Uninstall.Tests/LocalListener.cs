using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Uninstall.Tests
{
    /// <summary>
    /// An HttpListener of the test's own on 127.0.0.1 that answers one request and keeps it.
    /// </summary>
    sealed class LocalListener : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public string Url { get; }

        public LocalListener()
        {
            // Port 0 lets the system choose a free port. The probe is stopped so HttpListener can
            // bind that port, and another process may take it in between.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener needs prefixes that end in a slash.
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
        }

        /// <summary>Method, path and query, and body of the next request.</summary>
        public async Task<(string Method, string PathAndQuery, string Body)> NextRequest()
        {
            var received = _listener.GetContextAsync();
            // Waits at most 10000 ms, so a request that never arrives fails the test instead of
            // hanging it.
            if (await Task.WhenAny(received, Task.Delay(10000)) != received)
            {
                throw new TimeoutException("no request reached the listener");
            }
            var context = received.Result;
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
            {
                body = reader.ReadToEnd();
            }
            context.Response.StatusCode = 200;
            // Closing the response lets the client's request complete.
            context.Response.Close();
            return (context.Request.HttpMethod, context.Request.Url.PathAndQuery, body);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
