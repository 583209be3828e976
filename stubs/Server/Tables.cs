// Stand-in for the mobile-service tables backend: /tables/{Table} rows kept as JSON files, queried with OData v3 $filter/$orderby/$top.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Events.Server
{
    public static class Tables
    {
        /// <summary>Computed from SessionRating, never stored: one row per SessionId with the average Rating.</summary>
        const string CalculatedRating = "SessionCalculatedRating";
        static readonly object Gate = new object();
        static readonly IComparer<object> Order = Comparer<object>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : Compare(a, b) ?? 0);
        static string _dir;

        public static void Map(WebApplication app, string dataRoot)
        {
            _dir = Path.Combine(dataRoot, "tables");
            Directory.CreateDirectory(_dir);
            var tables = app.MapGroup("/tables/{table:regex(^\\w+$)}").RequireHost(Program.TablesHost);
            tables.MapGet("", (HttpContext c, string table) => Read(table, rows => Json(new JsonArray(Query(rows, c.Request.Query)))));
            tables.MapGet("/{id}", (string table, string id) => Read(table, rows => Found(rows, id, Json)));
            tables.MapPost("", async (HttpContext c, string table) => Write(table, await Body(c), (rows, row) =>
            {
                var id = Id(row);
                if (string.IsNullOrEmpty(id))
                    id = Guid.NewGuid().ToString();
                else if (rows.Any(r => Id(r) == id))
                    return Results.Conflict();
                var now = Now();
                Set(row, "id", id);
                Set(row, "__createdAt", now);
                Set(row, "__updatedAt", now);
                rows.Add(row);
                return Results.Text(row.ToJsonString(), "application/json", null, StatusCodes.Status201Created);
            }));
            // Rows get no __version here, so If-Match is never checked and no 412 is returned,
            // unlike the real backend's optimistic concurrency.
            tables.MapPatch("/{id}", async (HttpContext c, string table, string id) => Write(table, await Body(c), (rows, patch) => Found(rows, id, row =>
            {
                foreach (var pair in patch.ToList())
                    if (!string.Equals(pair.Key, "id", StringComparison.OrdinalIgnoreCase) && !pair.Key.StartsWith("__"))
                        Set(row, pair.Key, pair.Value?.DeepClone());
                Set(row, "__updatedAt", Now());
                return Json(row);
            })));
            tables.MapDelete("/{id}", (string table, string id) => Write(table, new JsonObject(), (rows, _) => Found(rows, id, row =>
            {
                rows.Remove(row);
                return Json(row);
            })));
        }

        static IResult Read(string table, Func<List<JsonObject>, IResult> read)
        {
            try
            {
                lock (Gate)
                    return read(table == CalculatedRating ? Calculate(Load("SessionRating")) : Load(table));
            }
            catch (FormatException e)
            {
                return Results.BadRequest(e.Message);
            }
        }

        static IResult Write(string table, JsonObject body, Func<List<JsonObject>, JsonObject, IResult> write)
        {
            if (table == CalculatedRating)
                return Results.StatusCode(StatusCodes.Status405MethodNotAllowed);
            if (body == null)
                return Results.BadRequest();
            lock (Gate)
            {
                var rows = Load(table);
                var result = write(rows, body);
                var array = new JsonArray(rows.ToArray());
                File.WriteAllText(Path.Combine(_dir, table + ".json"), array.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
                array.Clear();
                return result;
            }
        }

        static IResult Found(List<JsonObject> rows, string id, Func<JsonObject, IResult> found)
        {
            var row = rows.FirstOrDefault(r => Id(r) == id);
            return row == null ? Results.NotFound() : found(row);
        }

        static async Task<JsonObject> Body(HttpContext context)
        {
            try
            {
                return await JsonNode.ParseAsync(context.Request.Body) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");

        static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

        /// <summary>The rows of a table, detached from the parsed array so that they can be put into another.</summary>
        static List<JsonObject> Load(string table)
        {
            var path = Path.Combine(_dir, table + ".json");
            if (!File.Exists(path))
                return new List<JsonObject>();
            var array = JsonNode.Parse(File.ReadAllText(path)).AsArray();
            var rows = array.Select(n => n.AsObject()).ToList();
            array.Clear();
            return rows;
        }

        static List<JsonObject> Calculate(List<JsonObject> ratings)
        {
            return ratings.Where(r => Value(r, "SessionId") is double).GroupBy(r => (double)Value(r, "SessionId")).Select(g => new JsonObject
            {
                ["id"] = g.Key.ToString(CultureInfo.InvariantCulture),
                ["SessionId"] = g.Key,
                ["Rating"] = g.Select(r => Value(r, "Rating")).OfType<double>().DefaultIfEmpty(0).Average()
            }).ToList();
        }

        /// <summary>Field names are matched without regard to case, as the client may send "Id" or "id".</summary>
        static void Set(JsonObject row, string name, JsonNode value)
        {
            foreach (var key in row.Select(p => p.Key).Where(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)).ToList())
                row.Remove(key);
            row[name] = value;
        }

        static string Id(JsonObject row) => Value(row, "id") is object value ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;

        /// <summary>A field as null, bool, double or string.</summary>
        static object Value(JsonObject row, string name)
        {
            var node = row.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
            return node?.GetValueKind() switch
            {
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Number => node.GetValue<double>(),
                JsonValueKind.String => node.GetValue<string>(),
                null or JsonValueKind.Null => (object)null,
                _ => node.ToJsonString()
            };
        }

        /// <summary>
        /// Only $filter, $orderby and $top are applied, and $skip, $select and $inlinecount are
        /// ignored. Without $top every row comes back, whereas the real service returns 50 rows by
        /// default.
        /// </summary>
        static JsonNode[] Query(IEnumerable<JsonObject> rows, IQueryCollection query)
        {
            var filter = query["$filter"].ToString();
            if (filter.Length > 0)
            {
                var predicate = new FilterParser(filter).Parse();
                rows = rows.Where(r => Equals(predicate(r), true));
            }
            IOrderedEnumerable<JsonObject> ordered = null;
            foreach (var clause in query["$orderby"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var words = clause.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words.Length > 2 || (words.Length == 2 && words[1] != "asc" && words[1] != "desc"))
                    throw new FormatException("bad $orderby: " + clause);
                Func<JsonObject, object> key = r => Value(r, words[0]);
                var descending = words.Length == 2 && words[1] == "desc";
                ordered = ordered == null
                    ? (descending ? rows.OrderByDescending(key, Order) : rows.OrderBy(key, Order))
                    : (descending ? ordered.ThenByDescending(key, Order) : ordered.ThenBy(key, Order));
            }
            rows = ordered ?? rows;
            int count;
            if (int.TryParse(query["$top"], out count))
                rows = rows.Take(count);
            return rows.ToArray();
        }

        /// <summary>Compares two values; null when they can't be ordered (one of them null, or different kinds).</summary>
        static int? Compare(object a, object b)
        {
            if (a == null || b == null)
                return a == null && b == null ? 0 : null;
            if (a is DateTime || b is DateTime)
            {
                a = AsDate(a);
                b = AsDate(b);
                return a == null || b == null ? null : ((DateTime)a).CompareTo((DateTime)b);
            }
            if (a is double x && b is double y)
                return x.CompareTo(y);
            if (a is bool p && b is bool q)
                return p.CompareTo(q);
            return a is string s && b is string t ? string.CompareOrdinal(s, t) : null;
        }

        static object AsDate(object value)
        {
            DateTime date;
            if (value is DateTime)
                return value;
            return value is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date)
                ? date : null;
        }

        /// <summary>
        /// OData v3 $filter: or, and, not, parentheses, eq ne gt ge lt le, field names, 'string' literals, true, false, null,
        /// numbers and datetime'...' literals.
        /// </summary>
        sealed class FilterParser
        {
            /// <summary>
            /// Only the grammar in the summary is parsed. OData functions such as substringof,
            /// startswith or tolower, and arithmetic such as add or mod, end in a FormatException
            /// and a 400, though the real backend accepts them.
            /// </summary>
            static readonly Regex Token = new Regex(@"\s*(?:(?<t>[()]|datetime(?:offset)?'[^']*'|'(?:[^']|'')*'|-?\d+(?:\.\d+)?(?:[eE][+-]?\d+)?[LlMmDdFf]?|[A-Za-z_][\w./]*)|(?<bad>\S))");
            static readonly string[] Comparisons = { "eq", "ne", "gt", "ge", "lt", "le" };
            static readonly string[] Keywords = Comparisons.Concat(new[] { "and", "or", "not", ")" }).ToArray();
            readonly List<string> _tokens;
            int _next;

            public FilterParser(string text)
            {
                _tokens = Token.Matches(text).Select(m => m.Groups["bad"].Success
                    ? throw new FormatException("bad $filter at " + m.Groups["bad"].Index + ": " + text) : m.Groups["t"].Value).ToList();
            }

            public Func<JsonObject, object> Parse()
            {
                var expression = Or();
                if (_next != _tokens.Count)
                    throw new FormatException("unexpected '" + _tokens[_next] + "' in $filter");
                return expression;
            }

            string Peek => _next < _tokens.Count ? _tokens[_next] : null;

            bool Accept(string token)
            {
                if (Peek != token)
                    return false;
                _next++;
                return true;
            }

            Func<JsonObject, object> Or() => Chain("or", And, (a, b) => a || b);

            Func<JsonObject, object> And() => Chain("and", Not, (a, b) => a && b);

            Func<JsonObject, object> Chain(string op, Func<Func<JsonObject, object>> operand, Func<bool, bool, bool> combine)
            {
                var left = operand();
                while (Accept(op))
                {
                    var a = left;
                    var b = operand();
                    left = r => combine(Equals(a(r), true), Equals(b(r), true));
                }
                return left;
            }

            Func<JsonObject, object> Not()
            {
                if (Accept("not"))
                {
                    var operand = Not();
                    return r => !Equals(operand(r), true);
                }
                var left = Primary();
                var op = Peek;
                if (!Comparisons.Contains(op))
                    return left;
                _next++;
                var right = Primary();
                return r => Compare(left(r), right(r)) is int c
                    ? op switch { "eq" => c == 0, "ne" => c != 0, "gt" => c > 0, "ge" => c >= 0, "lt" => c < 0, _ => c <= 0 }
                    : op == "ne";
            }

            Func<JsonObject, object> Primary()
            {
                var token = Peek ?? throw new FormatException("$filter ends too early");
                _next++;
                if (token == "(")
                {
                    var inner = Or();
                    return Accept(")") ? inner : throw new FormatException("missing ')' in $filter");
                }
                if (Keywords.Contains(token))
                    throw new FormatException("unexpected '" + token + "' in $filter");
                object literal;
                if (token.StartsWith("'"))
                    literal = token.Substring(1, token.Length - 2).Replace("''", "'");
                else if (token.StartsWith("datetime"))
                    literal = AsDate(token.Substring(token.IndexOf('\'') + 1).TrimEnd('\'')) ?? throw new FormatException("bad date: " + token);
                else if (token == "true" || token == "false" || token == "null")
                    literal = token == "null" ? null : token == "true";
                else if (char.IsDigit(token[0]) || token[0] == '-')
                    literal = double.Parse(token.TrimEnd('L', 'l', 'M', 'm', 'D', 'd', 'F', 'f'), CultureInfo.InvariantCulture);
                else
                    return r => Value(r, token);
                return r => literal;
            }
        }
    }
}
