/*
 * Turns Google sign-in into an awaitable task. SignInAsync creates a TaskCompletionSource and
 * starts the sign-in activity from the current top activity. The pending task is later completed
 * by SetUser, SetException or SessionIsClosed, which can be reached through the static
 * CurrentService. Each of these finishes the activity by its request code, completes the task and
 * clears the source, or returns false when no sign-in is pending.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.Services;
using Events.Services.Authentication;

namespace Events.Android.Services.Authentication
{
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    public sealed class GooglePlusAuthService : BaseGooglePlusAuthService
    {
        /// <summary>
        /// Assigned in the constructor, so it always refers to the most recently constructed
        /// instance.
        /// </summary>
        public static GooglePlusAuthService CurrentService { get; private set; }
        private const string TAG = "GPAuthService";

        /// <summary>
        /// Request code passed to FinishActivity whenever a pending sign-in ends.
        /// </summary>
        private const int googleAuthActivity = 93487;
        private Activity _topActivity;
        private TaskCompletionSource<IAuthUser> _taskSource;

        public GooglePlusAuthService()
        {
            CurrentService = this;
        }

        private Activity TopActivity
        {
            get
            {
                // Resolves the top activity afresh on every read, so the activity that is finished
                // is the one on top at completion time.
                return (_topActivity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
            }
        }

        public override Task<IAuthUser> SignInAsync()
        {
            // A call made while a sign-in is pending returns the same task and does not start a
            // second activity.
            if (_taskSource != null)
            {
                return _taskSource.Task;
            }
            _taskSource = new TaskCompletionSource<IAuthUser>();
            GooglePlusAuthActivity.StartMe(TopActivity);
            return _taskSource.Task;
        }

        public bool SessionIsClosed()
        {
            if (_taskSource != null)
            {
                Log.Error(TAG, "Session is closed");
                TopActivity.FinishActivity(googleAuthActivity);
                _taskSource.SetException(new Exception("Session is closed"));
                // Clearing the source lets the next SignInAsync start fresh, and makes any later
                // completion return false instead of completing an already finished task.
                _taskSource = null;

                return true;
            }
            return false;
        }

        public bool SetException(Exception e)
        {
            if (_taskSource != null)
            {
                Log.Error(TAG, e.ToString());
                TopActivity.FinishActivity(googleAuthActivity);
                _taskSource.SetException(new Exception("Exception occurred during login to Google account", e));
                _taskSource = null;

                return true;
            }
            return false;
        }

        public bool SetUser(GooglePlusUser user)
        {
            if (_taskSource != null)
            {
                Log.Info(TAG, "Get user: " + user.FirstName + " " + user.LastName);
                TopActivity.FinishActivity(googleAuthActivity);
                _taskSource.SetResult(user);
                _taskSource = null;

                return true;
            }
            return false;
        }
    }
}
