// Stand-in for the Twitter API (app-only token, tweet search, user timeline), answering from the conferences' tweets.json files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace Events.Server
{
    public static class Tweets
    {
        static readonly Regex Hashtag = new Regex(@"#(\w+)");
        static readonly Regex Mention = new Regex(@"@(\w+)");
        static readonly Regex Link = new Regex(@"https?://\S+");

        public static void Map(WebApplication app, ContentStore content)
        {
            app.MapPost("/oauth2/token", async (HttpContext c) =>
            {
                var form = QueryHelpers.ParseQuery(await new StreamReader(c.Request.Body).ReadToEndAsync());
                // Only grant_type is checked, and each call makes a new random token. The real
                // endpoint requires Basic authorization with the app's key and secret and keeps
                // returning the app's one token.
                if (form["grant_type"] != "client_credentials")
                    return Results.BadRequest();
                var token = new JsonObject { ["token_type"] = "bearer", ["access_token"] = Convert.ToBase64String(RandomNumberGenerator.GetBytes(30)) };
                return Results.Text(token.ToJsonString(), "application/json");
            }).RequireHost(Program.TwitterHost);

            app.MapGet("/1.1/search/tweets.json", (HttpContext c) =>
            {
                if (!HasBearer(c))
                    return Results.Unauthorized();
                // Terms are plain substrings, or hashtags for #terms. Operators of the real search
                // such as OR, from: and quoted phrases are not understood, and the reply has no
                // search_metadata.
                var terms = c.Request.Query["q"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var found = Page(c, All(c, content).Where(t => terms.All(term => Matches(t, term))), 15);
                return Results.Text(new JsonObject { ["statuses"] = found }.ToJsonString(), "application/json");
            }).RequireHost(Program.TwitterHost);

            app.MapGet("/1.1/statuses/user_timeline.json", (HttpContext c) =>
            {
                if (!HasBearer(c))
                    return Results.Unauthorized();
                var user = c.Request.Query["screen_name"].ToString().TrimStart('@');
                var found = Page(c, All(c, content).Where(t =>
                    string.Equals((string)t["user"]["screen_name"], user, StringComparison.OrdinalIgnoreCase)), 20);
                return Results.Text(found.ToJsonString(), "application/json");
            }).RequireHost(Program.TwitterHost);
        }

        /// <summary>
        /// Any non-empty bearer value passes, not only tokens issued by /oauth2/token.
        /// </summary>
        static bool HasBearer(HttpContext context) =>
            context.Request.Headers.Authorization.ToString() is var auth && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && auth.Length > 7;

        /// <summary>A "#tag" term matches a hashtag of the tweet; any other term matches its text.</summary>
        static bool Matches(JsonObject tweet, string term)
        {
            if (term.StartsWith("#"))
                return tweet["entities"]["hashtags"].AsArray().Any(h => string.Equals((string)h["text"], term.Substring(1), StringComparison.OrdinalIgnoreCase));
            return ((string)tweet["text"]).Contains(term, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>since_id (exclusive) and max_id (inclusive), newest first, count tweets (the endpoint's default when not given).</summary>
        static JsonArray Page(HttpContext context, IEnumerable<JsonObject> tweets, int defaultCount)
        {
            var query = context.Request.Query;
            ulong sinceId, maxId;
            int count;
            if (ulong.TryParse(query["since_id"], out sinceId))
                tweets = tweets.Where(t => (ulong)t["id"] > sinceId);
            if (ulong.TryParse(query["max_id"], out maxId))
                tweets = tweets.Where(t => (ulong)t["id"] <= maxId);
            if (!int.TryParse(query["count"], out count) || count <= 0)
                count = defaultCount;
            return new JsonArray(tweets.OrderByDescending(t => (ulong)t["id"]).Take(count).Select(t => (JsonNode)t).ToArray());
        }

        /// <summary>
        /// Every conference's tweets.json: {"users":[{name, screen_name, profile_image_url}], "tweets":[{id, created_at (ISO UTC),
        /// user (screen_name), text, retweet_of (id)}]}, built into tweets as the API gives them.
        /// </summary>
        static List<JsonObject> All(HttpContext context, ContentStore content)
        {
            var result = new List<JsonObject>();
            foreach (var eventId in content.EventIds)
            {
                var path = Path.Combine(content.EventDir(eventId), "tweets.json");
                if (!File.Exists(path))
                    continue;
                var file = ContentStore.ReadJson(path, Program.BaseUri(context, "/event-" + eventId + "/"));
                var users = file["users"].AsArray().ToDictionary(u => (string)u["screen_name"], u => u);
                var sources = file["tweets"].AsArray().ToDictionary(t => (ulong)t["id"], t => t);
                result.AddRange(sources.Values.Select(t => Build(t, users, sources)));
            }
            return result;
        }

        static JsonObject Build(JsonNode source, Dictionary<string, JsonNode> users, Dictionary<ulong, JsonNode> sources)
        {
            var id = (ulong)source["id"];
            var text = (string)source["text"];
            var retweetOf = source["retweet_of"];
            JsonObject retweeted = null;
            if (retweetOf != null)
            {
                retweeted = Build(sources[(ulong)retweetOf], users, sources);
                text = "RT @" + retweeted["user"]["screen_name"] + ": " + retweeted["text"];
            }
            var created = DateTime.Parse((string)source["created_at"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var tweet = new JsonObject
            {
                ["created_at"] = created.ToString("ddd MMM dd HH:mm:ss '+0000' yyyy", CultureInfo.InvariantCulture),
                ["id"] = id,
                ["id_str"] = id.ToString(),
                ["text"] = text,
                ["user"] = users[(string)source["user"]].DeepClone(),
                ["entities"] = new JsonObject
                {
                    ["hashtags"] = Entities(Hashtag, text, m => new JsonObject { ["text"] = m.Groups[1].Value }),
                    ["user_mentions"] = Entities(Mention, text, m =>
                    {
                        JsonNode user;
                        var name = users.TryGetValue(m.Groups[1].Value, out user) ? (string)user["name"] : m.Groups[1].Value;
                        return new JsonObject { ["screen_name"] = m.Groups[1].Value, ["name"] = name };
                    }),
                    ["urls"] = Entities(Link, text, m => new JsonObject { ["url"] = m.Value, ["expanded_url"] = m.Value, ["display_url"] = m.Value.Substring(m.Value.IndexOf("//") + 2) })
                }
            };
            if (retweeted != null)
                tweet["retweeted_status"] = retweeted;
            return tweet;
        }

        static JsonArray Entities(Regex pattern, string text, Func<Match, JsonObject> entity)
        {
            return new JsonArray(pattern.Matches(text).Select(m =>
            {
                var e = entity(m);
                // Indices here count UTF-16 chars, while the real API counts code points, so the
                // two differ after an emoji.
                e["indices"] = new JsonArray(m.Index, m.Index + m.Length);
                return (JsonNode)e;
            }).ToArray());
        }
    }
}
