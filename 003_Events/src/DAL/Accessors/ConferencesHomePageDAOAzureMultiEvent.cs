/*
 * Fetches the multi-event app's list of conferences for its application id through the JSON REST
 * client, sending the app's current culture as the locale. The decoded result is returned as is.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.AppSettings;
using Events.DAL.Accessors.Interface;
using Events.Data.DTO;
using Events.IOC;
using Events.Net;
using Events.Services.Localization;
using Events.Services.ServerConfig;
using Events.Utils;

namespace Events.DAL.Accessors 
{
	[Implementation(SupportedApplications = new [] { ApplicationKind.MultiEvent }, Scope = Scope.Prototype)]
	internal sealed class ConferencesHomePageDAOAzureMultiEvent : IConferencesHomePageDAO
	{
		private readonly IAppSettings _appSettings;
		private readonly IMvxJsonRestClient _restClient;
		private readonly ICultureInfoProvider _cultureInfoProvider;
		private readonly ServerSettings _serverSettings;

		#region Ctors
		public ConferencesHomePageDAOAzureMultiEvent(IAppSettings appSettings, IMvxJsonRestClient restClient, ICultureInfoProvider cultureInfoProvider)
		{
			_appSettings = appSettings;
			_restClient = restClient;
			_cultureInfoProvider = cultureInfoProvider;
			// The default server settings are taken once here and reused for every request.
			_serverSettings = ServerSettings.DefaultSettings;
		}
		#endregion

		#region IConferencesHomePageDAO implementation

		/// <summary>
		/// Fetchs the conferences home page async.
		/// </summary>
		/// <returns>The conferences home page async.</returns>
		async Task<ConferencesHomeResult> IConferencesHomePageDAO.FetchConferencesHomePageAsync(CancellationToken cancellationToken)
		{
			var uri = _serverSettings.BaseUri.AppendPath (string.Format("/api/events/multievents/{0}/conferences", _appSettings.ApplicationId));

			var uriBuilder = new UriBuilder(uri);
			// Assigning Query replaces any query on the base address. With culture en-US the query
			// becomes "locale=en-US&lat=10&lng=20"; the coordinates are fixed.
			uriBuilder.Query = string.Format("locale={0}&lat=10&lng=20", _cultureInfoProvider.GetApplicationCultureInfo().Name);
			// The request honours the caller's cancellation token. Only the decoded Result is
			// returned, not the response status.
			MvxDecodedRestResponse<ConferencesHomeResult> response = await _restClient.MakeRequestAsyncFor<ConferencesHomeResult>(new MvxRestRequest(uriBuilder.Uri), cancellationToken);
			return response.Result;
		}
		#endregion
	}
}
