/*
 * Gives tests a local HTTP server with canned responses and a record of every request. One
 * background loop accepts connections and hands each to the thread pool, which queues it in
 * Requests, picks a handler by exact path, and closes the response. Dispose closes the listener,
 * which makes the blocked accept throw and ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace SoundBox.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 and a free port for tests: each path answers with the
    /// handler registered for it (404 otherwise) and every request is recorded.
    /// </summary>
    public sealed class TestHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Action<HttpListenerContext>> _handlers = new Dictionary<string, Action<HttpListenerContext>>();

        public ConcurrentQueue<HttpListenerRequest> Requests { get; } = new ConcurrentQueue<HttpListenerRequest>();
        public string BaseUrl { get; }

        public TestHttpServer()
        {
            // Binding loopback port 0 lets the OS choose a free port, which is read back and then
            // released so HttpListener can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(Serve);
        }

        public void Map(string path, Action<HttpListenerContext> handler) => _handlers[path] = handler;

        public void MapBytes(string path, byte[] body, string contentType = "application/octet-stream") =>
            Map(path, ctx =>
            {
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = body.Length;
                // A HEAD request gets the type and length headers but no body bytes.
                if (ctx.Request.HttpMethod != "HEAD")
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
            });

        public void MapText(string path, string body, string contentType = "text/xml") =>
            MapBytes(path, System.Text.Encoding.UTF8.GetBytes(body), contentType);

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Once Dispose closes the listener, GetContext throws and the loop returns instead
                // of spinning.
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Requests.Enqueue(ctx.Request);
                    try
                    {
                        // Turning off keep-alive closes each connection after one response.
                        ctx.Response.KeepAlive = false;
                        // The lookup uses AbsolutePath, so the query string is ignored and the
                        // match is exact and case-sensitive.
                        if (_handlers.TryGetValue(ctx.Request.Url.AbsolutePath, out var handler))
                            handler(ctx);
                        else
                            ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                        // If a handler throws, the connection is dropped instead of sending a
                        // partial response.
                        try { ctx.Response.Abort(); } catch (Exception) { }
                    }
                });
            }
        }

        public void Dispose() => _listener.Close();
    }
}
