/*
 * Builds the preview URI for a conference. It takes the base URI of the server settings for the
 * bundle's server mode and replaces its path with the conference's preview path.
 */
#region Using Directives

using System;
using Events.Data.DTO;
using Events.IOC;
using Events.Logging;
using Events.Services.ServerConfig;

#endregion

namespace Events.Services
{
  [Implementation(Scope = Scope.Prototype)]
  internal sealed class ConferencePreviewResolver : IConferencePreviewResolver
  {
    /// <summary>
    /// The logger parameter is accepted but not stored.
    /// </summary>
    public ConferencePreviewResolver(ILogger logger)
    {

    }

    #region IConferencePreviewResolver Members

    Uri IConferencePreviewResolver.ResolveUri(ConferenceStartupBundle startupBundle)
    {
      ServerSettings settings = ServerSettings.Create(startupBundle.ServerMode);
      var baseUri = settings.BaseUri;
      var builder = new UriBuilder(baseUri);
      // Replaces any path in the base URI instead of appending to it. For example, ConferenceId 42
      // gives the path api/events/preview/42.
      builder.Path = string.Format("api/events/preview/{0}", startupBundle.ConferenceId);

      return builder.Uri;
    }

    #endregion
  }
}
