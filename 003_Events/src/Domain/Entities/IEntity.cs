/*
 * Gives every entity a settable integer id.
 */
namespace Events.Domain.Entities
{
    public interface IEntity
    {
        int Id { get;set; }
    }
}
