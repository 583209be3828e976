/*
 * Base for loaders that each produce one update type. Subclasses implement LoadUpdateAsync and can
 * call LoadConferenceFile, which sends a GET for a file under the conference's update URI and
 * returns the whole response body as a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Net;
using Events.Utils;

namespace Events.Services.Update
{
	internal abstract class UpdateLoader<TUpdate>
		where TUpdate : class, IUpdate
	{
		protected readonly ConferenceContext _context;

		protected UpdateLoader(ConferenceContext context)
		{
			_context = context;
		}

		public abstract Task<TUpdate> LoadUpdateAsync(CancellationToken token);

		protected async Task<string> LoadConferenceFile(string fileName, CancellationToken ct)
		{
			// The URI's AbsoluteUri and the file name are joined with one added slash between
			// them.
			var url = string.Format("{0}/{1}", _context.UpdateUri.AbsoluteUri, fileName);

			var response = await Mvx.Resolve<IMvxRestClient>()
				.MakeStreamRequestAsync(new MvxRestRequest(new Uri(url), "GET", "application/json", null), ct);

			return response.ReadToEnd();
		}
	}
}
