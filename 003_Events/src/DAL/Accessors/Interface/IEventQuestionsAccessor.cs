/*
 * Fetches an event's questions by event id, and posts or deletes a single question, each as an
 * awaitable task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IEventQuestionsAccessor
    {
        Task<List<EventQuestion>> FetchAsync(int eventId);

        Task PostQuestionAsync (EventQuestion question);

        Task DeleteQuestionAsync(EventQuestion question);
    }
}
