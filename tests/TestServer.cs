/*
 * Runs an HttpListener on a free loopback port. One background thread accepts requests and hands
 * each one to the thread pool, so a slow response does not hold up the next accept. The assembly
 * attribute turns off xUnit's parallel execution for the whole test assembly, which keeps shared
 * statics such as the server URL stable during a test.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlayerUI.Tests
{
    /// <summary>
    /// Serves size random bytes (Data) at /dance.mp3 on 127.0.0.1, with no length for ?chunked,
    /// and 404 for any other path.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly byte[] Data;
        public readonly string Url;

        public TestServer(int size)
        {
            Data = new byte[size];
            // Seeding with size makes the bytes the same on every run for a given size.
            new Random(size).NextBytes(Data);
            // Binding port 0 makes the OS pick a free port; the probe is stopped right away so
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, the blocked GetContext throws and the thread
                // returns.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        if (context.Request.Url.AbsolutePath == "/dance.mp3")
                        {
                            // With SendChunked the response carries no Content-Length, the case
                            // the downloader tests expect to give code 1.
                            if (context.Request.Url.Query == "?chunked")
                                context.Response.SendChunked = true;
                            else
                                context.Response.ContentLength64 = Data.Length;
                            context.Response.OutputStream.Write(Data, 0, Data.Length);
                        }
                        else
                            context.Response.StatusCode = 404;
                        // Any exception, such as a client hanging up mid-write, is swallowed so it
                        // cannot escape a thread-pool thread and end the test process.
                        context.Response.Close();
                    }
                    catch (Exception) { }
                });
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
