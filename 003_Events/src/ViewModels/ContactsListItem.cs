/*
 * Wraps a ContactShortEntity for list display and exposes its fields. A lowercase search string is
 * built once at construction. The favorite flag can be flipped by a command; each real change
 * raises FavoriteChanged and then PropertyChanged. UpdateMeeting replaces the entity's meeting and
 * refreshes all bindings, and ShowSelfCommand opens the contact's detail view model.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Events.Domain.Entities;
using Events.Components;

namespace Events.ViewModels
{
	public class ContactsListItem : MvxNavigatingObject, IShowable
	{
		public sealed class FavoriteChangedEventArgs : EventArgs 
		{
			public FavoriteChangedEventArgs(bool isFavorite)
			{
				IsFavorite=isFavorite;
			}

			public bool IsFavorite { get; private set; }
		}

		/// <summary>
		/// Two shared argument instances are reused for every toggle. This works because IsFavorite
		/// has a private setter.
		/// </summary>
		private static readonly FavoriteChangedEventArgs _favoriteChangedTrue=new FavoriteChangedEventArgs(true);
		private static readonly FavoriteChangedEventArgs _favoriteChangedFalse=new FavoriteChangedEventArgs(false);

		public event EventHandler<FavoriteChangedEventArgs> FavoriteChanged; 

		private readonly ContactShortEntity _contact;
		private bool _isFavorite;
		private MvxCommand _toggleFavoriteCommand;

		public ContactsListItem(ContactShortEntity contact, bool isFavorite = false)
		{
			_contact = contact;
			_isFavorite = isFavorite;
			// The term is computed only once, so later changes to the entity's fields are not
			// reflected in it.
			SearchTerm = BuildSearchTerm();
		}

		public int Id
		{
			get { return _contact.Id; }
		}

		public string ThumbnailUrl
		{
			get { return _contact.ThumbnailPath; }
		}

		public string FullName
		{
			// Trim removes the extra space when a name part is missing. A null first name with
			// last name "Lee" gives "Lee".
			get { return string.Format("{0} {1}", FirstName, LastName).Trim(); }
		}

		public string FullNameHtml
		{
			get { return string.Format("{0} <b>{1}</b>", _contact.FirstName, _contact.LastName); }
		}

		public string LastName
		{
			get { return _contact.LastName; }
		}

		public string FirstName
		{
			get { return _contact.FirstName; }
		}

		public string Position
		{
			get { return _contact.Position; }
		}

		public string Company
		{
			get { return _contact.Company; }
		}

		public string Description
		{
			get { return _contact.Description; }
		}

		public string SearchTerm {get; private set;}

		public ContactNetworkingStatus NetworkingStatus
		{
			// A contact without a meeting reports None.
			get { return _contact.Meeting == null ? ContactNetworkingStatus.None : _contact.Meeting.Status; }
		}

		public ICommand ToggleFavoriteCommand
		{
			get
			{
				// The command is created once, on first access, and then reused.
				_toggleFavoriteCommand = _toggleFavoriteCommand ?? new MvxCommand(()=> IsFavorite = !IsFavorite);
				return _toggleFavoriteCommand;
			}
		}

		public bool IsFavorite
		{
			get { return _isFavorite; }
			set
			{
				// Assigning the current value does nothing, so IdStorage receives no duplicate
				// writes. Subscribers hear FavoriteChanged before the property notification.
				if (_isFavorite != value)
				{
					_isFavorite = value;
					var handler = FavoriteChanged;
					if (handler!=null)
						handler(this,_isFavorite?_favoriteChangedTrue:_favoriteChangedFalse);
					RaisePropertyChanged(()=>IsFavorite);
				}
			}
		}

		internal void UpdateMeeting(MeetingEntity meeting)
		{
			// This changes the entity itself. Raising every property refreshes bindings, including
			// NetworkingStatus.
			_contact.Meeting = meeting;
			this.RaiseAllPropertiesChanged();
		}

		public ICommand ShowSelfCommand { get
			{
				// Every read returns a new command instance.
				return new MvxCommand(ShowSelf);
			} 
		}

		private void ShowSelf()
		{
			// Navigation passes a ContactFragment with the contact's Id and marks the request as
			// programmatic from this type.
			base.ShowViewModel<ContactViewModel>(new ContactFragment(_contact.Id), null,new MvxRequestedBy(MvxRequestedByType.Programmatic, GetType().Name));
		}


		private string BuildSearchTerm()
		{
			var builder = new StringBuilder();
			// FullName is never null because it comes from string.Format, so it needs no null
			// check. The parts are joined without separators: "Ann Lee" with company "Corp" gives
			// "ann leecorp".
			builder.Append(FullName.ToLower());
			if (Company != null)
				builder.Append(Company.ToLower());
			if (Position != null)
				builder.Append(Position.ToLower());
			if (Description != null)
				builder.Append(Description.ToLower());
			return builder.ToString();
		}
	}
}
