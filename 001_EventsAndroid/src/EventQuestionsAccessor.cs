/*
 * Reads, adds and removes event questions in a remote table found through the Mvx locator.
 * Fetching keeps accepted, not-deleted questions of the given event in the current conference and
 * returns null on any failure. Posting and deleting let exceptions reach the caller.
 */
using System;
using System.Threading.Tasks;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.IOC;
using System.Collections.Generic;
using Cirrious.CrossCore;
using System.Linq;
using Events.Android.Azure;
using Events.Services;

namespace Events.Android
{
	[Implementation(Scope = Scope.Singleton)]
	public class EventQuestionsAccessor : IEventQuestionsAccessor
	{
		const string LTAG = "AndroidQuestionsAccessor";

		public const int QuestionsLimit = 1000;

		#region IEventQuestionsAccessor implementation

		async Task<List<EventQuestion>> IEventQuestionsAccessor.FetchAsync (int eventId)
		{
			try {
				var currentConferenceId = Mvx.Resolve<IConferenceManager>().CurrentConference.Id;
				return await Mvx.Resolve<AzureServices>().GetTable<EventQuestion>()
					.Where(q => q.ConferenceId == currentConferenceId && q.EventId == eventId && q.accepted == true && (q.Deleted == null || q.Deleted == false))
					.OrderBy(q => q.__createdAt)
					.Take(QuestionsLimit)
					.ToListAsync();
			} catch (Exception e) {
				Log.Debug (LTAG, "Failed tp fetch question", e.Message);
				return null;
			}
		}


		async Task IEventQuestionsAccessor.PostQuestionAsync (EventQuestion question)
		{
			await Mvx.Resolve<AzureServices> ().GetTable<EventQuestion> ().InsertAsync (question);
		}

		async Task IEventQuestionsAccessor.DeleteQuestionAsync (EventQuestion question)
		{
			await Mvx.Resolve<AzureServices> ().GetTable<EventQuestion> ().DeleteAsync (question);
		}

		#endregion
	}
}
