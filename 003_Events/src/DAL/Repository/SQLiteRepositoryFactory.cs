/*
 * Creates SQLite repositories and units of work. Repositories are created either generically or
 * from a runtime Type via reflection. A unit of work is created either for the current conference
 * or for a given context.
 */
using Events.Domain.Entities;
using System;
using Events.Services;
using Events.IOC;

namespace Events.DAL.Repository
{
    /// <summary>
    /// Prototype scope gives each resolve its own factory.
    /// </summary>
    [Implementation (Scope = Scope.Prototype)]
    public class SQLiteRepositoryFactory : IRepositoryFactory
    {
        public SQLiteRepositoryFactory()
        {
        }

		/// <summary>
		/// Closes GenericSQLiteRepository&lt;&gt; over a Type known only at runtime. A constructor
		/// exception arrives wrapped in TargetInvocationException.
		/// </summary>
		public IDisposable NewRepository(IUnitOfWork session, Type type)
        {
			var genericTypeDefinition = typeof(GenericSQLiteRepository<>).MakeGenericType(new Type[] { type });
			return Activator.CreateInstance(genericTypeDefinition, new object[] { session }) as IDisposable;
        }


		public IRepository<I> NewRepository <I> (IUnitOfWork session) where I : class, IEntity, new()
        {
            return new GenericSQLiteRepository<I>(session);
        }

		public IUnitOfWork NewUnitOfWork(bool createTransaction = true)
		{
			// This overload uses the current conference's context, resolved when the unit of work
			// is built.
			return new SQLiteUnitOfWork(createTransaction: createTransaction);
		}

        public IUnitOfWork NewUnitOfWork(EVContext context, bool runTransaction = true)
        {
            return new SQLiteUnitOfWork(context, runTransaction);
        }
    }
}
