/*
 * Gets a conference startup bundle by PIN. It POSTs a JSON body holding the PIN to api/preview on
 * the given base URI. It uses the IMvxJsonRestClient resolved from Mvx at call time and returns
 * the response's deserialized result.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Data.DTO;
using Events.Net;
using Newtonsoft.Json;

#endregion

namespace Events.Services
{
  /// <summary>
  ///   Provider that uses a PIN loads the preview of a conference
  /// </summary>
  internal sealed class PreviewByPinCodeProvider : IConferenceStartupBundleProvider
  {
    private readonly Uri _apiBaseUri;
    private readonly string _pinCode;

    public PreviewByPinCodeProvider(Uri apiBaseUri, string pinCode)
    {
      _apiBaseUri = apiBaseUri;
      _pinCode = pinCode;
    }

    #region IConferenceStartupBundleProvider Members

    public async Task<ConferenceStartupBundle> GetAsync()
    {
      var request = new MvxJsonRestRequest<PreviewByPinCodeRequest>(RequestUri, "POST");
      request.Body = new PreviewByPinCodeRequest
      {
        Pin = _pinCode
      };

      // The client is resolved on each call, so Mvx must have it registered before GetAsync runs.
      // ConfigureAwait(false) keeps the continuation off the caller's context.
      var response = await Mvx.Resolve<IMvxJsonRestClient>().MakeRequestAsyncFor<ConferenceStartupBundle>(request).ConfigureAwait(false);

      return response.Result;
    }

    #endregion

    /// <summary>
    /// Built again on each access. Setting the path replaces any path in the base URI.
    /// </summary>
    private Uri RequestUri
    {
      get
      {
        var builder = new UriBuilder(_apiBaseUri);
        builder.Path = "api/preview";
       
        return builder.Uri;
      }
    }
  }
}
