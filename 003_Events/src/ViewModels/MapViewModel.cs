/*
 * Provides the map screen's title and its points, read from the map point accessor.
 */
using System.Collections.Generic;
using Events.Domain;
using Events.Domain.Entities;
using Events.DAL.Accessors.Interface;

namespace Events.ViewModels
{
    public class MapViewModel : BaseConferenceViewModel
    {
        private readonly IMapPointAccessor _pointsAccessor;

        public MapViewModel(
            IMapPointAccessor pointsAccessor)
        {
            _pointsAccessor = pointsAccessor;
        }

        public List<MapPointEntity> MapPoints
        {
            get
            {
                // Each get queries the accessor again and returns a new list rather than a cached
                // one.
                return _pointsAccessor.GetAll();
            }
        }

        /// <summary>
        /// Same localized title that MapComponent falls back to.
        /// </summary>
        public override string Title { get { return Strings.Title_map; } }
    }
}
