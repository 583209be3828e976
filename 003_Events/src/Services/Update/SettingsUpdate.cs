/*
 * Wraps the Settings.xml text as a conference update: the factory parses it into an IConference
 * and keeps the raw text. The parameterless Apply opens that conference and saves the raw XML as
 * conference.xml under the conference's resources, while the interface Apply taking a unit of work
 * throws.
 */
namespace Events.Services.Update
{
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Plugins.File;
    using Events.Conference;
    using Events.DAL.Repository;
    using Events.Utils;
    using System;

    [Update("Settings.xml", false)]
    public class SettingsUpdate : IUpdate
    {
        private const string LTAG = "SettingsUpdate";

        public const string ConferenceLocalFileName = "conference.xml";

        private string _rawConference;

        private SettingsUpdate(IConference conference, string rawConference)
        {
            this.Conference = conference;
            _rawConference = rawConference;
        }

        public IConference Conference { get; private set; }

        [UpdateFromTxtFactoryMethod]
        public static SettingsUpdate FromXmlString(string xml)
        {
            // The XML is parsed once here; the unparsed text is kept so Apply can write it back
            // unchanged.
            var conference = Events.Conference.Conference.CreateFromXml(xml);

            return new SettingsUpdate(conference, xml);
        }

        void IUpdate.Apply(IUnitOfWork session)
        {
            throw new NotImplementedException("Use Apply() method instead.");
        }

        public void Apply()
        {
            // The conference is opened before the file is written, so a failure while writing
            // leaves it open but not saved.
            Mvx.Resolve<IConferenceManager>().OpenConference(this.Conference);

            var path = EVResources.GetResource(this.Conference.Context).GetFullPath(SettingsUpdate.ConferenceLocalFileName);
            // Cuts at the last '/', so "a/b/conference.xml" gives "a/b"; a path with no '/' makes
            // LastIndexOf return -1 and Substring throw.
            var dir = path.Substring(0, path.LastIndexOf('/'));

            var fileStore = Mvx.Resolve<IMvxFileStore>();
            fileStore.EnsureFolderExists(dir);
            fileStore.WriteFile(path, _rawConference);
        }

        public bool CanUpdate
        {
            get { return true; }
        }

        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            return null;
        }
    }
}
