/*
 * Represents one conference by id, tying together its context, id storage, per-conference login
 * state and parsed settings. CreateFromXml parses the XML once for the id and again for the full
 * settings. GetById builds only the per-id pieces, so Settings stays null on that instance until
 * LoadSettings runs. Each call to either factory creates a new object.
 */
using System.IO;
using System.Text;
using Cirrious.CrossCore;
using Events.Components;
using Events.DAL;
using Events.DAL.Accessors;
using Events.EVResource;
using Events.Services.Login;
using Events.Services;
using Events.PlatformBridge;

namespace Events.Conference
{
    public class Conference : IConference
    {
        private readonly int _id;
        private readonly ConferenceContext _context;
        private readonly IdStorage _idStorage;
        private readonly Events.DAL.Accessors.IUsersAccessor _userAccessor;

        private Conference(int conferenceId)
        {
            _id = conferenceId;
            // The context is created first because IdStorage.GetOrCreate takes it; it receives
            // this before the remaining fields are assigned.
            _context = ConferenceContext.Create(this);
            _idStorage = Events.DAL.IdStorage.GetOrCreate(_context);
            _userAccessor = new UserInfoAccessorSQLite(Mvx.Resolve<ISQLiteConnectionProvider>());
        }

        public static IConference GetById(int conferenceId)
        {
            return new Conference(conferenceId);
        }

        public static IConference CreateFromXml(IResource file)
        {
            using (var stream = file.Open())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                // The whole resource is read as UTF-8 text and handed to the string overload.
                return CreateFromXml(reader.ReadToEnd());
            }
        }

        public static IConference CreateFromXml(string rawXml)
        {
            int id = new ConferenceParser().ParseId(rawXml);
            IConference conference = new Conference(id);
            conference.LoadSettings(rawXml);
            return conference;
        }

        public int Id { get { return _id; } }
        public ConferenceContext Context { get { return _context; } }
        public IdStorage IdStorage { get { return _idStorage; } }

        /// <summary>
        /// Login state is stored per conference id, so Logout clears only this conference's user by
        /// writing null.
        /// </summary>
        public IUserInfo User { get { return _userAccessor [Id]; } }

        public void Login(IUserInfo user)
        {
            _userAccessor [Id] = user;
        }

        public void Logout()
        {
            _userAccessor [Id] = null;
        }

        private IConferenceSettings SettingsInternal { get; set; }

        public IConferenceSettings Settings { get { return SettingsInternal; } }
        public IPreferences PreferencesStore 
        {
            get
            {
                var preferences = Mvx.Resolve<IPreferences>() as AbstractPreferences;
                // The resolved preferences object is shared, so after this call it works in this
                // conference's context until another conference switches it.
                preferences.SwitchContext(Context);
                return preferences;
            }
        }

        public void LoadSettings(string xmlData)
        {
            SettingsInternal = new ConferenceParser().Parse(xmlData);
        }
    }
}
