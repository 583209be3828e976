/*
 * Push notification contract: register a list of tags, add or remove single tags, and set a device
 * token of any type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Events.Services
{
    public interface IPushNotificationService
    {
        Task RegisterTags(List<string> tags);

        Task AddTag(string tag);

        Task RemoveTag(string tag);

        void SetToken(object token);
    }
}
