/*
 * Shows the question list for one event. Init looks up the event and shows cached questions, then
 * LoadAsync fetches fresh ones from the questions accessor. The fetched questions are merged into
 * the bound Items collection and the cache, and the user can post new questions, going through
 * login first if needed. LoadingNow keeps loads from overlapping. PostQuestion cancels the load
 * token that LoadAsync checks, so a fetch already in flight drops its result. A timer started by
 * StartAutoUpdate calls LoadAsync every 60 seconds while the network is reachable, and
 * StartUpdates and EndUpdates bracket each batch of changes to Items.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.Components;
using Events.Components.Impl;
using static Events.Components.NetworkingComponent;
using Events.Core.PCL40;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.Logging;
using Events.Net.Reachability;
using Events.PlatformBridge;
using Events.Services;
using Events.Services.Login;

namespace Events.ViewModels
{
	public sealed class EventQuestionListViewModel : BaseListViewModel<EventQuestionViewModel>
	{
		/// <summary>
		/// Written from the UI thread, the merge task and the timer callback; volatile makes each
		/// of them read the latest value.
		/// </summary>
		private volatile bool _loadingNow;
		private string _newQuestionMessage = string.Empty;
		private bool _validQuestion;
		private readonly IConferenceManager _conferenceManager;

		private readonly IComponentManager                  _componentManager;
		private readonly ILoginService                      _authService;
		private readonly IAnalyticsService                  _analiticsService;
		private readonly IAlertService                      _alertService;
		private readonly IConfirmationService               _confirmationService;
		private readonly IEventQuestionsAccessor            _questionsAccessor;
		private readonly INetworkReachability               _reachabilityService;
		private readonly IEventQuestionsCache               _questionsCache;
		private readonly ILogger                            _logger;

		/// <summary>
		/// Enforced by the NewQuestionMesssage setter, which cuts longer text to its first 200
		/// characters.
		/// </summary>
		public const int                                    QuestionTextMaxLength = 200;
		private const double								AutoUpdatePeriodSeconds = 60.0;

		private EventEntity _event;

		public event EventHandler<QuestionPostedEventArgs>  QuestionPosted;
		public event EventHandler                           QuestionsLoaded;
		/// <summary>
		/// StartUpdates and EndUpdates are raised only through NotifyStartUpdate and
		/// NotifyEndUpdate, in pairs around a batch of changes to Items, so a view can defer its
		/// refresh until EndUpdates.
		/// </summary>
		public event Action                                 StartUpdates;
		public event Action                                 EndUpdates;

		private PCLTimer 						            _autoUpdateTimer;
		private CancellationTokenSource			            _autoUpdateCancellation;
		/// <summary>
		/// Holds the token of the current LoadAsync fetch; CancelQuestionsLoading, called from
		/// PostQuestion, cancels it.
		/// </summary>
		private CancellationTokenSource                     _questionsLoadingCancellation;

		public const string                 MvxRequestedBy = "Events.ViewModels.EventQuestionListViewModel#requestedBy";

		private IDisposable							        _authorizedSubscription;

		/// <summary>
		/// Static, so it outlives this instance: PostQuestion sets it just before sending the user
		/// to log in, and the next Init on any instance clears it and skips one initial load.
		/// </summary>
		private static bool                                 _questionLoaded;

		public sealed class QuestionPostedEventArgs : EventArgs
		{
			public QuestionPostedEventArgs()
			{
			}

			/// <summary>
			/// True when the post was resumed by OnAuthorized after a login.
			/// </summary>
			public bool AfterLogin { get; internal set; }
		}

		public EventQuestionListViewModel(IComponentManager componentManager,
			ILoginService loginService, IAnalyticsService analiticsService, IAlertService alertService, IConfirmationService confirmationService,
			IEventQuestionsAccessor questionsAccessor, INetworkReachability reachabilityService, IEventQuestionsCache questionsCache, 
			ILogger logger, IConferenceManager conferenceManager)
		: base(EmptyList)
		{
			_conferenceManager = conferenceManager;
			_componentManager = componentManager;
			_authService = loginService;
			_analiticsService = analiticsService;
			_alertService = alertService;
			_confirmationService = confirmationService;
			_questionsAccessor = questionsAccessor;
			_reachabilityService = reachabilityService;
			_questionsCache = questionsCache;
			_logger = logger;
		}

		/// <summary>
		/// Sets only the component manager; the other service fields stay null, so only members
		/// that use none of them work on an instance built this way.
		/// </summary>
		public EventQuestionListViewModel(IComponentManager componentManager)
		: base(EmptyList)
		{
			_componentManager = componentManager;
		}

		/// <summary>
		/// Reads the event set by Init; before Init runs, _event is null.
		/// </summary>
		public int EventId { get { return _event.Id; } }

		#region metadata

		public override bool ShowAdditional { get { return true; } }
		public override string AdditionalText
		{
			get
			{
				// With the "Networking" feature on, this returns null, which also disables
				// AdditionalClickCommand; otherwise the text offers logout or login depending on
				// the current login state.
				return Features.IsEnabled("Networking") ? null :
							IsLoggedIn ? Strings.Auth_buttonLogout : Strings.Auth_buttonLogin;
			}
		}
		public override ICommand AdditionalClickCommand
		{
			get { 
				// A new command is built on each read; its CanExecute is false whenever
				// AdditionalText is null or empty.
				return new MvxCommand(
									  LoginOrLogout,
									  () => ! string.IsNullOrEmpty(AdditionalText)
				);
			}
		}

		private bool IsLoggedIn { get { return _authService.IsLoggedIn(_conferenceManager.CurrentConference.Id); } }

		/// <summary>
		/// Speakers Ann Lee and Bo Chan give "Ann Lee, Bo Chan"; an event with no speakers gives an
		/// empty string.
		/// </summary>
		public string SpeakerName { get { return _event.SpeakersList.Count() > 0 ? string.Join(", ", _event.SpeakersList.Select(s => string.Format("{0} {1}", s.FirstName, s.LastName))) : string.Empty; } }

		public bool HasSpeakers { get { return _event.SpeakersList.Count() > 0; } }

		public string EventTitle { get { return _event.Title; } }

		public override string Title { get { return Strings.Title_eventQuestionList; } }

		public string EventColor { get { return _event.Color; } }

		public bool HasFacebookAccount { get { return Mvx.Resolve<IAccountProvider>().Any(AccountType.Facebook); }}
		public bool HasTwitterAccount { get { return Mvx.Resolve<IAccountProvider>().Any(AccountType.Twitter); } }

		public bool LoadingNow 
		{
			get { return _loadingNow; }
			set
			{
				// Notifies only on a real change, and raises PropertyChanged through the main
				// thread because this setter is also called from background threads.
				if (value != _loadingNow)
				{
					_loadingNow = value;
					InvokeOnMainThread(() => 
					{
						RaisePropertyChanged(() => LoadingNow);
						_logger.Debug("LoadingNow = {0}", value);
					});
				}
			}
		}

		public string NewQuestionMesssage
		{
			get 
			{
				return _newQuestionMessage;
			}
			set
			{
				// A 250-character input is stored as its first 200 characters; the value must not
				// be null, since its Length is read first.
				_newQuestionMessage = value.Length <= QuestionTextMaxLength ? value : value.Substring(0, QuestionTextMaxLength);
				RaisePropertyChanged(() => NewQuestionMesssage);
				RaisePropertyChanged(() => CanSend);
				// Uses the same test as CanSend: true once the text contains any non-whitespace
				// character.
				this.ValidQuestion = !String.IsNullOrWhiteSpace(NewQuestionMesssage);
			}
		}

		public bool IsPremoderated { get; private set; }

		public bool CanSend
		{
			get 
			{
				return !String.IsNullOrWhiteSpace (NewQuestionMesssage);
			}
		}

		public ICommand PostQuestionMessageCommand
		{
			get 
			{
				// Starts PostQuestion without awaiting it, so the command returns before the post
				// finishes.
				return new MvxCommand(() => 
				{
					_analiticsService.TrackQuestionWrittenEvent(Title);
					PostQuestion();
				}, 
				() => CanSend);
			}
		}

		public ICommand LoadMore
		{
			get { return new MvxCommand(LoadAsync); }
		}

		public bool ValidQuestion
		{
			get { return _validQuestion; }
			set { 
				_validQuestion = value;
				RaisePropertyChanged(() => ValidQuestion);
			}
		}

		private Confirmation LogoutConfirmation
		{
			get
			{
				// SuccessCallback runs LogOut only when the user confirms the dialog.
				return new Confirmation
				{
					Title = Strings.Auth_logoutConfirmTitle,
					Message = Strings.Auth_logoutConfirmMessage,
					PositiveButtonText = Strings.Auth_logoutYes,
					NegativeButtonText = Strings.Auth_logoutNo,
					SuccessCallback = LogOut
				};
			}
		}

		public string ConferenceColor
		{
			get { return _conferenceManager.CurrentConference.Settings.ConferenceColor; }
		}

		#endregion

		/// <summary>
		/// Sets the event before anything else, because premoderation, the cache lookup and the
		/// fetch all read it.
		/// </summary>
		public void Init(int eventId)
		{
			_event = Mvx.Resolve<Events.DAL.ISessionsAccessor>().Find(eventId);

			SetPremoderatedIfNeeded();
			this.AddCached();

			if (_questionLoaded)
			{
				_questionLoaded = false;
			}
			else
			{
				LoadAsync();
			}
		}

		/// <summary>
		/// An event-level "Premoderation" entry takes precedence. If there is none, the
		/// conference's "Questions" group is checked for a "Premoderation" component. If neither is
		/// present, moderation is off.
		/// </summary>
		private void SetPremoderatedIfNeeded()
		{
			// from conference
			if (_event.AdvancedSettings != null)
			{
				var advancedSetting = _event.AdvancedSettings.FirstOrDefault(x => x.Feature == "Premoderation");
				if (advancedSetting != null)
				{
					IsPremoderated = advancedSetting.Enabled;

					return;
				}
			}

			// from company
			var advancedSettings = _conferenceManager.CurrentConference.Settings.AdvancedSettings.FirstOrDefault(x => x.Name == "Questions");
			if (advancedSettings != null)
			{
				var component = advancedSettings.Settings.FirstOrDefault(x => x.Name == "Premoderation");
				if (component != null)
				{
					// bool.Parse accepts "true" or "false" in any letter case and throws
					// FormatException for other text; a missing "enabled" key counts as false.
					this.IsPremoderated = component.Settings.ContainsKey("enabled") ? bool.Parse(component.Settings["enabled"]) : false;

					return;
				}
			}

			IsPremoderated = false;
		}

		private void AddCached()
		{
			// On a cache hit, Items is filled synchronously from the stored questions before any
			// network call.
			if (_questionsCache.Contains(_event.Id))
			{
				var questions = _questionsCache.GetQuestionsFromCache(_event.Id);
				AddAllQuestions(questions);
			}
		}

		/// <summary>
		/// The sender must be an EventQuestionViewModel. The handler unsubscribes itself, removes
		/// the model from the cache, then removes the row on the main thread inside an update
		/// bracket.
		/// </summary>
		private void OnQuestionDeleted(object sender, EventArgs args)
		{
			_analiticsService.TrackQuestionDeletedEvent();
			var viewModel = sender as EventQuestionViewModel;
			viewModel.QuestionDeleted -= OnQuestionDeleted;

			_questionsCache.PerformAction(
				_event.Id,
				cached => cached.Remove(viewModel.Model)
			);

			this.InvokeOnMainThread(() => 
			{
				NotifyStartUpdate();
				Items.Remove(viewModel);
				NotifyEndUpdate();
			});             
		}

		protected override bool IsAsync()
		{
			return false;
		}

		/// <summary>
		/// Passed to the base constructor, so Items starts empty until Init fills it.
		/// </summary>
		static private IEnumerable<EventQuestionViewModel> EmptyList()
		{
			// always empty list
			return new List<EventQuestionViewModel>();
		}

		// on timer, must be run on thread pool
		private void AutoUpdateTask(object state)
		{
			// Offline ticks do nothing. state is the token given to the timer, so a stopped
			// auto-update ends this tick with an exception before LoadAsync runs.
			if (_reachabilityService.InternetConnectionStatus == NetworkStatus.Reachable)
			{
				this._logger.Debug("AutoUpdate task invoking");

				// can be cancelled anytime
				((CancellationToken)state).ThrowIfCancellationRequested();

				LoadAsync();
			}
		}

		/// <summary>
		/// Calling this twice leaves one timer, because the earlier timer is disposed first. Both
		/// the first delay and the repeat period are AutoUpdatePeriodSeconds.
		/// </summary>
		public void StartAutoUpdate()
		{
			// Restart to be sure that timer & task are aligned to current time
			StopAutoUpdate();

			// new CTS for new task
			this._autoUpdateCancellation = new CancellationTokenSource();

			// create timer
			this._autoUpdateTimer = new PCLTimer(AutoUpdateTask, _autoUpdateCancellation.Token,
			                                     TimeSpan.FromSeconds(AutoUpdatePeriodSeconds),
			                                     TimeSpan.FromSeconds(AutoUpdatePeriodSeconds));
			_logger.Debug("AutoUpdate started");
		}

		/// <summary>
		/// Cancels the token before disposing the timer, so a tick already running sees
		/// cancellation at its check; the null checks let this run when auto-update was never
		/// started.
		/// </summary>
		public void StopAutoUpdate()
		{
			if (_autoUpdateCancellation != null)
			{
				// request task cancellation
				_autoUpdateCancellation.Cancel();

				// immediate release resources
				_autoUpdateCancellation.Dispose();

				// mark resource for GC
				_autoUpdateCancellation = null;
			}

			// kill timer
			if (_autoUpdateTimer != null)
			{
				_autoUpdateTimer.Dispose();
				_autoUpdateTimer = null;
			}

			_logger.Debug("AutoUpdate stopped");
		}

		/// <summary>
		/// After this, a LoadAsync still awaiting its fetch finds its token cancelled and drops the
		/// result.
		/// </summary>
		private void CancelQuestionsLoading()
		{
			if (_questionsLoadingCancellation != null)
			{
				// request task cancellation
				_questionsLoadingCancellation.Cancel();

				// immediate release resources
				_questionsLoadingCancellation.Dispose();

				// mark resource for GC
				_questionsLoadingCancellation = null;
			}
		}

		// try to call it if returns back to this screen, e.g. after update in background
		public async void LoadAsync()
		{
			// As async void, LoadAsync cannot be awaited; completion shows as LoadingNow turning
			// false and, for loads that are not cancelled, QuestionsLoaded. A call made while a
			// load runs returns at once.
			if (!LoadingNow)
			{
				// self-concurrent loading can be executed on demand, but not simultaneously

				LoadingNow = true;

				// task cancellation
				this.CancelQuestionsLoading();

				// Each load stores its own fresh source in the shared field, so a later
				// CancelQuestionsLoading reaches exactly this load's token.
				CancellationTokenSource cts = new CancellationTokenSource();
				var ct = cts.Token;
				_questionsLoadingCancellation = cts;

				// short-polling by-design
				List<EventQuestion> questions = await _questionsAccessor.FetchAsync(_event.Id);

				// The await may finish after PostQuestion has cancelled this token. In that case the
				// result is dropped and LoadingNow is reset, so later loads run.
				if (ct.IsCancellationRequested)
				{
					this._logger.Debug("Loading canceled");
					LoadingNow = false;
					return;
				}
			
				this._logger.Debug("loaded questions: {0}", questions != null ? questions.Count.ToString() : "<null>");

				if (questions != null)
				{
					// run merge on NON-UI Thread
					Task.Factory.StartNew(
						// continuation action
						(state) =>
						{
							// cancellation point
							if (!((CancellationToken)state).IsCancellationRequested)
							{
								// add to current collection
								MergeNewQuestionsIntoCurrentItems(questions);

								// add to persistent storage
								_questionsCache.AddQuestionsToCache(_event.Id, questions);
					
								// Cleared before QuestionsLoaded is raised, so a handler that
								// calls LoadAsync is not turned away by the guard.
								LoadingNow = false;

								if (QuestionsLoaded != null)
									QuestionsLoaded(this, EventArgs.Empty);
							}
							else
							{
								// A load cancelled before its merge drops its result.
								LoadingNow = false;
							}
						}, ct);
				}
				else
				{
					// A null fetch merges and caches nothing, but listeners still receive
					// QuestionsLoaded.
					LoadingNow = false;

					this._logger.Debug("LoadingNow = false");

					if (QuestionsLoaded != null)
						QuestionsLoaded(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Adds on the calling thread rather than through InvokeOnMainThread; it is used from Init
		/// via AddCached.
		/// </summary>
		private void AddAllQuestions(IEnumerable<EventQuestion> questions)
		{
			NotifyStartUpdate();
			foreach (EventQuestion question in questions)
			{
				AddQuestion(question);
			}
			NotifyEndUpdate();
		}

		void NotifyStartUpdate()
		{
			if (StartUpdates != null)
			{
				StartUpdates();
			}
		}

		void NotifyEndUpdate()
		{
			if (EndUpdates != null)
			{
				EndUpdates();
			}
		}

		/// <summary>
		/// Runs on the thread pool; Items is read here while each change is queued to the main
		/// thread. With Items empty, all questions are appended in one AddRange. Otherwise,
		/// matching Ids are updated in place, Ids missing from the fetch are removed, and new Ids
		/// are inserted before the first item with a later Timestamp. For example, with items at
		/// 10:00 and 10:20, a new 10:10 question goes to index 1.
		/// </summary>
		void MergeNewQuestionsIntoCurrentItems(IEnumerable<EventQuestion> questions)
		{
			NotifyStartUpdate();

			int updateItemsCount = 0;
			int addItemsCount = 0;

			if (this.Items.Count == 0)
			{
				// almost fast way to reduce count of UI notifications - "startup questions loading" use-case
		
				IEnumerable<EventQuestionViewModel> itemsToAdd = questions.Select(CreateItemViewModel);
				// itemsToAdd is lazy, so its view models, and their delete subscriptions, are
				// created when AddRange enumerates it on the main thread.
				InvokeOnMainThread(() => this.Items.AddRange(itemsToAdd));
			}
			else
			{
				// update what is exist
				var questionsExist = Items.Join(
					questions, vm => vm.Model.Id, // current items
					q => q.Id, (vm, q) => new { OldViewModel = vm, NewQuestion = q }).ToList(); // new questions

				foreach (var item in questionsExist)
				{
					InvokeOnMainThread(() => item.OldViewModel.UpdateModel(item.NewQuestion));
					++updateItemsCount;
				}

				// remove what not exist
				var toRemove = Items.Where(old => !questions.Any(@new => @new.Id == old.Model.Id)).ToList();
				InvokeOnMainThread(() => this.Items.RemoveRange(toRemove));

				// add what not exist
				var toAdd = questions.Where(@new => !Items.Any(old => old.Model.Id == @new.Id))
									 .Select(CreateItemViewModel);

				foreach (EventQuestionViewModel item in toAdd)
				{
					// The place is found on the main thread, after the removals queued above.
					InvokeOnMainThread(() => {
						bool added = false;

						for (int i = 0; i < this.Items.Count; ++i)
						{
							if (Items[i].Model.Timestamp > item.Model.Timestamp)
							{
								this.Items.Insert(i, item);
								added = true;
								break;
							}
						}

						if (!added)
						{
							this.Items.Add(item);
						}
					});

					++addItemsCount;
				}
			}

			NotifyEndUpdate();
			// The counts are of queued updates and insertions; Items.Count is read before every
			// queued main-thread change has necessarily run.
			_logger.Debug("Merged; updated={0}, added={1}, total={2}", updateItemsCount, addItemsCount, Items.Count());
		}

		private void AddQuestion(EventQuestion question)
		{
			_logger.Debug("Adding question: {0}", question.ToString());
			// Adds without an update bracket; callers wrap it in NotifyStartUpdate and
			// NotifyEndUpdate themselves.
			Items.Add(CreateItemViewModel(question));
		}

		private EventQuestionViewModel CreateItemViewModel(EventQuestion model)
		{
			var vm = new EventQuestionViewModel(model, LoggerFactory.Create<EventQuestionViewModel>());
			// Every item view model is wired here to OnQuestionDeleted, which is how deletions
			// reach the cache.
			vm.QuestionDeleted += OnQuestionDeleted;
			return vm;
		}

		/// <summary>
		/// Cancels any running load first. When logged in, the question is built and sent. Without
		/// premoderation it is marked accepted, cached and shown before the server call; with
		/// premoderation, accepted is null and only an alert is shown. When not logged in but
		/// online, the user is sent to log in, and OnAuthorized calls this again with afterLogin
		/// true; offline, an error alert is shown.
		/// </summary>
		private async Task PostQuestion(bool afterLogin = false)
		{
			if (!string.IsNullOrWhiteSpace(NewQuestionMesssage))
			{
				// cancellation point
				CancelQuestionsLoading();

				if (IsLoggedIn)
				{
					var question = CreateQuestion(_authService.UserInfo(_conferenceManager.CurrentConference.Id));

					// may be temporary
					string currentQuestionField = NewQuestionMesssage;

					try
					{
						if (!this.IsPremoderated)
						{
							question.accepted = true;
						
							// always add to cache
							_questionsCache.PerformAction(
								_event.Id,
								cached => cached.Add(question)
							);

							InvokeOnMainThread(() => {
								NotifyStartUpdate();
								NewQuestionMesssage = string.Empty;
								AddQuestion(question);
								NotifyEndUpdate();
							});
						}
						else
						{
							question.accepted = null;

							InvokeOnMainThread(() => 
							{
								NewQuestionMesssage = string.Empty;
								Mvx.Resolve<Events.PlatformBridge.IAlertService>().Show(Strings.Questions_Premoderated, string.Empty);
							});
						}

						// ConfigureAwait(false) makes the code after this run on a thread-pool
						// thread, so QuestionPosted handlers are not guaranteed the main thread.
						await _questionsAccessor.PostQuestionAsync(question).ConfigureAwait(false);
					}
					catch (Exception e)
					{
						InvokeOnMainThread(() => 
						{
							NewQuestionMesssage = currentQuestionField;
							// In the premoderated path the question was never added to Items, so
							// toDelete is null and only the text is restored.
							var toDelete = this.Items.FirstOrDefault(i => i.Model.Equals(question));

							// remove temporary question from UI
							if (toDelete != null)
							{
								NotifyStartUpdate();
								this.Items.Remove(toDelete);

								// also from cache
								_questionsCache.PerformAction(
									_event.Id,
									cached => cached.Remove(question)
								);

								NotifyEndUpdate();
							}
						});

						_logger.Warning("Failed to post question: {0}", e.Message);
						_alertService.Show(Strings.Error, Strings.Error_failedPost);
						return;
					}

					if (QuestionPosted != null)
					{
						QuestionPosted(this, new QuestionPostedEventArgs{ AfterLogin = afterLogin });
					}

					this._analiticsService.TrackQuestionSent(null, _event.Title ?? string.Empty);
				}
				else if (_reachabilityService.InternetConnectionStatus == NetworkStatus.NotReachable)
				{
					_alertService.Show(Strings.Error, Strings.Error_failedPost);
				}
				else
				{
					// Makes the next Init skip its initial fetch once.
					_questionLoaded = true;
					LogIn();
				}
			}
		}

		/// <summary>
		/// Disposes any earlier auth-complete subscription so only one is active before subscribing
		/// again. With "Networking" enabled, login happens on a web page; otherwise AuthViewModel
		/// is opened, tagged with MvxRequestedBy.
		/// </summary>
		private void LogIn()
		{
			UnsubscribeAuthCompleteEvents();

			_authorizedSubscription = _authService.AuthorizationCompleteSubscribe(OnAuthorized);
			_authService.AuthCancelled += OnAuthCancelled;

			if(_componentManager.IsFeatureEnabled("Networking"))
			{
				var url = UriComposer.EventQuestionsLogin(_conferenceManager.CurrentConference).AbsoluteUri;
				var bundle = UniversalWebViewModel.CreateViewModelParametersBundle(url, string.Empty, Strings.Title_firstLogin, WebViewBackAction.Back);
				this.ShowViewModel<UniversalWebViewModel>(bundle);
			}
			else
			{
				var requestedBy = new MvxRequestedBy(MvxRequestedByType.Bookmark, MvxRequestedBy);

				this.ShowViewModel<AuthViewModel>(requestedBy: requestedBy);
			}
		}

		private void OnAuthCancelled(object sender, EventArgs e)
		{
			UnsubscribeAuthCompleteEvents();
			_authService.AuthCancelled -= OnAuthCancelled;
		}

		/// <summary>
		/// The question text "Hi\nthere\tall" becomes "Hi there all". Timestamp is local time,
		/// which the merge uses for insertion order.
		/// </summary>
		private EventQuestion CreateQuestion(IUserInfo userInfo)
		{
			return new EventQuestion
			{
				UserId = _authService.DeviceId,
				UserName = userInfo.Name,
				EventId = _event.Id,
				Question = NewQuestionMesssage.Replace('\n', ' ').Replace('\t', ' '),
				Timestamp = DateTime.Now,
				ConferenceId = _conferenceManager.CurrentConference.Id
			};
		}

		public void UnsubscribeAuthCompleteEvents()
		{
			if (_authorizedSubscription != null) _authorizedSubscription.Dispose();
			_authorizedSubscription = null;
		}

		/// <summary>
		/// Refreshes the login/logout text, then resumes posting the same text with afterLogin
		/// true.
		/// </summary>
		private async void OnAuthorized (object sender, EventArgs args)
		{
			UnsubscribeAuthCompleteEvents();

			// notify UI that state is changed
			RaisePropertyChanged(() => AdditionalText);

			// continue posting question automatically
			await PostQuestion(afterLogin: true);
		}

		private void LoginOrLogout()
		{
			if (IsLoggedIn)
			{
				_confirmationService.ShowConfirmationDialog(LogoutConfirmation);
			}
			else
			{
				LogIn();
			}
		}

		private void LogOut()
		{
			// Subscribes before calling Logout, so a LoggedOut event raised during the call is
			// still caught; OnLoggedOut then unsubscribes itself.
			_authService.LoggedOut += OnLoggedOut;
			_authService.Logout(_conferenceManager.CurrentConference.Id);
		}

		private void OnLoggedOut(object sender, EventArgs e)
		{
			_authService.LoggedOut -= OnLoggedOut;
			RaisePropertyChanged(() => AdditionalText);
		}
	}
}
