// Stand-in for ByteSmith's Azure Notification Hub client: registrations over the hub's REST interface (Atom XML, shared access signature).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using AndroidLibraries;
using Android.Content;

namespace ByteSmith.WindowsAzure.Messaging
{
	public class Registration
	{
		public string RegistrationId { get; set; }
		public List<string> Tags { get; set; }
	}

	public class NotificationHub
	{
		private const string ApiVersion = "?api-version=2013-08";
		private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
		private static readonly XNamespace ServiceBus = "http://schemas.microsoft.com/netservices/2010/10/servicebus/connect";
		private readonly string _path;
		private readonly Uri _endpoint;
		private readonly string _keyName;
		private readonly string _key;

		public NotificationHub(string notificationHubPath, string connectionString)
		{
			if (string.IsNullOrEmpty(notificationHubPath))
				throw new ArgumentNullException("notificationHubPath");
			var parts = (connectionString ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
				.ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
			string endpoint;
			if (!parts.TryGetValue("Endpoint", out endpoint) || !parts.TryGetValue("SharedAccessKeyName", out _keyName) || !parts.TryGetValue("SharedAccessKey", out _key))
				throw new ArgumentException("The connection string needs Endpoint, SharedAccessKeyName and SharedAccessKey.", "connectionString");
			_path = notificationHubPath;
			_endpoint = new UriBuilder(endpoint) { Scheme = "https", Port = -1 }.Uri;
		}

		/// <summary>The registrations of this device: those of the push token that it last registered with this hub.</summary>
		public async Task<List<Registration>> Registrations()
		{
			var token = Preferences.GetString(TokenKey, null);
			if (string.IsNullOrEmpty(token))
				return new List<Registration>();
			var filter = Uri.EscapeDataString("GcmRegistrationId eq '" + token.Replace("'", "''") + "'");
			var feed = XElement.Parse(await Send("GET", "registrations/" + ApiVersion + "&$filter=" + filter, null).ConfigureAwait(false));
			return feed.Elements(Atom + "entry").Select(Parse).ToList();
		}

		public async Task Remove(string registrationId)
		{
			await Send("DELETE", "registrations/" + Uri.EscapeDataString(registrationId) + ApiVersion, null).ConfigureAwait(false);
		}

		public async Task<Registration> RegisterTemplate(string pnsHandle, string templateName, string template, List<string> tags)
		{
			var description = new XElement(ServiceBus + "GcmTemplateRegistrationDescription",
				new XElement(ServiceBus + "Tags", string.Join(",", tags ?? new List<string>())),
				new XElement(ServiceBus + "GcmRegistrationId", pnsHandle),
				new XElement(ServiceBus + "BodyTemplate", new XCData(template)),
				new XElement(ServiceBus + "TemplateName", templateName));
			var entry = new XElement(Atom + "entry", new XElement(Atom + "content", new XAttribute("type", "application/xml"), description));
			var stored = XElement.Parse(await Send("POST", "registrations/" + ApiVersion, entry.ToString(SaveOptions.DisableFormatting)).ConfigureAwait(false));
			Preferences.Edit().PutString(TokenKey, pnsHandle).Commit();
			return Parse(stored);
		}

		private ISharedPreferences Preferences
		{
			get { return Android.App.Application.Context.GetSharedPreferences("NotificationHub", FileCreationMode.Private); }
		}

		private string TokenKey { get { return _endpoint.Host + "/" + _path; } }

		private static Registration Parse(XElement entry)
		{
			var description = entry.Descendants().First(e => e.Name.LocalName.EndsWith("RegistrationDescription", StringComparison.Ordinal));
			var tags = (string)description.Element(ServiceBus + "Tags");
			return new Registration
			{
				RegistrationId = (string)description.Element(ServiceBus + "RegistrationId"),
				Tags = string.IsNullOrEmpty(tags) ? new List<string>() : tags.Split(',').ToList()
			};
		}

		private Task<string> Send(string method, string relativeUri, string body)
		{
			var uri = new Uri(_endpoint, _path + "/" + relativeUri);
			var headers = new Dictionary<string, string> { { "Authorization", Signature(uri) } };
			if (method == "DELETE")
				headers["If-Match"] = "*";
			return Http.SendAsync(method, uri, "application/atom+xml;type=entry;charset=utf-8", body, headers);
		}

		/// <summary>A shared access signature for the resource, valid for an hour.</summary>
		private string Signature(Uri uri)
		{
			var resource = Uri.EscapeDataString(uri.GetLeftPart(UriPartial.Path).ToLowerInvariant());
			var expiry = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds().ToString();
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_key)))
			{
				var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(resource + "\n" + expiry)));
				return "SharedAccessSignature sr=" + resource + "&sig=" + Uri.EscapeDataString(signature) + "&se=" + expiry + "&skn=" + _keyName;
			}
		}
	}
}
