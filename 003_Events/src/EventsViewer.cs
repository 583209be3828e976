/*
 * Defines the contexts the app works in: a plain application context and one context per
 * conference. Create caches ConferenceContext instances per conference, so each conference maps to
 * one object. That object's server settings and update URI are then worked out once, on first
 * read. The update URI combines the conference's blob storage folder, a folder for published or
 * preview content, and the app's content version; the sponsors page and BaseUpdatePath are derived
 * from it. ServerSettings reads the conference entity through IConferenceAccessor, so that entity
 * must be stored before either property is first read.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;

using Events.IOC;
using Events.Logging;
using Events.Services.ServerConfig;
using Events.DAL;
using Events.DAL.Accessors.Interface;
using Events.DAL.Repository;
using Events.Core;
using Events.Data.Domain;
using Cirrious.CrossCore;
using Events.AppSettings;
using Events.Utils;

namespace Events
{
	public sealed class EVAppContext: EVContext
	{
		public EVAppContext ()
		{
		}
	}
	
    public sealed class ConferenceContext: EVContext
    {
        #region Constants

        private const string PublishedContentDir = "ru-RU";
        private const string PreviewContentDir = "ru-pp";
        
        #endregion
        
        #region Static Fields
        
        /// <summary>
        /// Keyed by the conference object itself, so lookups use that type's equality.
        /// </summary>
        private static readonly Dictionary <global::Events.Conference.IConference, ConferenceContext> _instances = new Dictionary<global::Events.Conference.IConference, ConferenceContext>();
		/// <summary>
		/// These lockers are static, so every context shares them while computing its lazy values.
		/// </summary>
		private static readonly object _serverSettingsLocker = new object();
		private static readonly object _updateUriLocker = new object();
        
        #endregion
        
        #region Fields
        
        private readonly global::Events.Conference.IConference _conference;
        private readonly IAppSettings _appSettings = Cirrious.CrossCore.Mvx.Resolve<IAppSettings>();
		private ServerSettings _serverSettings;

		private Uri _updateUri;
        
        #endregion
        
        #region .ctor
        
        /// <summary>
        /// The constructor is private so that instances come only from Create and stay one per
        /// conference.
        /// </summary>
        private ConferenceContext (global::Events.Conference.IConference conference)
        {
            if(conference == null)
                throw new ArgumentNullException("conference");
            
            _conference = conference;
        }

        /// <summary>
        /// Фабричный метод, создает и кеширует экземпляры ConferenceContext в зависимости от конференции.
        /// Для одной и той же конференции будут возвращены один и тот же экземпляр ConferenceContext
        /// </summary>
        public static ConferenceContext Create(global::Events.Conference.IConference conference)
        {
            ConferenceContext context = null;
            if(!_instances.TryGetValue(conference, out context))
            {
                lock(_instances)
                {
                    // The check is repeated under the lock so that two threads that both missed
                    // above do not both add the same conference, which Dictionary.Add would
                    // reject.
                    if(!_instances.TryGetValue(conference, out context))
                    {
                        context = new ConferenceContext(conference);
                        _instances.Add(conference, context);
                    }
                }
            }
            
            return context;
        }
        
        #endregion
        
        #region Properties
        
        public int ConferenceId { get { return _conference.Id; } }
        
            
        
        #endregion
        #region Overrides of EVContext

        public override string Id
        {
            // The conference id as text; it also names the event-{id} blob folder.
            get { return ConferenceId.ToString(); }
        }

        public override string Root
        {
            // Conference files live in a subfolder of AppRoot named after the id, for example
            // AppRoot/42.
            get { return _fileStore.PathCombine(this.AppRoot, _conference.Id.ToString()); }
        }
        #endregion
        

        /// <summary>
        /// The sponsors page published with the conference's content.
        /// </summary>
        public Uri GetSponsorUrl()
        {
            // Example: BlobStorageUri/event-42/ru-RU/<ContentVersion>/sponsors.html for published
            // content.
            return UpdateUri.AppendPath("sponsors.html");
        }

        [Obsolete("Use UpdateUri")]
        public string BaseUpdatePath {
            get { return UpdateUri.AbsoluteUri; }
        }
        
        public global::Events.Conference.IConference Conference { get { return _conference; } }

		public ServerSettings ServerSettings {
			get 
			{
				if (_serverSettings == null) 
				{
					lock (_serverSettingsLocker)
					{
						if (_serverSettings == null)
						{
							var conferenceAccessor = Cirrious.CrossCore.Mvx.Resolve<IConferenceAccessor>();
							var conferenceEntity = conferenceAccessor.GetById(ConferenceId);
							// The server mode comes from the stored conference; GetById returns
							// null when that conference is not in the database.
							_serverSettings = ServerSettings.Create(conferenceEntity.ServerMode);
						}
					}
				}
				
				return _serverSettings;
			}
		}

		public Uri UpdateUri {
			get 
			{
				if (_updateUri == null) 
				{
					lock (_updateUriLocker)
					{
						if (_updateUri == null) 
						{
                            // Example: for conference 42 this is BlobStorageUri/event-42.
                            var conferenceRootUri = ServerSettings.BlobStorageUri.WithPathFormat("event-{0}", this.Id);
                           
                            string versionRoot;
                            // Определение типа версии контента. Контент может быть опубликованным и превью.  
                            if (_appSettings.ApplicationKind == ApplicationKind.Preview)
                            {
                                // In the preview app, each conference's own IsPreview flag chooses
                                // the folder; other apps follow the global IsPreviewMode setting.
                                var isConferencePreview =
                                    Mvx.Resolve<IConferenceAccessor>().GetById(this.ConferenceId).IsPreview;
                                versionRoot = isConferencePreview ? PreviewContentDir : PublishedContentDir;
                            }
                            else
                                versionRoot = _appSettings.IsPreviewMode ? PreviewContentDir : PublishedContentDir;
                            
                            // Example: BlobStorageUri/event-42/ru-pp/<ContentVersion> for preview
                            // content.
                            _updateUri = conferenceRootUri.AppendPath(versionRoot).AppendPath(_appSettings.ContentVersion);
						}
					}
				}
				
				return _updateUri;
			}
		}
    }
}
