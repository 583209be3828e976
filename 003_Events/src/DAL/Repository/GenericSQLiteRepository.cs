/*
 * Provides a repository for SQLite tables that keeps the shared identity map in step with the
 * database. Writes update the map first and then the connection taken from the SQLite unit of
 * work. Reads go through Table, which loads the whole table into the map on first use and serves
 * it from memory after that.
 */
using Events.Domain.Entities;
using System.Collections;
using System.Collections.Generic;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using System;
using System.Linq;
using Events.DAL.Repository;
using Events.Services;
using Cirrious.CrossCore;

namespace Events.DAL.Repository
{
	public class GenericSQLiteRepository<T> : IRepository<T>  where T : class, IEntity, new()
	{
		public GenericSQLiteRepository(IUnitOfWork session)
		{
		    // Only an SQLiteUnitOfWork can provide the connection; any other session causes an
		    // ArgumentException.
		    var sqLiteSession = session as SQLiteUnitOfWork;

		    if (sqLiteSession == null)
		    {
		        throw new ArgumentException("Session must be of SQLiteUnitOfWork type");
		    }
			
			Session = sqLiteSession;

			identityMap = Mvx.Resolve<IIdentityMap>();
		}

	    private ISQLiteConnection _realConnection;
		private ISQLiteConnection Connection
		{
			// Fetched from the session on first use, which may open the connection and begin its
			// transaction at that point.
			get { return _realConnection ?? (_realConnection = Session.Connection); }
			set
			{ 
				_realConnection = value;
			}
		}

	    private SQLiteUnitOfWork Session { get; set; }


		public void AddOrReplace(T w)
		{
			identityMap.Add (w);
			// "OR REPLACE" overwrites an existing row that has the same primary key instead of
			// failing.
			Connection.Insert(w, "OR REPLACE", typeof(T));
		}

		public void Add(T w)
		{	
			identityMap.Add (w);
			Connection.Insert(w, typeof(T));
		}

		public void Add(IEnumerable<T> entities)
		{
		    foreach (T entity in entities)
		    {
		        Add(entity);
		    }
		}

		public void Delete(T entity)
		{
			identityMap.Delete (entity);
			Connection.Delete<T>(entity.Id);
		}

		public void Delete(IEnumerable<T> entities)
		{
		    foreach (T entity in entities)
		    {
		        Delete(entity);
		    }
		}
	
		public T FindById(int id)
		{
		    // Checks the cached entity first; on a miss, Table may load the full table into the
		    // map before filtering.
		    T fromMemory = identityMap.Find<T>(id);

		    if (fromMemory == null)
		    {
                fromMemory = Table.Where(e => e.Id == id).FirstOrDefault();
		    }

		    return fromMemory;
		}

		public void Dispose()
		{	
			// Only drops the reference; the session still owns the connection and closes it.
			Connection = null;
		}

		#region IRepository implementation

		public IEnumerable<T> All {
			get {
				return Table;
			}
		}

		public List<T> AllList {
			get { return All.ToList(); }

		}

		public void DeleteAll()
		{
			identityMap.Clear<T> ();
			// The SQL table name comes from the ORM mapping of T, so it follows any table
			// attribute on the entity.
			string tableName = Connection.GetMapping(typeof(T)).TableName;
		    Connection.Execute(string.Format("DELETE FROM {0}", tableName));
		}

		#endregion

		private IEnumerable<T> Table
		{
			get { 
				// The first read stores Connection.Table<T>() in the identity map; later reads
				// return the cached list until the map is cleared.
				return identityMap.GetTable<T> (()=> { return Connection.Table<T>(); });
			}
		}

		private IIdentityMap identityMap;
	}
}
