/*
 * Shows a Twitter feed split into up to two segments, a user timeline and a hashtag search, and
 * each segment has its own twitter service. Init reads the conference's Twitter component to build
 * the segments. Choosing a segment swaps TwitterService, which clears the list and calls FetchNew.
 * FetchNew puts newer tweets at the top and FetchOld adds older ones at the end; both marshal list
 * changes to the main thread and drop results if the service was swapped meanwhile. Refresh flags
 * are kept per service and gate both refresh commands, and a failed-request notification feeds the
 * offline message state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.DataBindings;
using Events.IOC;
using Events.Net.Reachability;
using Events.PlatformBridge;
using Events.Services;
using Events.Utils;
using Events.ViewModels;

namespace Events.Components.Twitter.ViewModel
{
	[PresentationHint(PresentationHintType.PushViewModel)]
	public sealed class TweetListViewModel : SegmentedViewModel
	{
		private const string LTag = "TweetListViewModel";
		private readonly Logger _logger; 

		/// <summary>
		/// Preference key holding the index of the chosen segment; SelectedItem writes it and
		/// InitFromBundle reads it back.
		/// </summary>
		private const string PrefsKey = "TweetListView$TweetListViewModel#selecteditem";

		public const string NeedUpdateTweetsKey = "TweetListNeedUpdate";

		/// <summary>
		/// Kept newest first: index 0 supplies NewestId and the last item supplies OldestId.
		/// </summary>
		private readonly SimpleObservableCollection<TweetViewModel> _tweets = new SimpleObservableCollection<TweetViewModel>();

		private ITwitterService _twitterService;

		/// <summary>
		/// Refresh flags are kept per service, so a fetch still running on one tab does not block
		/// or show as refreshing on the other. Failed requests of both tabs read and set them on
		/// worker threads at once, so they are concurrent dictionaries.
		/// </summary>
		private volatile IDictionary<ITwitterService, bool> _isRefreshingHead = new ConcurrentDictionary<ITwitterService, bool>();

		private volatile IDictionary<ITwitterService, bool> _isRefreshingTail = new ConcurrentDictionary<ITwitterService, bool>();

		/// <summary>
		/// Only changes while the list is empty; see IsNetworkUnReachable.
		/// </summary>
		private bool _isNetworkUnReachable;

		private string _networkUnAvaliableMessage;

		private bool _unavailableMessageIsVisible;

		public TweetListViewModel(Logger logger, ITwitterTimelineService twitterService, IPreferences preferences)
			: base(preferences)
		{
			_logger = logger;
			// The timeline service is the default until Init or a segment choice replaces it.
			_twitterService = twitterService;

			_logger.Debug(LTag, "Initialized");
		}

		public ITwitterService TwitterService
		{
			get { return _twitterService; }
			set
			{
				// Assigning the same instance does nothing, so selecting the current segment again
				// does not wipe and refetch the list.
				if (!ReferenceEquals(_twitterService, value))
				{
					_twitterService = value;
					Tweets.Clear();
					FetchNew();
				}
			}
		}

		public new SegmentItemViewModel SelectedItem
		{
			get
			{
				return base.SelectedItem;
			}
			set
			{
				// The first segment maps to the timeline service and any other segment to the
				// hashtag service. The segment index is then saved so the choice survives a
				// restart.
				if (SegmentItems[0].Equals(value))
				{
					TwitterService = Mvx.Resolve<ITwitterTimelineService>();
				}
				else
				{
					TwitterService = Mvx.Resolve<ITwitterHashtagService>();
				}
				Mvx.Resolve<IPreferences>().PutPreference(TweetListViewModel.PrefsKey, SegmentItems.IndexOf(value));
				base.SelectedItem = value;
			}
		}

		protected override void InitFromBundle(IMvxBundle parameters)
		{
			base.InitFromBundle(parameters);

			// Only index 1 with exactly two segments is restored. Any other stored value leaves
			// the default selection, so a saved hashtag choice is ignored when the conference has
			// a single segment.
			int selectedIndex = (int)Mvx.Resolve<IPreferences>().GetPreference(TweetListViewModel.PrefsKey);
			if (selectedIndex == 1 && SegmentItems.Count == 2)
			{
				SelectedItem = SegmentItems[1];
			}
		}

		// Restore our view state by reloading dynamically held information and discarding dynamically held information
		protected override void ReloadFromBundle(IMvxBundle state)
		{
			base.ReloadFromBundle(state);
			// An empty list is left alone. A list with tweets is thrown away and refetched from
			// the newest end, so NewestId is not taken from stale content.
			if (Tweets.Count > 0)
			{
				Tweets.Clear();
				FetchNew();
			}
		}

		public bool IsNetworkUnReachable
		{
			get { return _isNetworkUnReachable; }
			set
			{
				// While tweets are shown the flag keeps its old value, so going offline does not
				// replace visible tweets with the offline message. The change notification is
				// raised either way.
				if (!Tweets.Any())
				{
					_isNetworkUnReachable = value;
				}
				RaisePropertyChanged(() => IsNetworkUnReachable);
			}
		}

		public string NetworkUnAvaliableMessage
		{
			get
			{
				// The first read fills in the localized message and also starts a fetch.
				if (_networkUnAvaliableMessage == null || _networkUnAvaliableMessage == string.Empty)
				{
					_networkUnAvaliableMessage =
						Strings.Error_noConnectionMessage;
					FetchNew();
				}
				return _networkUnAvaliableMessage;
			}
		}

		public bool UnavailableMessageIsVisible
		{
			get
			{
				if (IsNetworkUnReachable)
				{
					var twitterService = (TwitterService)TwitterService;
					int serviceBufferCount = twitterService.BufferCount;

					// The message shows only when offline with nothing in the list and nothing
					// buffered in the service; for example, offline with 0 tweets but 5 buffered
					// items returns false.
					if (Tweets.Count == 0 && serviceBufferCount == 0)
					{
						InvokeOnMainThread(() =>
							RaisePropertyChanged(() => Tweets)
						);
						_unavailableMessageIsVisible = true;
					}
					else
					{
						_unavailableMessageIsVisible = false;
					}
				}
				else
				{
					_unavailableMessageIsVisible = false;
				}

				return _unavailableMessageIsVisible;
			}
		}

		public IObservableCollection<TweetViewModel> Tweets
		{
			get
			{
				return _tweets;
			}
		}

		public string NewestId
		{
			get { return Tweets.Count > 0 ? Tweets[0].Id : null; }
		}

		public string OldestId
		{
			get { return Tweets.Count > 0 ? Tweets[Tweets.Count - 1].Id : null; }
		}

		public ICommand RefreshHeadCommand
		{
			get
			{
				// A new command is built on each read. CanExecute checks the current service's
				// flags, so neither end can start while either one is refreshing.
				return new MvxCommand(() => FetchNew(), () => !IsRefreshAnyNow);
			}
		}

		public ICommand RefreshTailCommand
		{
			get
			{
				return new MvxCommand(() => FetchOld(), () => !IsRefreshAnyNow);
			}
		}

		private bool IsRefreshAnyNow
		{
			get
			{
				return IsRefreshingHead || IsRefreshingTail;
			}
		}

		public bool IsRefreshingHead
		{
			get
			{
				// The flag is created lazily as false the first time a service is seen; a failed
				// request reads it from a worker thread too, so the entry is set rather than added.
				if (!_isRefreshingHead.ContainsKey(TwitterService))
				{
					_isRefreshingHead[TwitterService] = false;
				}
				return _isRefreshingHead[TwitterService];
			}
			set
			{
				// The flag is written and the notification raised only on a real change. The
				// notification goes to the main thread because service callbacks also reach this
				// setter.
				if (IsRefreshingHead != value)
				{
					_isRefreshingHead[TwitterService] = value;
					InvokeOnMainThread(() =>
							RaisePropertyChanged(() => IsRefreshingHead)
					);
				}
			}
		}

		public bool IsRefreshingTail
		{
			get
			{
				// Same lazy false entry as IsRefreshingHead, keyed by the current service.
				if (!_isRefreshingTail.ContainsKey(TwitterService))
				{
					_isRefreshingTail[TwitterService] = false;
				}
				return _isRefreshingTail[TwitterService];
			}
			set
			{
				if (IsRefreshingTail != value)
				{
					_isRefreshingTail[TwitterService] = value;
					InvokeOnMainThread(() =>
							RaisePropertyChanged(() => IsRefreshingTail)
					);
				}
			}
		}
			
		private void FetchOld()
		{
			var networkReach = Mvx.Resolve<INetworkReachability>();
			// When offline the refresh flag is not set, but the request below is still issued.
			if (networkReach.InternetConnectionStatus == NetworkStatus.NotReachable)
			{
				IsNetworkUnReachable = true;
			}
			else 
			{
				IsNetworkUnReachable = false;
				_logger.Debug(LTag, "start FetchOld");
				IsRefreshingTail = true;
			}
			RaisePropertyChanged(() => UnavailableMessageIsVisible);

			// The service is captured so a callback that arrives after a segment switch can be
			// recognised and its results dropped.
			var service = _twitterService;
			service.FetchOldAsync(OldestId, t =>
				{
					if (t != null)
					{
						InvokeOnMainThread(() =>
							{
								if (!ReferenceEquals(service, _twitterService))
								{
									return;
								}
								// Older tweets go to the end, after the one that supplied
								// OldestId.
								Tweets.AddRange(t.Select(tweet => new TweetViewModel(tweet)));
								RaisePropertyChanged(() => Tweets);
							});
					}
					// The flag belongs to the service that made the request. If that service is
					// still current, the property setter clears it with a notification; otherwise
					// only the old service's entry is reset, so it does not stay set when the user
					// switches back.
					if (ReferenceEquals(service, _twitterService))
					{
						IsRefreshingTail = false;
					}
					else
					{
						_isRefreshingTail[service] = false;
					}
					_logger.Debug(LTag, "finished FetchOld");
				});
		}

		private void FetchNew()
		{
			var networkReach = Mvx.Resolve<INetworkReachability>();
			if (networkReach.InternetConnectionStatus == NetworkStatus.NotReachable)
			{
				IsNetworkUnReachable = true;
			}
			else
			{
				IsNetworkUnReachable = false;
				_logger.Debug(LTag, "start FetchNew");
				IsRefreshingHead = true;
			}
			RaisePropertyChanged(() => UnavailableMessageIsVisible);

			var service = _twitterService;
			service.FetchNewAsync(NewestId, t =>
				{
					if (t != null)
					{
						InvokeOnMainThread(() =>
							{
								if (!ReferenceEquals(service, _twitterService))
								{
									return;
								}
								// Reversing and then inserting each item at 0 keeps the batch's
								// order at the top: a batch A, B, C is inserted as C, then B, then
								// A, and ends as A, B, C ahead of the older items.
								foreach (var tweet in t.Reverse())
								{
									Tweets.Insert(0, new TweetViewModel(tweet));
								}
								RaisePropertyChanged(() => Tweets);
							});
					}
					if (ReferenceEquals(service, _twitterService))
					{
						IsRefreshingHead = false;
					}
					else
					{
						_isRefreshingHead[service] = false;
					}
					_logger.Debug(LTag, "finished FetchNew");
				});
		}

		public override string Title
		{
			get { return Strings.Title_news; }
		}

		/// <summary>
		/// Handler for the failed-request notification registered in Init. It marks the network
		/// unreachable, which only takes effect while the list is empty, and refreshes the message
		/// visibility on the main thread.
		/// </summary>
		private void PostError(object sender, NotificationEventArgs args)
		{
			IsNetworkUnReachable = true;

			InvokeOnMainThread(() =>
				RaisePropertyChanged(() => UnavailableMessageIsVisible)
			);

			// TwitterPostError is posted only when a refresh of the current service is in
			// progress, so failures while idle post nothing.
			if (IsRefreshAnyNow)
			{
				Mvx.Resolve<NotificationCenter>()
					.PostNotification(this, StandartNotificationsList.TwitterPostError);
			}
		}

		public override void Init()
		{
			// The first TwitterComponent among the conference's UI components is used.
			var list = Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.UIComponents;
			TwitterComponent twitterComponent = null;

			foreach (var component in list)
			{
				var twitter = component as TwitterComponent;
				if (twitter != null)
				{
					twitterComponent = twitter;
					break;
				}
			}

			// A user name adds the timeline segment and warms its cache. Without one, the view
			// switches straight to the hashtag service, which also clears the list and starts a
			// fetch.
			if (!string.IsNullOrEmpty(twitterComponent.User))
			{
				var tc = new TwitterComponent();
				tc.User = twitterComponent.User;
				Mvx.Resolve<ITwitterTimelineService>().WurmUpCache();
				Segments.Add(tc);
			}
			else
			{
				TwitterService = Mvx.Resolve<ITwitterHashtagService>();
			}

			// A hashtag adds its segment independently, so zero, one or two segments can result.
			if (!string.IsNullOrEmpty(twitterComponent.HashTag))
			{
				var hc = new TwitterHashtagComponent();
				hc.HashTag = twitterComponent.HashTag;
				Mvx.Resolve<ITwitterHashtagService>().WurmUpCache();
				Segments.Add(hc);
			}

			var networkReach = Mvx.Resolve<INetworkReachability>();
			if (networkReach.InternetConnectionStatus == NetworkStatus.NotReachable)
			{
				IsNetworkUnReachable = true;
			}
			else
			{
				IsNetworkUnReachable = false;
			}

			Mvx.Resolve<NotificationCenter>()
				.AddObserverForNotification(StandartNotificationsList.TwitterRequestFailed, PostError);

			// The base initialisation runs last, after Segments is filled and the failure observer
			// is registered.
			base.Init();
		}
	}
}
