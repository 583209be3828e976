/*
 * Supplies the update step for the conference's about page. It never blocks updating, and its
 * Apply only logs. GetResourceLoader looks up the current conference's first
 * AboutDescriptionComponent. If one exists, it queues a download of that component's background
 * image together with about.html from the conference update URI. With no such component nothing is
 * downloaded and the caller gets null.
 */
using Cirrious.CrossCore;
using Events.Components;
using Events.Components.Impl;
using Events.Conference;
using Events.Data.Domain;
using Events.DAL.Repository;
using Events.IOC;
using Events.Logging;
using Events.Utils;

namespace Events.Services.Update
{
    internal sealed class AboutUpdate : IUpdate
    {
        private readonly ILogger _logger = LoggerFactory.Create<AboutUpdate>();

        public bool CanUpdate
        {
            get
            {
                return true;
            }
        }

        public void Apply(IUnitOfWork session)
        {
            _logger.Info("Apply");
        }

        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            IConference currentConference = Mvx.Resolve<IConferenceManager>().CurrentConference;

            string backgroundFileUrl = GetBackgroundPath();
            if (backgroundFileUrl == null)
            {
                _logger.Debug("There is no about component at settings. Exit from GetResourceLoader.");
                return null;
            }

            RemoteFile background = new RemoteFile()
            {
                RemoteUrl = backgroundFileUrl,
                LocalName = "about_background",
            };

            // The page URL comes from the current conference resolved through the container, not
            // from the context argument. For example, an UpdateUri ending in /conf gives
            // /conf/about.html.
            RemoteFile aboutFile = new RemoteFile
            {
                RemoteUrl = currentConference.Context.UpdateUri + "/" + "about.html",
                LocalName = "about.html"
            };

            ResourceLoader resourceLoader = new ResourceLoader(context);
            // Both files go into a single task, so the image and the page are queued together
            // under the same arguments.
            resourceLoader.AddResourceTask(new[] { background, aboutFile }, 7, true, false);

            return resourceLoader;
        }

        /// <summary>
        /// Returns the background path of the first about component found, or null when the
        /// conference has none; GetResourceLoader treats null as nothing to load.
        /// </summary>
        private string GetBackgroundPath()
        {
            IConference currentConference = Mvx.Resolve<IConferenceManager>().CurrentConference;
            var aboutComponent = Mvx.Resolve<IComponentResolver>().FindFirstOrDefault<AboutDescriptionComponent>(currentConference);

            if (aboutComponent != null)
            {
                return aboutComponent.BackgroundPath;
            }
            return null;
        }
    }
}
