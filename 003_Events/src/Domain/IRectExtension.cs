/*
 * Maps a scheduled event's measurements to a node rectangle.
 */
using Events.Domain.Entities;

namespace Events.Domain
{
    public interface IRectExtension
    {
        NodeRect FromModel(IScheduledEvent measurable);
    }
}
