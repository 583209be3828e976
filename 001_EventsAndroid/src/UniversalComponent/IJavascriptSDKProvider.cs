/*
 * Gathers the host operations of this SDK contract in one interface: title, exit and navigation,
 * authorization by username or PIN, toasts and custom alerts, delayed or timed notifications,
 * user, conference, base URL and time-zone queries returned as strings, stored preferences,
 * meeting creation, update, deletion and listing, left and right button state, and profile photo
 * upload.
 */
using Events.Domain.Entities;

namespace Events.Android.UniversalComponent
{
    public interface IJavascriptSDKProvider
    {
        void Exit();
        void SetTitle(string title);
        void Authorize(int conferenceId, string username);
        void AuthorizeWithPin(string username, string pincode, int conferenceId);
        void ShowToast(string message);
        /// <summary>
        /// There are two ways to post a notification, after delaySeconds or at unixTimestamp, and
        /// each takes a title, a message and an integer target.
        /// </summary>
        void PostNotificationDelayed(string title, string message, int target, long delaySeconds);
        void PostNotificationAtTime(string title, string message, int target, long unixTimestamp);

    	string GetUserInfo(int conferenceId);
        string GetCurrentConferenceId();
        string GetCurrentConferenceTitle();
        string GetBaseUrl();
        string GetEventTimeZoneOffset();

        string GetPreference(string name);
        void SavePreference(string name, string value);

        void ToMainScreen();
        bool Logout(int conferenceId);

        void ConfirmGotoMainScreen(string title, string text, string positiveButton, string negativeButton);
		void SetLeftButtonEnabledState(bool enabled);
        void CreateMeeting(int id, int profileToId, string timeString, int status);
        void SetRightButtonEnabledState(bool enabled);
        void UpdateMeeting(int id, int profileToId, string timeString, int status);
		void SetLeftButtonVisibilityState(bool visible);
        void DeleteMeeting(int id);
		void SetRightButtonVisibilityState(bool visible);
		[System.Obsolete("Use SetLeftButtonImageType")]
		void SetLeftButtonImage(string image);
		[System.Obsolete("Use SetRightButtonImageType")]
        void SetRightButtonImage(string image);
		void SetLeftButtonImageType(int type);
		void SetRightButtonImageType(int type);
		void SetLeftButtonText(string text);
		void SetRightButtonText(string text);
		void SetLeftButtonIcon(string icon);
		void SetRightButtonIcon(string icon);
		void ToLastScreen();
        void ShowMenu();
        void ShowRegisteredToast();
        void Close();

        /// <summary>
        /// Meetings come back as a MeetingEntity array, while create and update take the time as a
        /// string and the status as an integer.
        /// </summary>
        MeetingEntity[] GetAllMeetings();
        void CustomAlert(string title, string message);

        string UploadProfilePhoto(int eventId, string pinCode);
    }

}
