/*
 * Sends session ratings through a remote accessor and keeps local copies of each user rating and
 * of each fetched total. A submit that fails with a WebException queues a PendingRating and starts
 * a timer that flushes the queue at once and then every minute. The queue is also flushed whenever
 * the network becomes reachable. Sent pending ratings are removed from the queue, and the timer
 * field is guarded by a lock.
 */
namespace Events.Services
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;

    using Events.Core.PCL40;
    using Events.DAL.Accessors.Interface;
    using Events.Data.Domain.Entities;
    using Events.Domain.Entities;
    using Events.IOC;
    using Events.Logging;
    using Events.Net.Reachability;
    using Events.Services;
    using Events.Services.Login;

    using Newtonsoft.Json;

    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    internal sealed class RatingService : IRatingService
    {
        #region Fields

        private readonly ILogger _logger;

        private readonly ISessionRatingAccessor _sessionRatingAccessor;

        private readonly IPendingRatingAccessor _pendingRatingAccessor;

        private readonly INetworkReachability _reachabilityService;

        private readonly ILoginService _authService;

        /// <summary>
        /// Local ratings given by this user, keyed by session id; GetUserRatingAsync reads them
        /// without a network call.
        /// </summary>
        private readonly RatingStorage _userRatingStorage;

        /// <summary>
        /// Last known server totals, so GetTotalRatingAsync can still answer when the server
        /// returns nothing.
        /// </summary>
        private readonly RatingStorage _calculatedRatingStorage;

        private PCLTimer _timer;

        private readonly object _sync = new object();

        #endregion

        #region Constructors and Destructors

        public RatingService(ISessionRatingAccessor sessionRatingAccessor, ILoginService authService,
                             ILogger logger, IPendingRatingAccessor pendingRatingAccessor, 
                             INetworkReachability reachabilityService)
        {
            _logger = logger;
            _sessionRatingAccessor = sessionRatingAccessor;
            _authService = authService;
            _pendingRatingAccessor = pendingRatingAccessor;
            _reachabilityService = reachabilityService;

            // Attached in the constructor and not removed anywhere in this class.
            _reachabilityService.ReachabilityChanged += OnReachabilityChanged;
            _userRatingStorage = new RatingStorage("RatingStorageKey");
            _calculatedRatingStorage = new RatingStorage("CalculatedRatingStorageKey");
        }

        #endregion

        #region Public Methods and Operators

        public Task StartAsync()
        {
            return Task.Run(() =>
            {     
                // Starts the retry timer even when nothing is queued; its first tick then finds an
                // empty list.
                SchedulePendingRating();
            });
        }

        private string CurrentUserId
        { 
            get
            {
                return _authService.DeviceId;
            }
        }

        public async Task SubmitRatingAsync(int reportId, float rating)
        {
            var userRating = new SessionRating
            {
                UserId = CurrentUserId,
                SessionId = reportId,
                Rating = rating
            };

            try
            {
                // Saved locally before sending, so GetUserRatingAsync returns the rating even if
                // the send fails.
                _userRatingStorage.SaveRating(reportId, rating);
                _logger.Debug("SubmitRatingAsync: {0}", userRating);
                await _sessionRatingAccessor.SaveOrUpdateAsync(userRating).ConfigureAwait(false);
            }
            catch (WebException exp)
            {
                _logger.Warning("Failed to send rating: {0}", exp.Message);

                _pendingRatingAccessor.Add(PendingRating.CreateFromRating(userRating));
                SchedulePendingRating();
            }
            
        }

        public async Task<float?> GetUserRatingAsync(int reportId)
        {
            // Reads local storage synchronously; no network call and no await.
            return _userRatingStorage.GetRating(reportId);
        }

        public async Task<float?> GetTotalRatingAsync(int reportId)
        {
            // When the server yields null, the previously cached total is returned, or null if
            // there is none.
            var calculeteRating = await _sessionRatingAccessor.GetCalculatedRating(reportId).ConfigureAwait(false);
            if (calculeteRating != null)
            {
                _calculatedRatingStorage.SaveRating(reportId, calculeteRating.Rating);
            }

            return _calculatedRatingStorage.GetRating(reportId);
        }

        private void SchedulePendingRating()
        {
            _logger.Debug("Schedule rating service");
            // Once created, the timer is never cleared here, so later calls only log while it
            // keeps firing every minute.
            if (Timer == null)
            {
                _logger.Debug("Schedule: start pending ratings for 1 minute");
                Timer = new PCLTimer(async (state) =>
                {
                    await SendPendingRatingsAsync().ConfigureAwait(false);
                }, null, TimeSpan.FromSeconds(0), TimeSpan.FromMinutes(1));
            }
            else
            {
                _logger.Debug("Task already scheduled");
            }
        }

        private PCLTimer Timer
        {
            get
            {
                lock (_sync)
                {
                    return _timer;
                }
            }
            set
            {
                lock (_sync)
                {
                    // Replacing the timer disposes the old one, so only one stays active.
                    if (_timer != value)
                    {
                        if(_timer != null) _timer.Dispose();
                        _timer = value;
                    }
                }
            }
        }

        private async void OnReachabilityChanged(object sender, EventArgs e)
        {
            // Only a change to Reachable triggers a flush; other status changes are ignored.
            if(_reachabilityService.InternetConnectionStatus == NetworkStatus.Reachable)
            {
                _logger.Debug("Network is reachable");
                await SendPendingRatingsAsync().ConfigureAwait(false);
            }
        }

        #endregion

        private async Task<bool> SendPendingRatingsAsync()
        {
            var result = false;
            // The loop walks its own list while Delete changes the stored queue.
            var list = new List<PendingRating>(_pendingRatingAccessor.GetAll());

            foreach (var rating in list)
            {
                // Ratings are sent one at a time in stored order. A failure leaves that rating
                // queued and moves on to the next.
                var isSent = await SendPendingRatingAsync(rating).ConfigureAwait(false);
                if (isSent)
                {
                    _pendingRatingAccessor.Delete(rating);
                    result = true;
                }
            }

            // True if at least one rating was sent; the callers here ignore it.
            return result;
        }

        private async Task<bool> SendPendingRatingAsync(PendingRating rating)
        {
            try
            {
                _logger.Debug("Sending {0}", rating);
                var userRating = new SessionRating
                    {
                        UserId = rating.UserId, 
                        SessionId = rating.SessionId, 
                        Rating = rating.Rating
                    };

                await _sessionRatingAccessor.SaveOrUpdateAsync(userRating).ConfigureAwait(false);
                _logger.Debug("Successfully sended pending rating {0}", rating);
                return true;
            }
            catch(Exception exp)
            {
                // Any exception counts as not sent, so the rating stays in the queue for the next
                // flush.
                _logger.Warning("Failed to send pending rating: {0}; Exception: {1}", rating, exp.Message);
                return false;
            }
        }
    }
}
