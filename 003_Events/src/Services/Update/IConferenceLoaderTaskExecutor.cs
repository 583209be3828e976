/*
 * Exposes a TaskFactory for scheduling conference loader tasks.
 */
using System.Threading.Tasks;

namespace Events.Services.Update
{
    public interface IConferenceLoaderTaskExecutor
    {
        TaskFactory TaskFactory { get; }
    }
}
