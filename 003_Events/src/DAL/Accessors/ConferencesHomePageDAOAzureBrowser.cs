/*
 * Fetches the browser app's conferences home page from the server API and deserializes the JSON
 * reply. The request passes the ids of up to three downloaded conferences as a comma-separated
 * query value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Events.DAL.Accessors.Interface;
using Events.IOC;
using Events.Utils;
using Newtonsoft.Json;
using Events.AppSettings;
using Events.Data.DTO;
using Events.Services.ServerConfig;

namespace Events.DAL.Accessors
{
	[Implementation(SupportedApplications = new [] { ApplicationKind.Browser },  Scope = Scope.Prototype)]
	internal sealed class ConferencesHomePageDAOAzureBrowser : IConferencesHomePageDAO
	{
		private const int MaxRecentConferenceCount = 3;

		private readonly IConferenceAccessor _conferenceAccessor;

		#region Ctors

		public ConferencesHomePageDAOAzureBrowser(IConferenceAccessor conferenceAccessor)
		{
			_conferenceAccessor = conferenceAccessor;
		}

		#endregion

		#region IConferencesHomePageDAO implementation
		async Task<ConferencesHomeResult> IConferencesHomePageDAO.FetchConferencesHomePageAsync(CancellationToken cancellationToken)
		{
			// Takes the first three conferences in the order the accessor returns them.
			IEnumerable<int> confIds = _conferenceAccessor.GetAllDownloadedConferences().Take(MaxRecentConferenceCount).Select(conf => conf.Id);

			// Ids 4, 17 and 30 produce the value "4,17,30"; with no downloaded conferences the
			// query value is empty.
			string recentConfListParameter = confIds.Any() ? Uri.EscapeUriString(string.Join(",", confIds)) : string.Empty;

			string uri = ServerSettings.DefaultSettings.ApiUri.AppendPath("home").WithQueryFormat("query={0}", recentConfListParameter).AbsoluteUri;
			var dataRequest = new AsyncStringRequest(uri, cancellationToken);

			string data = await dataRequest.StartAsync();

			// A null response body gives a null result without attempting deserialization.
			ConferencesHomeResult result = null;
			if(data != null)
			{
				result = JsonConvert.DeserializeObject<ConferencesHomeResult>(data);
			}
			return result;
		}
		#endregion
	}
}
