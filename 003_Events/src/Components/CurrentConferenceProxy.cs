/*
 * Stands in for the current conference as an IConference: the constructor takes whatever
 * conferenceManager.CurrentConference returns at that moment, and every property and method
 * forwards straight to that captured object.
 */
using Events.Conference;
using Events.PlatformBridge;
using Events.DAL;
using Events.Services.Login;
using Events.Services;
using Events.IOC;

namespace Events.Components
{
	[Implementation(Scope = Scope.Prototype)]
	sealed class CurrentConferenceProxy : IConference
	{
		/// <summary>
		/// Fixed at construction, so if the current conference changes later this instance keeps
		/// forwarding to the old one; if it was null, every member throws NullReferenceException.
		/// </summary>
		readonly IConference _origin;

		public CurrentConferenceProxy(IConferenceManager conferenceManager)
		{
			_origin = conferenceManager.CurrentConference;
		}

		#region IConference implementation

		public ConferenceContext Context
		{
			get
			{
				return _origin.Context;
			}
		}

		public int Id
		{
			get
			{
				return _origin.Id;
			}
		}

		public IdStorage IdStorage
		{
			get
			{
				return _origin.IdStorage;
			}
		}

		public PlatformBridge.IPreferences PreferencesStore
		{
			get
			{
				return _origin.PreferencesStore;
			}
		}

		public Conference.IConferenceSettings Settings
		{
			get
			{
				return _origin.Settings;
			}
		}

		public Services.Login.IUserInfo User
		{
			get
			{
				return _origin.User;
			}
		}

		public void LoadSettings(string xmlData)
		{
			_origin.LoadSettings(xmlData);
		}

		public void Login(Services.Login.IUserInfo user)
		{
			_origin.Login(user);
		}

		public void Logout()
		{
			_origin.Logout();
		}


		#endregion

	}
}
