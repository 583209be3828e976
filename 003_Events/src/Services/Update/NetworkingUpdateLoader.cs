/*
 * Downloads an update from the networking API and turns the response text into an update object
 * through the factory method it was given. The request URL is the server's base URI, then the
 * relative file name, then the conference id. The request carries PIN authorization and an eventId
 * cookie, and is sent only when the signed-in user has a pincode. Without one, the factory
 * receives an empty string.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using System.Threading;
using System.Linq;
using Events.Services;
using Events.Utils;
using Events.Logging;
using System.Text;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Net;
using Newtonsoft.Json;
using System.Net;
using Events.Conference;

namespace Events.Services.Update
{
	internal class NetworkingUpdateLoader<TIUpdate>: UpdateLoader<TIUpdate>
		where TIUpdate : class, IUpdate
	{
		readonly string _serverFileName;

		readonly IConference _conference = Mvx.Resolve<IConference>();

		readonly IMvxRestClient _restClient = Mvx.Resolve<IMvxRestClient>();

		Func<string, TIUpdate> _factoryMethod;

		public NetworkingUpdateLoader(ConferenceContext context, string serverFileName,
		                               Func<string, TIUpdate> updateFromJsonStringFactoryMethod)
			: base(context)
		{
			_serverFileName = serverFileName;
			_factoryMethod = updateFromJsonStringFactoryMethod;
		}

		/// <summary>
		/// The token is checked only after the request has finished and is not passed to it, so
		/// cancellation stops parsing but not the download. A cancelled load returns null.
		/// </summary>
		public override async Task<TIUpdate> LoadUpdateAsync(CancellationToken token)
		{
			var response = await LoadWithNetworkingAuth(_serverFileName);
			if (token.IsCancellationRequested)
			{
				return null;
			}
			return _factoryMethod(response);
		}

		protected async Task<string> LoadWithNetworkingAuth(string fileName)
		{
			var pincode = _conference.User?.Pincode;

			if (!string.IsNullOrEmpty(pincode))
			{
				var sb = new StringBuilder(_conference.Context.ServerSettings.BaseUri.AbsoluteUri);
				// For example, the meetings path "networking/api/meetings/mobile?eventId=" with
				// conference id 12 ends in "...mobile?eventId=12".
				sb.Append(fileName).Append(_context.ConferenceId);

				var request =
					new MvxRestRequestBuilder(sb.ToString())
						.Header("Authorization",
						        string.Format("{0} {1}/{2}",
						                      "PIN",
						                      pincode.Split('-').Last(),
						                      _conference.Id)).Header("Cookie",
						                                              string.Format("eventId={0};",
						                                                            _context.ConferenceId)).Request;

				var response = await _restClient.MakeStreamRequestAsync(request);

				return response.ReadToEnd();
			}

			return string.Empty;
		}
	}
}
