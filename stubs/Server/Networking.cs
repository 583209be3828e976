// Stand-in for the networking API on the base host: meetings for a PIN holder and profile image upload.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Events.Server
{
    public static class Networking
    {
        static readonly object Gate = new object();

        public static void Map(WebApplication app, ContentStore content, string dataRoot)
        {
            var images = Path.Combine(dataRoot, "profileImages");

            app.MapGet("/networking/api/meetings/mobile", (HttpContext c, int eventId) =>
            {
                // Authorization: PIN {pin}/{conferenceId}
                var auth = c.Request.Headers.Authorization.ToString();
                var parts = auth.StartsWith("PIN ") ? auth.Substring(4).Split('/') : new string[0];
                if (parts.Length != 2 || parts[1] != eventId.ToString() || !IsPin(content, eventId, parts[0]))
                    return Results.StatusCode(StatusCodes.Status401Unauthorized);
                var path = Path.Combine(content.EventDir(eventId), "meetings.json");
                return Results.Text(File.Exists(path) ? File.ReadAllText(path) : "[]", "application/json");
            }).RequireHost(Program.BaseHosts);

            // The app appends "&event_id=" to the path itself, with no '?'.
            app.MapPost("/networking/api/upload/profileImage&event_id={eventId:int}", async (HttpContext c, int eventId) =>
            {
                if (!IsPin(content, eventId, c.Request.Headers["pinCode"].ToString()))
                    return Results.StatusCode(StatusCodes.Status401Unauthorized);
                var body = new MemoryStream();
                await c.Request.Body.CopyToAsync(body);
                if (body.Length == 0)
                    return Results.BadRequest();
                var dir = Path.Combine(images, eventId.ToString());
                int id;
                lock (Gate)
                {
                    Directory.CreateDirectory(dir);
                    id = Directory.GetFiles(dir).Length + 1;
                    // The thumbnail is the same picture: nothing here scales images.
                    File.WriteAllBytes(Path.Combine(dir, id.ToString()), body.ToArray());
                    File.WriteAllBytes(Path.Combine(dir, (id + 1).ToString()), body.ToArray());
                }
                var result = new JsonObject { ["image"] = Image(c, eventId, id), ["thumbnail"] = Image(c, eventId, id + 1) };
                return Results.Text(result.ToJsonString(), "application/json");
            }).RequireHost(Program.BaseHosts);

            app.MapGet("/networking/api/profileImage/{eventId:int}/{id:int}", (int eventId, int id) =>
            {
                var path = Path.Combine(images, eventId.ToString(), id.ToString());
                return File.Exists(path) ? Results.File(path, ContentStore.MimeType(path)) : Results.NotFound();
            }).RequireHost(Program.BaseHosts);
        }

        static JsonObject Image(HttpContext context, int eventId, int id)
        {
            return new JsonObject
            {
                ["id"] = id,
                ["url"] = Program.BaseUri(context, "/networking/api/profileImage/" + eventId + "/" + id).AbsoluteUri,
                ["eventId"] = eventId,
                ["isPublished"] = true
            };
        }

        /// <summary>The conference's pins.txt lists one PIN a line; the app may send it with a dash-separated prefix.</summary>
        static bool IsPin(ContentStore content, int eventId, string pin)
        {
            var dir = content.EventDir(eventId);
            var path = dir == null ? null : Path.Combine(dir, "pins.txt");
            pin = (pin ?? "").Split('-').Last().Trim();
            return pin.Length > 0 && path != null && File.Exists(path)
                && File.ReadAllLines(path).Any(line => line.Trim() == pin);
        }
    }
}
