/*
 * Loads one named file from the conference server and turns its text into an update through a
 * supplied factory, such as an update type's FromJsonString.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Events.Services.Update
{
    internal class GenericUpdateLoader<TIUpdate> : UpdateLoader<TIUpdate>
        where TIUpdate : class, IUpdate
    {
        // File name of JSON on a server
        private readonly string _serverFileName;
        /// <summary>
        /// Factory that builds the update from the downloaded text.
        /// </summary>
        private Func<string, TIUpdate> _factoryMethod;

        public GenericUpdateLoader(
            ConferenceContext context, string serverFileName, 
            Func<string, TIUpdate> updateFromJsonStringFactoryMethod)
            : base(context)
        {
            _serverFileName = serverFileName;
            _factoryMethod = updateFromJsonStringFactoryMethod;
        }

        public override async Task<TIUpdate> LoadUpdateAsync(CancellationToken ct)
        {
            string content = await LoadConferenceFile(_serverFileName, ct);

            // Cancellation is checked after the download, so a cancelled load returns null instead
            // of a parsed update.
            if (ct.IsCancellationRequested)
            {
                return null;
            }

            TIUpdate result = _factoryMethod(content);

            return result;
        }
    }
}
