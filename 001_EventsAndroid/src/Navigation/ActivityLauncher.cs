using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Events.Android.Navigation
{
    /// <summary>
    /// This class allow to launch an android activity and returns back activity result
    /// as Task. Activity launch occurs as fast as possible, for example:
    /// <code>
    /// ActivityLauncher launcher = new ActivityLauncher(context);
    /// Task task = launcher.Launch&lt;ScannerActivity&gt;();
    /// </code>
    ///
    /// This code will start ScannerActivity and wait for activity result.
    ///
    /// There are also could be use case when you need some time or actions to prepare
    /// intent for launching. In this case, you should use different version of Launch
    /// method which receive Func&lt;Intent&gt; as parameter: the intent is created on a
    /// background thread and the activity is launched after it.
    /// </summary>
    internal sealed class ActivityLauncher
    {
        /// <summary>
        /// Called activity and processes it's results.
        /// </summary>
        /// <remarks>
        /// Because TaskCompletionSource is a generic class, it isn't possible
        /// to store result task sources with different generic parameter
        /// in one collection in this activity, therefore we need to add one
        /// level of indirection, so simply create an activity and store all
        /// call-related data in activity parameters (start params).
        ///
        /// Activity is android component and depends on the system, because of
        /// it we you need to create keys for all parameters manually and store
        /// them statically.
        /// </remarks>
        [Activity(Theme = "@style/Theme.Transparent", ScreenOrientation = ScreenOrientation.Portrait)]
        private sealed class LauncherActivityImpl : Activity
        {
            /// <summary>
            /// Key for storing activity params in intent.
            /// </summary>
            private const string ParamsIdKey = "LauncherActivityImpl#ParamsIdKey";

            /// <summary>
            /// Store all activity start parameters.
            /// </summary>
            private struct StartParams
            {
                /// <summary>
                /// Intent for launching.
                /// </summary>
                public Intent LaunchIntent;

                /// <summary>
                /// Task source for returning results.
                /// </summary>
                public TaskCompletionSource<Intent> ResultTaskSource;

                /// <summary>
                /// Request code.
                /// </summary>
                public int RequestCode;
            }

            /// <summary>
            /// Run launcher activity.
            /// </summary>
            /// <param name="context">current execution context</param>
            /// <param name="launchIntent">intent for launching</param>
            /// <param name="taskSource">task source for returning result</param>
            public static void Launch(Context context,
                                      Intent launchIntent,
                                      TaskCompletionSource<Intent> taskSource)
            {
                // Each launch keeps its own intent and task source under a fresh id, so concurrent
                // launches don't share state.
                StartParams pars = new StartParams();
                pars.LaunchIntent = launchIntent;
                pars.ResultTaskSource = taskSource;
                // The request code is drawn from 10000 up to int.MaxValue - 1, so it is never
                // negative or below 10000.
                pars.RequestCode = _random.Next(10000, int.MaxValue);
                // The pre-increment is not atomic and runs outside the lock, so only the
                // dictionary insert is synchronized.
                int currentId = ++_currentId;
                lock (_paramsById)
                {
                    // Dictionary.Add throws on a duplicate id, so two launches must never receive
                    // the same counter value.
                    _paramsById.Add(currentId, pars);
                }

                // The intent carries only the integer id; the live task source stays in the static
                // dictionary because it can't go into an extra.
                using (Intent intent = new Intent(context, typeof(LauncherActivityImpl)))
                {
                    intent.PutExtra(ParamsIdKey, currentId);
                    context.StartActivity(intent);
                }
            }

            /// <summary>
            /// The entry is read but never removed from the dictionary, so every launch stays
            /// referenced for the life of the process.
            /// </summary>
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                // Restore
                int paramsId = Intent.GetIntExtra(ParamsIdKey, 0);
                lock (_paramsById)
                {
                    // A missing id, including the default 0 when the extra is absent, throws here.
                    if (!_paramsById.TryGetValue(paramsId, out _params))
                    {
                        throw new InvalidOperationException("Params by id not found");
                    }
                }

                // Go, go!
                StartActivityForResult(_params.LaunchIntent, _params.RequestCode);
            }

            /// <summary>
            /// Only a matching request code finishes this activity; any other code faults the task
            /// and leaves the activity running.
            /// </summary>
            protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
            {
                if (requestCode == _params.RequestCode)
                {
                    ProcessActivityResult(resultCode, data);
                    Finish();
                }
                else
                {
                    _params.ResultTaskSource.SetException(new Exception("Bad request code: " + requestCode));
                    base.OnActivityResult(requestCode, resultCode, data);
                }
            }

            /// <summary>
            /// Ok completes with the returned data (possibly null), Canceled cancels the task, and
            /// every other code faults it.
            /// </summary>
            private void ProcessActivityResult([GeneratedEnum] Result resultCode, Intent data)
            {
                switch (resultCode)
                {
                    case Result.Ok:
                        _params.ResultTaskSource.SetResult(data);
                        break;
                    case Result.Canceled:
                        _params.ResultTaskSource.SetCanceled();
                        break;
                    // FirstUser and any custom result code are not mapped to results and surface
                    // as exceptions.
                    case Result.FirstUser:
                        _params.ResultTaskSource.SetException(new InvalidOperationException("Unsupported result type"));
                        break;
                    default:
                        _params.ResultTaskSource.SetException(new Exception("Bad result code: " + resultCode));
                        break;
                }
            }

            /// <summary>
            /// This holds a copy of the struct, but the task source it carries is the same instance
            /// stored in the dictionary.
            /// </summary>
            private StartParams _params;

            /// <summary>
            /// Cache, where all start parameters was stored.
            /// </summary>
            private static readonly Dictionary<int, StartParams> _paramsById = new Dictionary<int, StartParams>();

            /// <summary>
            /// Static counter, which provides unique params id for every new activity request.
            /// </summary>
            private static int _currentId = 1;

            /// <summary>
            /// Static random generator.
            /// </summary>
            private static readonly Random _random = new Random((int)DateTime.UtcNow.Ticks);
        }

        private readonly Context _context;

        public ActivityLauncher(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// The intent is not disposed when Launch returns, because the copy in the dictionary is
        /// used later from OnCreate.
        /// </summary>
        public Task<Intent> Launch<TActivity>()
        {
            TaskCompletionSource<Intent> taskSource = new TaskCompletionSource<Intent>();
            Intent intent = new Intent(_context, typeof(TActivity));
            LauncherActivityImpl.Launch(_context, intent, taskSource);

            return taskSource.Task;
        }

        /// <summary>
        /// The caller keeps ownership of this intent; it is stored and used later from the launcher
        /// activity's OnCreate.
        /// </summary>
        public Task<Intent> Launch(Intent intent)
        {
            TaskCompletionSource<Intent> taskSource = new TaskCompletionSource<Intent>();
            LauncherActivityImpl.Launch(_context, intent, taskSource);

            return taskSource.Task;
        }

        /// <summary>
        /// The factory runs on a thread-pool thread and the activity starts from there, because
        /// ConfigureAwait(false) does not return to the caller's thread.
        /// </summary>
        public async Task<Intent> Launch(Func<Intent> intentFactory)
        {
            // The intent is disposed once the result arrives, not when the activity is started.
            using (Intent intent = await Task.Run(intentFactory).ConfigureAwait(false))
            {
                return await Launch(intent).ConfigureAwait(false);
            }
        }
        
    }
}
