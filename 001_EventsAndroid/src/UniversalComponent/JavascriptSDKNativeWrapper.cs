/*
 * Exposes a set of native actions to JavaScript running in an Android WebView by forwarding each
 * call to a single SDK provider. Each public method carries JavascriptInterface and Export
 * attributes, so the page calls it by the exported name. The wrapper holds no state of its own
 * beyond that provider. Arguments that arrive as strings but must be numbers are parsed first, and
 * a value that fails to parse drops the call. Return values go back to the page either as the
 * provider's own strings or, for the meeting list, as JSON text.
 */
using System;
using Android.Webkit;
using Java.Interop;
using Newtonsoft.Json;

namespace Events.Android.UniversalComponent
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets an instance cross into Java, which WebView needs before
    /// the object can be attached as a JavaScript interface.
    /// </summary>
    internal sealed class JavascriptSDKNativeWrapper : Java.Lang.Object
    {
        /// <summary>
        /// Assigned once in the constructor and shared by every bridge method; nothing here
        /// replaces it afterwards.
        /// </summary>
        private readonly IJavascriptSDKProvider _sdkProvider;

        /// <summary>
        /// Accepts the concrete provider type but keeps it only through the interface, so every
        /// call below goes through interface members.
        /// </summary>
        public JavascriptSDKNativeWrapper(JavascriptSDKProvider sdkProvider)
        {
            _sdkProvider = sdkProvider;
        }

        /// <summary>
        /// The Export name is the name the page uses; renaming the C# method keeps the JavaScript
        /// name unchanged, and changing the Export string breaks callers in the page.
        /// </summary>
        [JavascriptInterface, Export("exit")]
        public void Exit()
        {
            _sdkProvider.Exit();
        }

        [JavascriptInterface, Export("setTitle")]
        public void SetTitle(string title)
        {
            _sdkProvider.SetTitle(title);
        }

        /// <summary>
        /// The page passes the conference id as text, and it is parsed before the provider sees it.
        /// </summary>
        [JavascriptInterface, Export("authorize")]
        public void Authorize(string username, string conferenceIdString)
        {
            int conferenceId;
            // For example, "42" calls Authorize with 42, while "42a", an empty string or null
            // makes TryParse return false, so nothing is called and the page gets no signal.
            if (int.TryParse(conferenceIdString, out conferenceId))
            {
                _sdkProvider.Authorize(conferenceId, username);
            }
        }

        /// <summary>
        /// The provider's parameter order here is username, pincode, id, unlike Authorize, which
        /// takes the id first.
        /// </summary>
        [JavascriptInterface, Export("authorizeWithPin")]
        public void AuthorizeWithPin(string username, string pincode, string conferenceIdString)
        {
            int conferenceId;
            if (int.TryParse(conferenceIdString, out conferenceId))
            {
                _sdkProvider.AuthorizeWithPin(username, pincode, conferenceId);
            }
        }

        [JavascriptInterface, Export("showToast")]
        public void ShowToast(string message)
        {
            _sdkProvider.ShowToast(message);
        }

        /// <summary>
        /// A relative delay in seconds is forwarded unchanged; the absolute-time variant below
        /// takes a Unix time instead.
        /// </summary>
        [JavascriptInterface, Export("postNotificationDelayed")]
        public void PostNotificationDelayed(string title, string message, int target, long delaySeconds)
        {
            _sdkProvider.PostNotificationDelayed(title, message, target, delaySeconds);
        }

        [JavascriptInterface, Export("postNotificationAtTime")]
        public void PostNotificationAtTime(string title, string message, int target, long unixTime)
        {
            _sdkProvider.PostNotificationAtTime(title, message, target, unixTime);
        }

        [JavascriptInterface, Export("getCurrentConferenceId")]
        public string GetCurrentConferenceId()
        {
            return _sdkProvider.GetCurrentConferenceId();
        }

        [JavascriptInterface, Export("getCurrentConferenceTitle")]
        public string GetCurrentConferenceTitle()
        {
            return _sdkProvider.GetCurrentConferenceTitle();
        }

        [JavascriptInterface, Export("getBaseUrl")]
        public string GetBaseUrl()
        {
            return _sdkProvider.GetBaseUrl();
        }

        [JavascriptInterface, Export("getEventTimeZoneOffset")]
        public string GetEventTimeZoneOffset()
        {
            return _sdkProvider.GetEventTimeZoneOffset();
        }

        /// <summary>
        /// Returns whatever string the provider gives, including null when it has nothing stored
        /// under that name.
        /// </summary>
        [JavascriptInterface, Export("getPreference")]
        public string GetPreference(string name)
        {
            return _sdkProvider.GetPreference(name);
        }

        [JavascriptInterface, Export("savePreference")]
        public void SavePreference(string name, string value)
        {
            _sdkProvider.SavePreference(name, value);
        }

        [JavascriptInterface, Export("toMainScreen")]
        public void ToMainScreen()
        {
            _sdkProvider.ToMainScreen();
        }

        /// <summary>
        /// Returns false for an unparsable id as well as for a failed logout, so the page cannot
        /// tell these cases apart.
        /// </summary>
        [JavascriptInterface, Export("logout")]
        public bool Logout(string conferenceIdString)
        {
            int conferenceId;
            // The && short-circuits: if parsing fails, the provider's Logout is never called.
            return int.TryParse(conferenceIdString, out conferenceId) && _sdkProvider.Logout(conferenceId);
        }

        [JavascriptInterface, Export("confirmGotoMainScreen")]
        public void ConfirmGotoMainScreen(string title, string text, string positiveButton, string negativeButton)
        {
            _sdkProvider.ConfirmGotoMainScreen(title, text, positiveButton, negativeButton);
        }

        [JavascriptInterface, Export("setLeftButtonEnabledState")]
        public void SetLeftButtonEnabledState(bool enabled)
        {
            _sdkProvider.SetLeftButtonEnabledState(enabled);
        }

        [JavascriptInterface, Export("setRightButtonEnabledState")]
        public void SetRightButtonEnabledState(bool enabled)
        {
            _sdkProvider.SetRightButtonEnabledState(enabled);
        }

        [JavascriptInterface, Export("setLeftButtonVisibilityState")]
        public void SetLeftButtonVisibilityState(bool visible)
        {
            _sdkProvider.SetLeftButtonVisibilityState(visible);
        }

        [JavascriptInterface, Export("setRightButtonVisibilityState")]
        public void SetRightButtonVisibilityState(bool visible)
        {
            _sdkProvider.SetRightButtonVisibilityState(visible);
        }

        /// <summary>
        /// Still exported so pages that call the old name keep working, alongside the typed
        /// replacement.
        /// </summary>
        [JavascriptInterface, Export("setLeftButtonImage")]
        [Obsolete("Use setLeftButtonImageType")]
        public void SetLeftButtonImage(string image)
        {
            _sdkProvider.SetLeftButtonImage(image);
        }

        /// <summary>
        /// Applies the same parse-or-ignore rule as the conference id: "3" sets type 3, and a
        /// non-numeric string is silently dropped.
        /// </summary>
        [JavascriptInterface, Export("setLeftButtonImageType")]
        public void SetLeftButtonImageType(string typeString)
        {
            int type;
            if (int.TryParse(typeString, out type))
            {
                _sdkProvider.SetLeftButtonImageType(type);
            }

        }

        [JavascriptInterface, Export("setRightButtonImage")]
        [Obsolete("Use setRightButtonImageType")]
        public void SetRightButtonImage(string image)
        {
            _sdkProvider.SetRightButtonImage(image);
        }

        /// <summary>
        /// Mirrors the left-button version; an unparsable type leaves the button unchanged.
        /// </summary>
        [JavascriptInterface, Export("setRightButtonImageType")]
        public void SetRightButtonImageType(string typeString)
        {
            int type;
            if (int.TryParse(typeString, out type))
            {
                _sdkProvider.SetRightButtonImageType(type);
            }

        }

        [JavascriptInterface, Export("setLeftButtonText")]
        public void SetLeftButtonText(string text)
        {
            _sdkProvider.SetLeftButtonText(text);
        }

        [JavascriptInterface, Export("setRightButtonText")]
        public void SetRightButtonText(string text)
        {
            _sdkProvider.SetRightButtonText(text);
        }

        [JavascriptInterface, Export("setLeftButtonIcon")]
        public void SetLeftButtonIcon(string icon)
        {
            _sdkProvider.SetLeftButtonIcon(icon);
        }

        [JavascriptInterface, Export("setRightButtonIcon")]
        public void SetRightButtonIcon(string icon)
        {
            _sdkProvider.SetRightButtonIcon(icon);
        }

        [JavascriptInterface, Export("toLastScreen")]
        public void ToLastScreen()
        {
            _sdkProvider.ToLastScreen();
        }

        [JavascriptInterface, Export("showMenu")]
        public void ShowMenu()
        {
            _sdkProvider.ShowMenu();
        }

        [JavascriptInterface, Export("showRegisteredToast")]
        public void ShowRegisteredToast()
        {
            _sdkProvider.ShowRegisteredToast();
        }

        /// <summary>
        /// The time string is passed through unparsed, so its format is whatever the provider
        /// expects.
        /// </summary>
        [JavascriptInterface, Export("createMeeting")]
        public void CreateMeeting(int id, int profileToId, string timeString, int status)
        {
            _sdkProvider.CreateMeeting(id, profileToId, timeString, status);
        }

        [JavascriptInterface, Export("updateMeeting")]
        public void UpdateMeeting(int id, int profileToId, string timeString, int status)
        {
            _sdkProvider.UpdateMeeting(id, profileToId, timeString, status);
        }

        [JavascriptInterface, Export("deleteMeeting")]
        public void DeleteMeeting(int id)
        {
            _sdkProvider.DeleteMeeting(id);
        }

        [JavascriptInterface, Export("close")]
        public void Close()
        {
            _sdkProvider.Close();
        }

        [JavascriptInterface, Export("__getAllMeetings")]
        public string GetAllMeetings()
        {
            // Json.NET turns the provider's result into JSON text so the page receives a string it
            // can parse; a null result serializes to the text "null".
            return JsonConvert.SerializeObject(_sdkProvider.GetAllMeetings());
        }

        [JavascriptInterface, Export("customAlert")]
        public void CustomAlert(string title, string message)
        {
            _sdkProvider.CustomAlert(title, message);
        }

        /// <summary>
        /// Unlike most bridge methods, this one takes its numeric id directly as an int instead of
        /// parsing a string.
        /// </summary>
        [JavascriptInterface, Export("uploadProfilePhoto")]
        public string UploadProfilePhoto(int eventId, string pinCode)
        {
            // The provider's string is returned as is when present, with no check that it holds
            // valid JSON.
            var profileData = _sdkProvider.UploadProfilePhoto(eventId, pinCode);

            // A page reads only strings and numbers that the bridge returns.
            return profileData ?? "{}";
        }
    }
}
