/*
 * Stores pending ratings through the repository layer. Each call opens its own unit of work and
 * repository, and only methods that change data call Save. The constructor reads the whole table
 * once. Add keys on session id: an existing row for that session gets the new rating, otherwise
 * the entity is inserted under a random integer id.
 */
namespace Events.DAL.Accessors
{
    using System.Collections.Generic;
    using System.Linq;

    using Events.DAL.Accessors.Interface;
    using Events.DAL.Repository;
    using Events.Domain.Entities;

    internal class PendingRatingAccessor : IPendingRatingAccessor
    {
        private readonly IRepositoryFactory _factory;
        /// <summary>
        /// One generator per accessor instance, used only for the ids of newly inserted ratings.
        /// </summary>
        private readonly System.Random _random = new System.Random();

        public PendingRatingAccessor(IRepositoryFactory factory)
        {
            _factory = factory;
            // Runs during construction, so creating the accessor already opens a database session.
            InitializeTable();
        }

        private void InitializeTable()
        {
            using (var unitOfWork = _factory.NewUnitOfWork(true))
            {
                using (var repo = _factory.NewRepository<PendingRating>(unitOfWork))
                {
                    // The loaded list is not used further; the method only reads the table and
                    // then saves.
                    var all = repo.All.ToList();
                    
                    unitOfWork.Save();
                }
            }
        }

        List<PendingRating> IPendingRatingAccessor.GetAll()
        {
            using (var unitOfWork = _factory.NewUnitOfWork(true))
            {
                using (var repo = _factory.NewRepository<PendingRating>(unitOfWork))
                {
                    // ToList materializes the rows before the repository and unit of work are
                    // disposed.
                    return repo.All.ToList();
                }
            }
        }

        void IPendingRatingAccessor.Add(PendingRating entity)
        {
            using (var unitOfWork = _factory.NewUnitOfWork(true))
            {
                using (var repo = _factory.NewRepository<PendingRating>(unitOfWork))
                {
                    // Matches on SessionId alone, so one pending rating is kept per session:
                    // adding 4.0 and then 2.5 for session 7 leaves a single row rated 2.5.
                    var item = repo.All.FirstOrDefault(e => e.SessionId == entity.SessionId);
                    if (item != null)
                    {
                        item.Rating = entity.Rating;
                        repo.AddOrReplace(item);
                    }
                    else
                    {
                        // Next() yields a non-negative int below int.MaxValue.
                        entity.Id = _random.Next();
                        repo.Add(entity);
                    }
                    unitOfWork.Save();
                }
            }
        }

        bool IPendingRatingAccessor.Any()
        {
            using (var unitOfWork = _factory.NewUnitOfWork(true))
            {
                using (var repo = _factory.NewRepository<PendingRating>(unitOfWork))
                {
                    return repo.All.Any();
                }
            }
        }

        void IPendingRatingAccessor.Delete(PendingRating entity)
        {
            using (var unitOfWork = _factory.NewUnitOfWork(true))
            {
                using (var repo = _factory.NewRepository<PendingRating>(unitOfWork))
                {
                    repo.Delete(entity);
                    unitOfWork.Save();
                }
            }
        }
    }
}
