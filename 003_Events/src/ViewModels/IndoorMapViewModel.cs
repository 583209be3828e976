/*
 * Supplies the indoor map screen with its title and its list of floors.
 */
namespace Events.ViewModels
{
    using System.Collections.Generic;
    using Events.Data;
    using Events.DAL.Accessors.Interface;
    using Events.Domain.Entities;

    public class IndoorMapViewModel : BaseConferenceViewModel
    {
        private readonly IIndoorMapAccessor _accessor;

        public IndoorMapViewModel(IIndoorMapAccessor accessor)
        {
            this._accessor = accessor;
        }

        public override string Title { get { return Strings.Title_indoor_map; } }

        public List<IndoorMapEntity> Floors
        {
            // Each read of Floors queries the accessor again and returns a new list sorted by
            // Order.
            get { return _accessor.GetAll(); }
        }
    }
}
