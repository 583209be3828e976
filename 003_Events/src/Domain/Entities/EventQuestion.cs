/*
 * Holds one user-submitted question tied to an event, with an optional conference id, the author's
 * details, a like count and moderation flags. Sanitize prepares an incoming question and reports
 * whether it can be kept. Update copies the editable fields over from another instance.
 */
using System;
using Events.Data.Domain;

namespace Events.Domain.Entities
{
	public class EventQuestion
	{
		public EventQuestion ()
		{
		}

		public string Id { get; set; }
		public int EventId { get; set; }
		public int? ConferenceId { get; set; }
		public DateTime Timestamp { get; set; }

		public DateTime __createdAt { get; set; }

		public string UserId { get; set; }
		public string UserName { get; set; }
		public string UserThumbnailUrl { get; set; }
		public int LikeCount { get; set;}
		public bool? accepted { get; set;}
		public bool? Deleted { get; set;}

		public string Question { get; set; }

		/// <summary>
		/// Clears Id, resets LikeCount to zero and turns a null thumbnail into an empty string,
		/// then returns true only when both Question and UserName are non-empty.
		/// </summary>
		public bool Sanitize()
		{
			UserThumbnailUrl = UserThumbnailUrl ?? string.Empty;
			LikeCount = 0;
			Id = null;

			return Question != null && Question.Length > 0 &&
				UserName != null && UserName.Length > 0;
		}

		/// <summary>
		/// ConferenceId, accepted, Deleted, Id and __createdAt are not copied and keep their
		/// current values.
		/// </summary>
		internal void Update (EventQuestion other)
		{
			EventId = other.EventId;
			Question = other.Question;
			Timestamp = other.Timestamp;
			UserId = other.UserId;
			UserName = other.UserName;
			UserThumbnailUrl = other.UserThumbnailUrl;
			LikeCount = other.LikeCount;
		}

		public override string ToString ()
		{
			return string.Format("[EventQuestion: Id={0}, EventId={1}, Question={2}, ConferenceId={3}]", Id, EventId, Question, ConferenceId);
		}

		public enum UserType
		{
			None,
			Facebook,
			Twitter
		}
	}
}
