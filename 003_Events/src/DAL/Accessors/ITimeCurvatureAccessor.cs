/*
 * Reads every stored time-curvature entity as a list.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Accessors
{
    public interface ITimeCurvatureAccessor
    {
        List<TimeCurvatureEntity> All();
    }
}
