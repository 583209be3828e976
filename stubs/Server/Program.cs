// Stand-in for the app's servers: routes each request by its Host header and path to the content, networking, tables, Twitter or notification hub stand-in.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Events.Server
{
    public static class Program
    {
        public static readonly string[] StorageHosts = { "storage.conferences.example", "teststorage.conferences.example" };
        public static readonly string[] BaseHosts = { "conferences.example", "staging.conferences.example", "test.conferences.example", "dev.conferences.example" };
        public const string TablesHost = "events-backend.example";
        public const string TwitterHost = "api.twitter.com";

        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var contentRoot = Option(builder, "content", "EVENTS_SERVER_CONTENT") ?? FindUp(Path.Combine("stubs", "Server", "Content"));
            if (contentRoot == null || !Directory.Exists(contentRoot))
                throw new DirectoryNotFoundException("content folder not found: " + contentRoot);
            var dataRoot = Option(builder, "data", "EVENTS_SERVER_DATA") ?? Directory.CreateTempSubdirectory("events-server-").FullName;
            Directory.CreateDirectory(dataRoot);

            var content = new ContentStore(Path.GetFullPath(contentRoot)) { Networking = Option(builder, "networking", "EVENTS_SERVER_NETWORKING") == "true" };
            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                try
                {
                    await next();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                }
                Console.WriteLine("{0} {1} {2}{3} {4}", context.Request.Method, context.Request.Host.Host,
                    context.Request.Path, context.Request.QueryString, context.Response.StatusCode);
            });
            content.Map(app);
            Networking.Map(app, content, Path.GetFullPath(dataRoot));
            Tables.Map(app, Path.GetFullPath(dataRoot));
            Tweets.Map(app, content);
            NotificationHub.Map(app, Path.GetFullPath(dataRoot));
            app.Lifetime.ApplicationStarted.Register(() =>
                Console.WriteLine("Listening on {0}; content {1}; data {2}", string.Join(", ", app.Urls), content.Root, dataRoot));
            app.Run();
        }

        /// <summary>The request's scheme was https before the app's HTTP stand-ins redirected it here.</summary>
        public static Uri BaseUri(HttpContext context, string path) => new Uri("https://" + context.Request.Host.Host + path);

        static string Option(WebApplicationBuilder builder, string key, string variable)
        {
            var value = builder.Configuration[key];
            return string.IsNullOrEmpty(value) ? Environment.GetEnvironmentVariable(variable) : value;
        }

        static string FindUp(string relative)
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, relative)))
                        return Path.Combine(dir.FullName, relative);
            return null;
        }
    }
}
