/*
 * View model for one favorite session in the favorites list. It exposes the display flags that
 * FavoritesListViewModel sets, a lazily resolved location name, and a rating. Rating goes through
 * the rating service only when the user is logged in to the current conference; after a submit,
 * the stored rating is read back and assigned on the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Events.Domain.Entities;
using Events.Services;
using Events.Services.Login;
using Cirrious.MvvmCross.ViewModels;
using Events.Utils.Reflection;

namespace Events.ViewModels
{
    public class FavoriteReportViewModel: TimeTableItemViewModel
    {
        private string _location = string.Empty;
        private float _rating;
        private MvxCommand<float> _rateCommand;

        public FavoriteReportViewModel(EventShortEntity src)
            : base(src)
        {
            // Every report starts with all flags false; the list view model sets Beginning and End
            // afterwards.
            IntersectionFlags = new IntersectionFlags();
        }

        #region TimeTableItemViewModel implementation

        public override string Title
        {
            get
            {
                return "Favorites";
            }
        }

        #endregion

        #region FavoriteReportViewModel implementation

        public IntersectionFlags IntersectionFlags
        {
            get;
            set;
        }

        public bool ShouldDisplayLocation
        {
            get;
            set;
        }

        public EventShortEntity EventEntity
        {
            get
            {
                return _source as EventShortEntity;
            }
            private set
            {
                _source = value;
                this.EventType = ItemType.Event;
            }           
        }

        public string Location
        {
            get
            {
                // The empty string marks "not yet resolved". If no location is found, it stays
                // empty and the lookup runs again on the next read.
                if(_location == string.Empty)
                {
                    // Picks the location with the lowest Position. On a tie, First takes the
                    // earliest one in list order.
                    var min = _source.LocationList.Where(l => l.Position == _source.LocationList.Min(ll => ll.Position));
                    if(min.Any())
                    {
                        _location = min.First().Name;
                    }
                }
                return this._location;
            }
        }

        public float Rating
        {
            get { return this._rating; }
            set
            {
                _rating = value;
                RaisePropertyChanged(() => Rating);
            }
        }

        public ICommand RateCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                _rateCommand = _rateCommand ?? new MvxCommand<float>(RateThisReport);
                return _rateCommand;
            }
        }

        private void RateThisReport(float rating)
        {
            if (Mvx.Resolve<ILoginService>().IsLoggedIn(Mvx.Resolve<IConferenceManager>().CurrentConference.Id))
            {
                var ratingService = Mvx.Resolve<IRatingService>();
                // The continuation runs whether the submit succeeded or failed, so Rating is
                // refreshed from the service either way.
                ratingService.SubmitRatingAsync(EventEntity.Id, rating).ContinueWith(task => GetRatingAsync());
            }
        }

        private async void GetRatingAsync()
        {
            var ratingService = Mvx.Resolve<IRatingService>();
            float rating = 0;
            if (Mvx.Resolve<ILoginService>().IsLoggedIn(Mvx.Resolve<IConferenceManager>().CurrentConference.Id))
            {
                // A null rating from the service, or a logged-out user, gives 0.
                // ConfigureAwait(false) may resume off the UI thread, so the assignment below is
                // marshalled back.
                rating = ((await ratingService.GetUserRatingAsync(EventEntity.Id).ConfigureAwait(false)) ?? 0);
            }

            InvokeOnMainThread(() => Rating = rating);
        }

        public static FavoriteReportViewModel CreateInstance(EventShortEntity src)
        {
            var result = new FavoriteReportViewModel(src);
            return result;
        }

        #endregion
    }
}
