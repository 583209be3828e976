// Stand-in for the conference content storage host: computes each update file of a conference from its content folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace Events.Server
{
    public sealed class ContentStore(string root)
    {
        /// <summary>JSON files served as they are kept, with relative URLs made absolute.</summary>
        static readonly string[] JsonFiles = { "UpdatedContent.json", "ExtendedUpdatedContent.json", "NotificationsContent.json", "Attendees.json", "IndoorMap.json", "Places.json" };
        /// <summary>Attributes of Settings.xml that hold image or page URLs.</summary>
        static readonly string[] XmlUrlAttributes = { "background", "url", "menuLogoUrl", "menuIcon", "menuBackground", "menuUpperLogoUrl" };
        static readonly Regex Scheme = new Regex("^[a-zA-Z][a-zA-Z0-9+.-]*:");
        static readonly FileExtensionContentTypeProvider Types = new FileExtensionContentTypeProvider();

        public string Root => root;

        /// <summary>Set by the switch --networking true: the served Settings.xml turns on the Networking component.</summary>
        public bool Networking { get; init; }

        public string EventDir(int id)
        {
            var dir = Path.Combine(Root, "event-" + id);
            return Directory.Exists(dir) ? dir : null;
        }

        public IEnumerable<int> EventIds => Directory.EnumerateDirectories(Root, "event-*")
            .Select(d => int.TryParse(Path.GetFileName(d).Substring(6), out var id) ? id : -1).Where(id => id >= 0);

        public void Map(WebApplication app)
        {
            app.MapGet("/event-{id:int}/{locale}/{version}/{file}", (HttpContext c, int id, string file) => UpdateFile(c, id, file))
                .RequireHost(Program.StorageHosts);
            // Media and documents: the URLs the content names, on any host (tweet avatars come through the Twitter host).
            app.MapGet("/event-{id:int}/{folder}/{file}", (int id, string folder, string file) =>
            {
                var dir = EventDir(id);
                if (dir == null || folder.StartsWith(".") || file.StartsWith("."))
                    return Results.NotFound();
                var path = Path.Combine(dir, folder, file);
                return File.Exists(path) ? Results.File(path, MimeType(path)) : Results.NotFound();
            });
        }

        IResult UpdateFile(HttpContext context, int id, string file)
        {
            var dir = EventDir(id);
            if (dir == null)
                return Results.NotFound();
            var baseUri = Program.BaseUri(context, "/event-" + id + "/");
            switch (file)
            {
                case "ConferenceInfo.json":
                    var info = new JsonObject
                    {
                        ["dataVersion"] = DataVersion(dir).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture),
                        ["updateServerPaths"] = new JsonArray()
                    };
                    return Results.Text(info.ToJsonString(), "application/json");
                case "Timezone.txt":
                    var zoneId = File.ReadAllText(Path.Combine(dir, "TimeZoneId.txt")).Trim();
                    return Results.Text(TimeZoneInfo.FindSystemTimeZoneById(zoneId).ToSerializedString(), "text/plain");
                case "Settings.xml":
                    var settings = XElement.Load(Path.Combine(dir, file));
                    foreach (var attribute in settings.DescendantsAndSelf().Attributes())
                        if (XmlUrlAttributes.Contains(attribute.Name.LocalName))
                            attribute.Value = Absolute(baseUri, attribute.Value);
                    if (Networking)
                        settings.Element("UIComponents")?.Add(new XElement("Networking"));
                    return Results.Text(settings.ToString(), "application/xml");
                case "about.html":
                    return Results.File(Path.Combine(dir, file), "text/html");
            }
            var path = Path.Combine(dir, file);
            if (!JsonFiles.Contains(file) || !File.Exists(path))
                return Results.NotFound();
            return Results.Text(ReadJson(path, baseUri).ToJsonString(), "application/json");
        }

        /// <summary>
        /// The newest file time in the conference folder, so that any edit raises the version; a snapshot that has to stay
        /// older whatever its files' times (the bundled one) names its version in DataVersion.txt.
        /// </summary>
        static DateTime DataVersion(string dir)
        {
            var fixedVersion = Path.Combine(dir, "DataVersion.txt");
            if (File.Exists(fixedVersion))
                return DateTime.Parse(File.ReadAllText(fixedVersion).Trim(), CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).Max(f => File.GetLastWriteTimeUtc(f));
        }

        /// <summary>Reads a JSON file and makes the relative values of its *Path and *url fields absolute against baseUri.</summary>
        public static JsonNode ReadJson(string path, Uri baseUri)
        {
            var node = JsonNode.Parse(File.ReadAllText(path));
            Absolutize(node, baseUri);
            return node;
        }

        static void Absolutize(JsonNode node, Uri baseUri)
        {
            if (node is JsonArray array)
            {
                foreach (var item in array)
                    Absolutize(item, baseUri);
            }
            else if (node is JsonObject obj)
            {
                foreach (var pair in obj.ToList())
                {
                    if (pair.Value is JsonValue value && value.GetValueKind() == System.Text.Json.JsonValueKind.String
                        && (pair.Key.EndsWith("Path") || pair.Key.EndsWith("url", StringComparison.OrdinalIgnoreCase)))
                        obj[pair.Key] = Absolute(baseUri, value.GetValue<string>());
                    else
                        Absolutize(pair.Value, baseUri);
                }
            }
        }

        static string Absolute(Uri baseUri, string value) =>
            string.IsNullOrEmpty(value) || Scheme.IsMatch(value) ? value : new Uri(baseUri, value).AbsoluteUri;

        public static string MimeType(string path)
        {
            string type;
            if (Types.TryGetContentType(path, out type))
                return type;
            var head = new byte[4];
            using (var stream = File.OpenRead(path))
                stream.ReadAtLeast(head, head.Length, false);
            if (head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                return "image/png";
            return head[0] == 0xFF && head[1] == 0xD8 ? "image/jpeg" : "application/octet-stream";
        }
    }
}
