// Stand-in plumbing for the HTTP that the library stand-ins send: EVENTS_SERVER redirects every request to one server, keeping the host name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace AndroidLibraries
{
	internal static class Http
	{
		/// <summary>
		/// Sends one request and returns the response body. When EVENTS_SERVER is set the request goes there, with the
		/// original host in the Host header; HTTP and network failures surface as the WebException that HttpWebRequest throws.
		/// While the phone's network is off (AndroidHost.SetOnline), it fails as for a host that doesn't resolve.
		/// </summary>
		public static async Task<string> SendAsync(string method, Uri uri, string contentType, string body, IDictionary<string, string> headers)
		{
			bool offline;
			if (AppContext.TryGetSwitch(Android.App.AndroidHost.OfflineSwitch, out offline) && offline)
				throw new WebException("Name or service not known (" + uri.Host + ":" + uri.Port + ")", WebExceptionStatus.NameResolutionFailure);
			var server = Environment.GetEnvironmentVariable("EVENTS_SERVER");
			var target = string.IsNullOrEmpty(server) ? uri : new Uri(new Uri(server), uri.PathAndQuery);
			var request = (HttpWebRequest)WebRequest.Create(target);
			request.Method = method;
			if (target != uri)
				request.Host = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
			if (headers != null)
				foreach (var header in headers)
					request.Headers[header.Key] = header.Value;
			if (body != null)
			{
				request.ContentType = contentType;
				var bytes = Encoding.UTF8.GetBytes(body);
				using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
					await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
			}
			using (var response = await request.GetResponseAsync().ConfigureAwait(false))
			using (var reader = new StreamReader(response.GetResponseStream()))
				return await reader.ReadToEndAsync().ConfigureAwait(false);
		}
	}
}
