/*
 * Turns the text of ConferenceInfo.json into an update that, when applied, saves the conference
 * data version as ticks in preferences under GlobalVersionKey. The unit of work passed to Apply is
 * not used and no resource loader is offered.
 */
namespace Events.Services.Update
{
    using Cirrious.CrossCore;
    using Events.PlatformBridge;

    [Update("ConferenceInfo.json", false)]
    internal sealed class ConferenceInfoUpdate : IUpdate
    {
        public const string GlobalVersionKey = "ConferenceInfoUpdate#version";
        private readonly Events.Domain.ConferenceInfo _conferenceInfo;
        private readonly IPreferences _preferences;

        /// <summary>
        /// Preferences are resolved from the container here, so it must be set up before
        /// FromJsonString is called.
        /// </summary>
        private ConferenceInfoUpdate(Events.Domain.ConferenceInfo content)
        {
            _conferenceInfo = content;
            _preferences = Mvx.Resolve<IPreferences>();
        }

        [UpdateFromTxtFactoryMethod]
        public static ConferenceInfoUpdate FromJsonString(string json)
        {
            return new ConferenceInfoUpdate(Events.Domain.ConferenceInfo.FromString(json));
        }

        public void Apply(Events.DAL.Repository.IUnitOfWork session)
        {
            _preferences.PutPreference(GlobalVersionKey, _conferenceInfo.DataVersion.Ticks);
        }

        public bool CanUpdate
        {
            get { return true;}
        }


        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            return null;
        }
    }
}
