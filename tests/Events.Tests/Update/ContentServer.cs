using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Events.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace Events.Tests.Update
{
    /// <summary>
    /// The server stand-in's content host on a free port of this machine, over a content folder
    /// of the test's own. The app's HTTP reaches it through EVENTS_SERVER while it runs.
    /// </summary>
    internal sealed class ContentServer : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "events-content-" + Guid.NewGuid().ToString("N"));
        private readonly WebApplication _app;

        public ContentServer()
        {
            Directory.CreateDirectory(_root);
            Address = "http://127.0.0.1:" + FreePort();
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(Address);
            _app = builder.Build();
            new ContentStore(_root).Map(_app);
            _app.StartAsync().Wait();
            Environment.SetEnvironmentVariable("EVENTS_SERVER", Address);
        }

        public string Address { get; private set; }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Serves conference id from a copy of a conference folder of stubs/Server/Content
        /// (e.g. "bundled/event-1001"): its files are copied, its folders linked. Returns the copy.
        /// </summary>
        public string AddConference(int id, string source)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Server/Content")))
                dir = dir.Parent;
            source = Path.Combine(dir.FullName, "stubs/Server/Content", source);
            var copy = Path.Combine(_root, "event-" + id);
            Directory.CreateDirectory(copy);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(source))
                Directory.CreateSymbolicLink(Path.Combine(copy, Path.GetFileName(folder)), Path.GetFullPath(folder));
            return copy;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVENTS_SERVER", null);
            _app.StopAsync().Wait();
            Directory.Delete(_root, true);
        }
    }
}
