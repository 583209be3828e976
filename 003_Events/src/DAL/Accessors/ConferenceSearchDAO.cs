/*
 * Sends a text to the server's search endpoint and turns the JSON reply into a
 * ConferencesSearchResult. The class is registered with prototype scope and keeps no state apart
 * from its logger.
 */
using Events.IOC;
using Events.Services;
using Events.Logging;
using Events.Data.DTO;
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;
using Events.Services.ServerConfig;
using Events.Utils;

namespace Events.DAL.Accessors
{
    [Implementation(Lazy = false, Scope = Scope.Prototype)]
    sealed class ConferenceSearchDAO: Interface.IConferenceSearchDAO
    {
        #region Fields

        private const int _maxSearchLength = 1000;
        private readonly ILogger _logger;

        #endregion
        
        #region .ctor
        
        public ConferenceSearchDAO(ILogger logger)
        {
            _logger = logger;
        }
        
        #endregion
        
        #region Public methods
		
        public async Task<ConferencesSearchResult> Search(string searchString, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Null is rejected, while an empty string is still sent.
            if (searchString == null)
                throw new ArgumentNullException("searchString");

			_logger.Debug("search value: " + searchString);
            // The text is passed through TrimToLength with the 1000 limit and then
            // percent-encoded, so spaces or ampersands cannot break the query string.
            var query = Uri.EscapeDataString(searchString.TrimToLength(_maxSearchLength));	
			// Builds ApiUri/search?query=<escaped text> from the default server settings.
			var uri = Services.ServerConfig.ServerSettings.DefaultSettings.ApiUri.AppendPath("search").WithQueryFormat("query={0}", query);
			
            // The cancellation token is handed to the request, so cancelling stops the wait for
            // the reply.
            var rawJsonReply = await new AsyncStringRequest(uri.AbsoluteUri, cancellationToken).StartAsync(null);
			
			_logger.Debug("search responce: " + rawJsonReply);
            ConferencesSearchResult result = null;
			
            // A null or empty reply gives a null result rather than an empty one, so callers must
            // check for null.
            if (!string.IsNullOrEmpty(rawJsonReply))
            {
                result = JsonConvert.DeserializeObject<ConferencesSearchResult>(rawJsonReply);
            }
            
            return result;
        }

        #endregion

    }
}
