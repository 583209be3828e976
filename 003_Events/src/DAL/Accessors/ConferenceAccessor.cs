/*
 * Gives access to conferences on two levels: an in-memory map of conference descriptions keyed by
 * id, and ConferenceEntity rows in the database. The rows are read and written through
 * repositories. Each database method opens its own unit of work with CreateSession and disposes
 * it, with the repository, before returning. Writes also run inside a transaction from the update
 * manager, committed after the repository call. Descriptions of prepublished conferences are kept
 * apart from published ones by an id prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data.Domain;
using Events.IOC;
using Events.DAL.Repository;
using Events.Utils;
using Events.Services.ServerConfig;
using Events.Services.Update;
using Events.Data.DTO;
using Events.PlatformBridge;
using Events.AppSettings;
using Cirrious.CrossCore;
using Events.DAL.Accessors.Interface;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Singleton, Lazy = true)]
    sealed class ConferenceAccessor : IConferenceAccessor
    {
        #region Fields
        private const string DatabaseInitializedKey = "Events.DAL.Accessors.ConferenceAccessor#databaseInitialized";

        private readonly Dictionary<string, ConferenceDescription> _descriptionByIdMap = new Dictionary<string, ConferenceDescription>();
        private readonly IRepositoryFactory _repositoryFactory;
        private readonly IAppSettings _appSettings;

        /// <summary>
        /// Resolved from the container on every access instead of being kept in a field.
        /// </summary>
        private IUpdateManager UpdateManager { get { return Mvx.Resolve<IUpdateManager>(); } }

        #endregion

        #region .ctor
        
        public ConferenceAccessor(
			IPreferences preferences, 
            IRepositoryFactory repositoryFactory,
            IAppSettings appSettings)
        {
            _repositoryFactory = repositoryFactory;
            _appSettings = appSettings;
        }

        #endregion
        
        #region Public Methods

        ConferenceDescription IConferenceAccessor.GetDescriptionById(int conferenceId,bool isConferencePrepublished)
        {
            ConferenceDescription desc = null;
            // The map is shared by every caller of this singleton, so reads and writes lock on it.
            lock (_descriptionByIdMap)
            {
				// Example: conference 42 is looked up as "42", or as "pp42" when prepublished; a
				// missing key leaves desc null.
				_descriptionByIdMap.TryGetValue(GetPrefix(isConferencePrepublished) +  conferenceId, out desc);
            }

            return desc;
        }

		void IConferenceAccessor.PutConferenceDescription(ConferenceDescription description, bool isConferencePrepublished)
        {
			var prefixedId = GetPrefix(isConferencePrepublished) + description.Id;

            lock (_descriptionByIdMap)
            {
                // Assigning through the indexer replaces any earlier description under the same
                // prefixed id.
                _descriptionByIdMap[prefixedId] = description;
            }
        }

		List<ConferenceEntity> IConferenceAccessor.GetAllDownloadedConferences()
		{
            using (var session = CreateSession())
            using (var repository = _repositoryFactory.NewRepository<ConferenceEntity>(session))
				return repository.All.ToList();
		}

		void IConferenceAccessor.DeleteConference(ConferenceEntity entity)
		{
            using (var session = CreateSession())
            using (var transaction = UpdateManager.BeginTransaction(session))
            {
                using (var repo = _repositoryFactory.NewRepository<ConferenceEntity>(session))
                    repo.Delete(entity);
                transaction.Commit();
            }
		}

        void IConferenceAccessor.AddOrReplaceConference(ConferenceEntity entity)
        {
            using (var session = CreateSession())
            using (var transaction = UpdateManager.BeginTransaction(session))
            {
                using (var repo = _repositoryFactory.NewRepository<ConferenceEntity>(session))
                    repo.AddOrReplace(entity);
                // The same order as in DeleteConference applies: the repository call first, then
                // Commit.
                transaction.Commit();
            }
        }

		ConferenceEntity IConferenceAccessor.GetById(int conferenceId)
        {
            using (var session = CreateSession())
            using (var repo = _repositoryFactory.NewRepository<ConferenceEntity>(session))
				return repo.All.ToList().FirstOrDefault(c => c.Id == conferenceId);
        }

		bool IConferenceAccessor.Exists(int conferenceId,bool isConferencePrepublished)
        {
            // Looks only in the in-memory description map, not the database.
            return _descriptionByIdMap.ContainsKey(GetPrefix(isConferencePrepublished) + conferenceId);
		}

		uint[] IConferenceAccessor.GetRecentConferencesIds()
		{
			using(var session = CreateSession())
			using(var repo = _repositoryFactory.NewRepository<ConferenceEntity>(session))
				return repo.All.Select(c => (uint)c.Id).ToArray();
		}


        /// <summary>
        /// Список приложений, использующих удаленную базу данных. 
        /// </summary>
        private static readonly ISet<ApplicationKind> _remoteAppKind = new HashSet<ApplicationKind>
                { ApplicationKind.Browser, ApplicationKind.Preview, ApplicationKind.MultiEvent };


        private IUnitOfWork CreateSession()
        {
            // Browser, preview and multi-event apps open the database bound to the current
            // App.Context; every other application kind uses the default unit of work.
            if (_remoteAppKind.Contains(_appSettings.ApplicationKind))
                return _repositoryFactory.NewUnitOfWork((EVContext)App.Context, true);
            else
                return _repositoryFactory.NewUnitOfWork(true);
        }

        private string GetPrefix(bool isConferencePrepublished)
        {
            // Published ids get no prefix, so both kinds share one map without clashing.
            return isConferencePrepublished ? "pp" : string.Empty;
        }

        ConferenceEntity IConferenceAccessor.GetLastOpenedConference()
        {
            using (var session = CreateSession())
            using (var repository = _repositoryFactory.NewRepository<ConferenceEntity>(session))
                return repository.All.OrderByDescending(c => c.OpenTimeUtc).FirstOrDefault();
        }
        #endregion
    }
}
