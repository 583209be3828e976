// Stand-in for an Azure Notification Hub's registration endpoints: /{hub}/registrations/ (Atom XML), kept in one file a hub.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Events.Server
{
    public static class NotificationHub
    {
        public const string Hosts = "*.servicebus.windows.net";
        const string EntryType = "application/atom+xml;type=entry;charset=utf-8";
        static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        static readonly XNamespace ServiceBus = "http://schemas.microsoft.com/netservices/2010/10/servicebus/connect";
        static readonly object Gate = new object();
        static string _dir;

        public static void Map(WebApplication app, string dataRoot)
        {
            _dir = Path.Combine(dataRoot, "hubs");
            Directory.CreateDirectory(_dir);
            // Only the "SharedAccessSignature " prefix is checked, while the real hub also checks
            // the token's signature, resource and expiry and answers 401 when any of them fails.
            var hubs = app.MapGroup("/{hub:regex(^[\\w.-]+$)}/registrations").RequireHost(Hosts).AddEndpointFilter(async (c, next) =>
                c.HttpContext.Request.Headers.Authorization.ToString().StartsWith("SharedAccessSignature ")
                    ? await next(c) : Results.StatusCode(StatusCodes.Status401Unauthorized));

            // Creates a registration from the description in the entry, giving it an id, an ETag and an expiry.
            hubs.MapPost("/", async (HttpContext c, string hub) =>
            {
                XElement description;
                try
                {
                    description = Description(await XElement.LoadAsync(c.Request.Body, LoadOptions.None, c.RequestAborted));
                }
                catch (System.Xml.XmlException)
                {
                    description = null;
                }
                // Only registrations with a GcmRegistrationId are accepted, while the real hub
                // also creates Apple, Windows and other platform registrations.
                if (description == null || (string)description.Element(ServiceBus + "GcmRegistrationId") == null)
                    return Results.BadRequest();
                var id = Guid.NewGuid().ToString("N");
                description.Elements(ServiceBus + "RegistrationId").Remove();
                description.AddFirst(new XElement(ServiceBus + "ETag", 1),
                    new XElement(ServiceBus + "ExpirationTime", DateTime.UtcNow.AddDays(90).ToString("o")),
                    new XElement(ServiceBus + "RegistrationId", id));
                var entry = Entry(c, hub, id, description);
                lock (Gate)
                {
                    var feed = Load(hub);
                    feed.Add(entry);
                    feed.Save(File(hub));
                }
                return Results.Text(entry.ToString(), EntryType);
            });

            // All the hub's registrations, or those whose field equals the value in $filter=Field eq 'value'.
            hubs.MapGet("/", (HttpContext c, string hub) =>
            {
                // The real hub pages this list with $top and a continuation token, while here
                // every matching registration comes back at once.
                var filter = c.Request.Query["$filter"].ToString();
                var match = Regex.Match(filter, "^(\\w+) eq '((?:[^']|'')*)'$");
                if (filter.Length > 0 && !match.Success)
                    return Results.BadRequest();
                XElement feed;
                lock (Gate)
                    feed = Load(hub);
                var value = match.Groups[2].Value.Replace("''", "'");
                feed.Elements(Atom + "entry").Where(e => match.Success && (string)Description(e).Element(ServiceBus + match.Groups[1].Value) != value).Remove();
                feed.AddFirst(new XElement(Atom + "title", new XAttribute("type", "text"), "Registrations"),
                    new XElement(Atom + "id", Program.BaseUri(c, c.Request.Path)), new XElement(Atom + "updated", DateTime.UtcNow.ToString("o")));
                return Results.Text(feed.ToString(), "application/atom+xml;type=feed;charset=utf-8");
            });

            // The real hub needs an If-Match header holding the ETag or * to delete a
            // registration, while this stub deletes without one.
            hubs.MapDelete("/{id}", (string hub, string id) =>
            {
                lock (Gate)
                {
                    var feed = Load(hub);
                    var entry = feed.Elements(Atom + "entry").FirstOrDefault(e => (string)Description(e).Element(ServiceBus + "RegistrationId") == id);
                    if (entry == null)
                        return Results.NotFound();
                    entry.Remove();
                    feed.Save(File(hub));
                    return Results.Ok();
                }
            });
        }

        static string File(string hub) => Path.Combine(_dir, hub + ".xml");

        static XElement Load(string hub) => System.IO.File.Exists(File(hub)) ? XElement.Load(File(hub)) : new XElement(Atom + "feed");

        static XElement Description(XElement entry) =>
            entry.Elements(Atom + "content").Elements().FirstOrDefault(e => e.Name.Namespace == ServiceBus && e.Name.LocalName.EndsWith("RegistrationDescription"));

        static XElement Entry(HttpContext context, string hub, string id, XElement description) =>
            new XElement(Atom + "entry",
                new XElement(Atom + "id", Program.BaseUri(context, "/" + hub + "/registrations/" + id)),
                new XElement(Atom + "title", new XAttribute("type", "text"), id),
                new XElement(Atom + "updated", DateTime.UtcNow.ToString("o")),
                new XElement(Atom + "content", new XAttribute("type", "application/xml"), description));
    }
}
