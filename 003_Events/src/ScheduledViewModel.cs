/*
 * Represents one slot of a schedule grid as a bindable view model, holding layout fields, display
 * text, colors and a favorite flag that stays in step with the conference's id storage. The
 * constructor subscribes to favorites-changed notifications, filtered to this item's id and
 * conference. The toggle command writes to that storage and reports the change to analytics.
 * Opening the details screen is allowed only when the id resolves to an existing session.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using Events.DAL;
using Events.ViewModels;
using System.Collections.Generic;
using Events.Domain.Entities;
using Events.Data.Domain;
using Events.Utils;
using Events.Conference;

namespace Events
{
	public class ScheduledViewModel : MvxViewModel,
									  IScheduledEvent
	{
		private readonly IConference _currentConference;

		public EventStyle Type;

		public ScheduledViewModel (IConference currentConference)
		{
			Type = EventStyle.None;
			_currentConference = currentConference;
			ViewState = ViewState.NotVisible;
			IsFavorite = false;

			// The filter (third argument) passes only when the sender is this conference's
			// IdStorage, Id is set and the payload's FavoriteId equals Id. The handler then
			// re-reads the flag from storage, so changes made on other screens update this cell.
			Cirrious.CrossCore.Mvx.Resolve<NotificationCenter> ().AddObserverForNotification (
				StandartNotificationsList.FavoritesHasChanged,
				(sender, e) =>
				{
					var storage = (IdStorage)sender;
					IsFavorite = storage.ContainsIdForKey(Id.Value, IdStorageKeys.FavoriteKey);
					RaisePropertyChanged (() => IsFavorite);
				},
				(sender, e) =>
				{
					var storage = sender as IdStorage;
					return currentConference.IdStorage == storage &&	
						Id.HasValue &&
						(int)e.UserInfo [StandartNotificationKeys.FavoriteId] == Id.Value;
				});
		}

		public int X {get;set;}
		public int Width {get;set;}
		public int Y {get;set;}
		public int Minutes {get;set;}
		public string Color {get;set;}
		public object NativeColorObject {get;set;}
		public object HighlightedColor {get;set;}
		public int? Id {get;set;}
		public ViewState ViewState { get; set; }
		public object View {get;set;}
		public string Time {get;set;}
		public string Title {get;set;}

		public List<ContactEntity> Speakers {get;set;}
		public  bool HasSpeakers { get { return Speakers != null && Speakers.Count > 0; } } 
		public string Image {get; set;}
		public string Icon {get;set;}
		public RemoteFile? ImageFile {get;set;}

		public bool IsFavorite {get;set;}

		public ICommand ShowSelfCommand
		{
			get
			{
				// A new command is built on every get, and CanShowSelf is evaluated against the Id
				// current at that time.
				return new MvxCommand (ShowSelf, CanShowSelf);
			}
		}

		public ICommand ToggleFavoriteCommand
		{
			get
			{
				return new MvxCommand (ToggleFavorite, CanToggleFavorite);
			}
		}

		public bool IsEventLast { get; set; }

		bool CanToggleFavorite()
		{
			// Only session events with an id can be marked as favorites.
			return Id.HasValue && Type == EventStyle.SessionEvent;
		}

		void ToggleFavorite()
		{
			// The flipped local flag decides whether the id is added to or removed from the
			// FavoriteKey set. Id.Value relies on CanToggleFavorite having checked HasValue.
			IsFavorite = !IsFavorite;

			if (IsFavorite)
			{
				_currentConference.IdStorage
								  .AddIdForKey (Id.Value, IdStorageKeys.FavoriteKey);

				Cirrious.CrossCore.Mvx.Resolve<Analytics.IAnalyticsService>()
					.TrackFavoriteMarkedEvent("From Schedule", Title);
			}
			else
			{
				_currentConference.IdStorage
								  .RemoveIdForKey (Id.Value, IdStorageKeys.FavoriteKey);

				Cirrious.CrossCore.Mvx.Resolve<Analytics.IAnalyticsService>()
					.TrackFavoriteRemovedEvent("From Schedule", Title);
			}
			RaisePropertyChanged (() => IsFavorite);
		}

		bool CanShowSelf()
		{
			return Id.HasValue &&
				Cirrious.CrossCore.Mvx.Resolve<ISessionsAccessor> ().CheckExists (Id.Value);
		}
 
		void ShowSelf()
		{
			// Passes the id as eventId to the details view model and records the request as a user
			// action.
			ShowViewModel<TimeTableItemViewModel> (new { eventId = Id.Value }, null, MvxRequestedBy.UserAction);

			Cirrious.CrossCore.Mvx.Resolve<Analytics.IAnalyticsService>()
				.TrackSessionDetailsViewedEvent("From Schedule", Title);
		}

		public override string ToString ()
		{
			return string.Format ("[{0}: <Type={1}, Title=\"{2}\">]", base.GetType ().Name,
				Type, Title ?? "null");
		}
	}
}
