/*
 * Initializes at startup, or asynchronously for a given conference.
 */
using System.Threading.Tasks;
using Events.Conference;

namespace Events.Services
{
    public interface IConferenceInitializer
    {
        void InitializeOnStartup();

        Task Initialize(IConference conference);
    }
}
