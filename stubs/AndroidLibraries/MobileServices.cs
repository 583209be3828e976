// Stand-in for the Azure Mobile Services client (Microsoft.WindowsAzure.MobileServices): table calls as JSON over HTTP to {url}tables/{Table}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using AndroidLibraries;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices
{
	public static class CurrentPlatform
	{
		/// <summary>Only makes sure the platform part is loaded; nothing to set up.</summary>
		public static void Init()
		{
		}
	}

	/// <summary>
	/// Unlike the real exception, this one carries no Request or Response property, so the status
	/// and body are found only in the message.
	/// </summary>
	public class MobileServiceInvalidOperationException : InvalidOperationException
	{
		public MobileServiceInvalidOperationException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class MobileServiceClient
	{
		public MobileServiceClient(string applicationUrl, string applicationKey)
		{
			ApplicationUri = new Uri(applicationUrl);
			ApplicationKey = applicationKey;
		}

		public Uri ApplicationUri { get; private set; }
		public string ApplicationKey { get; private set; }

		public IMobileServiceTable<T> GetTable<T>()
		{
			// The table name is the bare type name. The real client also honors a DataTable
			// attribute or a JSON object title on the type, which this stub ignores.
			return new MobileServiceTable<T>(this, typeof(T).Name);
		}

		/// <summary>Sends one table request; an HTTP error status becomes a MobileServiceInvalidOperationException.</summary>
		internal async Task<JToken> SendAsync(string method, string relativeUri, JObject body)
		{
			// Only the application key and Accept go along. The real client also sends headers
			// such as X-ZUMO-INSTALLATION-ID and X-ZUMO-VERSION, and a user's token after login,
			// which this stub cannot set.
			var headers = new Dictionary<string, string> { { "X-ZUMO-APPLICATION", ApplicationKey }, { "Accept", "application/json" } };
			string text;
			try
			{
				text = await Http.SendAsync(method, new Uri(ApplicationUri, relativeUri), "application/json",
					body == null ? null : body.ToString(Formatting.None), headers).ConfigureAwait(false);
			}
			catch (WebException ex) when (ex.Response is HttpWebResponse)
			{
				var response = (HttpWebResponse)ex.Response;
				string message;
				using (var reader = new StreamReader(response.GetResponseStream()))
					message = reader.ReadToEnd();
				throw new MobileServiceInvalidOperationException(string.Format("The request could not be completed. ({0}) {1}",
					response.StatusDescription, message), ex);
			}
			return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
		}
	}

	public interface IMobileServiceTable<T>
	{
		Task<T> LookupAsync(object id);
		Task InsertAsync(T instance);
		Task UpdateAsync(T instance);
		Task DeleteAsync(T instance);
		IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
	}

	public interface IMobileServiceTableQuery<T>
	{
		IMobileServiceTableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector);
		IMobileServiceTableQuery<T> Take(int count);
		Task<List<T>> ToListAsync();
	}

	internal sealed class MobileServiceTable<T> : IMobileServiceTable<T>, IMobileServiceTableQuery<T>
	{
		/// <summary>The Id member goes over the wire as "id"; every other member keeps its name.</summary>
		private sealed class Resolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				if (string.Equals(property.PropertyName, "id", StringComparison.OrdinalIgnoreCase))
					property.PropertyName = "id";
				return property;
			}
		}

		private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			DateTimeZoneHandling = DateTimeZoneHandling.Utc
		});

		private readonly MobileServiceClient _client;
		private readonly string _tableName;
		private readonly List<string> _filters = new List<string>();
		private readonly List<string> _orderBy = new List<string>();
		private int? _top;

		public MobileServiceTable(MobileServiceClient client, string tableName)
		{
			_client = client;
			_tableName = tableName;
		}

		private string TablePath { get { return "tables/" + Uri.EscapeDataString(_tableName); } }

		public async Task<T> LookupAsync(object id)
		{
			var token = await _client.SendAsync("GET", TablePath + "/" + Uri.EscapeDataString(Convert.ToString(id)), null).ConfigureAwait(false);
			return token == null ? default(T) : token.ToObject<T>(Serializer);
		}

		public async Task InsertAsync(T instance)
		{
			var body = ToJson(instance);
			var id = body["id"];
			if (id != null && (id.Type == JTokenType.Null || (string)id == string.Empty))
				body.Remove("id");
			await Store("POST", TablePath, body, instance).ConfigureAwait(false);
		}

		public async Task UpdateAsync(T instance)
		{
			var body = ToJson(instance);
			await Store("PATCH", ItemPath(body), body, instance).ConfigureAwait(false);
		}

		public async Task DeleteAsync(T instance)
		{
			await _client.SendAsync("DELETE", ItemPath(ToJson(instance)), null).ConfigureAwait(false);
		}

		public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
		{
			var query = Copy();
			query._filters.Add(ODataFilter.Translate(predicate.Body, PropertyName));
			return query;
		}

		public IMobileServiceTableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			var query = Copy();
			query._orderBy.Add(ODataFilter.Translate(keySelector.Body, PropertyName));
			return query;
		}

		public IMobileServiceTableQuery<T> Take(int count)
		{
			var query = Copy();
			query._top = count;
			return query;
		}

		public async Task<List<T>> ToListAsync()
		{
			var parts = new List<string>();
			if (_filters.Count > 0)
				parts.Add("$filter=" + Uri.EscapeDataString(string.Join(" and ", _filters)));
			if (_orderBy.Count > 0)
				parts.Add("$orderby=" + Uri.EscapeDataString(string.Join(",", _orderBy)));
			if (_top.HasValue)
				parts.Add("$top=" + _top.Value);
			var token = await _client.SendAsync("GET", TablePath + (parts.Count > 0 ? "?" + string.Join("&", parts) : string.Empty), null).ConfigureAwait(false);
			// A query with an inline count answers {results, count}; otherwise the rows come as a bare array.
			var rows = token is JObject ? token["results"] : token;
			return rows == null ? new List<T>() : rows.ToObject<List<T>>(Serializer);
		}

		private MobileServiceTable<T> Copy()
		{
			var query = new MobileServiceTable<T>(_client, _tableName) { _top = _top };
			query._filters.AddRange(_filters);
			query._orderBy.AddRange(_orderBy);
			return query;
		}

		private static string PropertyName(MemberInfo member)
		{
			var contract = (JsonObjectContract)Serializer.ContractResolver.ResolveContract(typeof(T));
			var property = contract.Properties.FirstOrDefault(p => p.UnderlyingName == member.Name);
			return property != null ? property.PropertyName : member.Name;
		}

		/// <summary>System properties (__createdAt and the like) belong to the server and are not sent.</summary>
		private static JObject ToJson(T instance)
		{
			var body = JObject.FromObject(instance, Serializer);
			foreach (var system in body.Properties().Where(p => p.Name.StartsWith("__", StringComparison.Ordinal)).ToList())
				system.Remove();
			return body;
		}

		private string ItemPath(JObject body)
		{
			var id = body["id"];
			if (id == null || id.Type == JTokenType.Null)
				throw new InvalidOperationException("The item has no id.");
			return TablePath + "/" + Uri.EscapeDataString((string)id);
		}

		/// <summary>The server's answer (its id, its system properties) is copied back into the instance.</summary>
		private async Task Store(string method, string path, JObject body, T instance)
		{
			var stored = await _client.SendAsync(method, path, body).ConfigureAwait(false) as JObject;
			if (stored != null)
				using (var reader = stored.CreateReader())
					Serializer.Populate(reader, instance);
		}
	}

	/// <summary>Turns the expression trees that the queries use into OData $filter and $orderby text.</summary>
	internal static class ODataFilter
	{
		private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
		{
			{ ExpressionType.AndAlso, "and" }, { ExpressionType.OrElse, "or" },
			{ ExpressionType.Equal, "eq" }, { ExpressionType.NotEqual, "ne" },
			{ ExpressionType.LessThan, "lt" }, { ExpressionType.LessThanOrEqual, "le" },
			{ ExpressionType.GreaterThan, "gt" }, { ExpressionType.GreaterThanOrEqual, "ge" },
		};

		private sealed class ParameterFinder : ExpressionVisitor
		{
			public bool Found;

			protected override Expression VisitParameter(ParameterExpression node)
			{
				Found = true;
				return node;
			}
		}

		public static string Translate(Expression e, Func<MemberInfo, string> propertyName)
		{
			var finder = new ParameterFinder();
			finder.Visit(e);
			// Anything that does not read the row (constants, captured variables) is evaluated here and sent as a literal.
			if (!finder.Found)
				return Literal(Expression.Lambda(e).Compile().DynamicInvoke());

			string op;
			var binary = e as BinaryExpression;
			if (binary != null && Operators.TryGetValue(e.NodeType, out op))
				return "(" + Translate(binary.Left, propertyName) + " " + op + " " + Translate(binary.Right, propertyName) + ")";
			// Only comparisons, and, or, not, conversions and member reads of the row are handled.
			// The real client also translates arithmetic and string, date and math methods such as
			// StartsWith or ToLower, which here end in NotSupportedException.
			switch (e.NodeType)
			{
				case ExpressionType.Not:
					return "not(" + Translate(((UnaryExpression)e).Operand, propertyName) + ")";
				case ExpressionType.Convert:
				case ExpressionType.ConvertChecked:
					return Translate(((UnaryExpression)e).Operand, propertyName);
				case ExpressionType.MemberAccess:
					var member = (MemberExpression)e;
					if (member.Expression is ParameterExpression)
						return propertyName(member.Member);
					break;
			}
			throw new NotSupportedException("The query expression '" + e + "' is not supported.");
		}

		private static string Literal(object value)
		{
			if (value == null)
				return "null";
			if (value is string || value is char)
				return "'" + value.ToString().Replace("'", "''") + "'";
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is DateTime)
				return "datetime'" + ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) + "'";
			if (value is DateTimeOffset)
				return "datetimeoffset'" + ((DateTimeOffset)value).ToString("o", System.Globalization.CultureInfo.InvariantCulture) + "'";
			if (value is Guid)
				return "guid'" + value + "'";
			if (value is Enum)
				return Convert.ToInt64(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
