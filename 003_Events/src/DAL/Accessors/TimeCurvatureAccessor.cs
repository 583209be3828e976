/*
 * Lists every time curvature entity through the generic accessor base.
 */
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.IOC;
using System.Collections.Generic;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed class TimeCurvatureAccessor : GenericAbstractAccessor<TimeCurvatureEntity>, ITimeCurvatureAccessor
    {
        public TimeCurvatureAccessor(IRepositoryFactory repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public List<TimeCurvatureEntity> All()
        {
            // The callback passed to InvokeInSessionScope reads AllList from the repository it
            // receives.
            return InvokeInSessionScope(rep => rep.AllList);
        }
    }
}
