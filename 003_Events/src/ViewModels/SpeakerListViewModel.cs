/*
 * Lists the conference's contacts filtered down to speakers, with a title taken from the current
 * conference's speakers component.
 */
using System;
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Events.Utils;
using Events.Components;
using Events.Components.Impl;
using Events.Conference;
using Events.Domain.Entities;
using Events.Logging;
using Cirrious.MvvmCross.ViewModels;
using Events.DAL;
using Events.DAL.Accessors.Interface;

namespace Events.ViewModels
{
	public class SpeakerListViewModel : BaseContactListViewModel
	{
		public SpeakerListViewModel(IContactAccessor contactAccessor, IMeetingAccessor meetingAccessor, NotificationCenter notificationCenter, Events.PlatformBridge.IPreferences preferences, IConference conference) :
			base(new ContactListDataProvider(contactAccessor, true), meetingAccessor, notificationCenter, preferences, conference)
		{
		}

		public override string Title 
		{ 
			get 
			{ 
				// Uses the component's DisplayName when one is set, and the localized default
				// title when the component is missing or its name is empty.
				var comp = Mvx.GetSingleton<IConferenceManager>().CurrentConference.Settings.GetComponent(typeof(SpeakersComponent)) as SpeakersComponent;
				if(comp != null)
					return string.IsNullOrEmpty(comp.DisplayName) ? Strings.Title_speakers : comp.DisplayName;
				return Strings.Title_speakers;
			} 
		}

		protected override Func<ContactShortEntity, bool> GetContactsFilterPredicate()
		{
			// Only contacts whose Role is Speaker pass the base class's filter.
			return (c) => c.Role == ContactShortEntity.ContactRole.Speaker;
		}
	}
}
