/*
 * Backs one document entry: it either downloads the file into a "Documents" folder under the file
 * store's native path or opens it if the final file is already there. A download writes to a
 * temporary file named after the document's unique name plus ".tmp". On completion, that file is
 * copied to the final name, deleted, and the result is opened unless the view has left the screen.
 * Each task is saved with the download factory under a key built from the URL and temp path, so a
 * later instance for the same document can adopt a running task. A static owner map keeps only one
 * view model subscribed to each task, and property setters raise their change notifications
 * through InvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.Domain.Entities;
using Events.Logging;
using Events.Services;
using Events.Services.Download;
using Events.Utility;

namespace Events.ViewModels
{
	public partial class DocumentViewModel :BaseConferenceViewModel
	{
		protected readonly IAnalyticsService _analiticsService = Mvx.Resolve<IAnalyticsService>();
		private readonly ILogger _logger;
		/// <summary>
		/// Formatted with the document's file extension to name the thumbnail icon, so an extension
		/// of "pdf" gives "ic_files_pdf".
		/// </summary>
		private const string IconByExtensionTemplate = "ic_files_{0}";

		protected readonly IDownloadTaskFactory _downloadTaskFactory = Mvx.Resolve<IDownloadTaskFactory>();
		protected readonly IMvxFileStore _fileStore = Mvx.Resolve<IMvxFileStore>();
		protected readonly IFileOpenService _fileOpenService = Mvx.Resolve<IFileOpenService>();
		
		public DocumentViewModel (DocumentEntity model)
		{
			_logger = LoggerFactory.Create(typeof(DocumentViewModel) + "(" + model.Name + ")");
			_model = model;
			// A unique name of "a1" gives "a1.tmp", which lives beside the final file in the same
			// folder.
			_tmpFileName = string.Format( "{0}.tmp", _model.UniqueName );
			_nativePath = _fileStore.NativePath( "Documents" );
			// Must run last, because it relies on _tmpFileName and _nativePath already being set.
			InitCurrentFileState();
		}

		public event EventHandler DownloadFailed;
		/// <summary>
		/// StartDownloadingOrShowDocument and InitCurrentFileState must build the key identically,
		/// or a saved task will not be found again.
		/// </summary>
		private const string keySaveFormat = "{0}#$%{1}";

		private readonly string _nativePath;
		private readonly string _tmpFileName;

		private bool IsTmpFileExists{
			get{
				return _fileStore.Exists( FullPath( _tmpFileName ) );
			}
		}


		protected readonly DocumentEntity _model;

		/// <summary>
		/// True only while StartDownloadingOrShowDocument runs; NotLocked reads it as the
		/// CanExecute of OnClick.
		/// </summary>
		private volatile bool _clickActionLocked;
		private IDownloadAsyncTask _currentTask;
		bool _inProgress;
		volatile bool _cancelInProgress;
		int _progress;
		volatile bool _showCancel;
		bool goneFromScreen;

		/// <summary>
		/// Starts a download when the file is neither downloaded nor downloading, and opens it when
		/// it is downloaded; a click during a running download does nothing.
		/// </summary>
		public virtual void StartDownloadingOrShowDocument(){
			_clickActionLocked = true;
			try{
				if (!IsDownloaded && !InProgress)
				{   
					_analiticsService.TrackDocumentDownloadStartedEvent(_model.Name ?? string.Empty);
					EnsureDocumentsFolderExists ();
					var tmpPath = FullPath( _tmpFileName );
					var task = _downloadTaskFactory.CreateTask( UrlPath, tmpPath );
					// Saving the task lets a new instance built for the same document find and
					// adopt it in InitCurrentFileState.
					_downloadTaskFactory.Save( string.Format( keySaveFormat, UrlPath, tmpPath ), task );
					SetDownloadAsyncTask( task );
				}
				else if (IsDownloaded)
				{
					_analiticsService.TrackDocumentOpenedEvent(_model.Name ?? string.Empty);
					_fileOpenService.OpenFile( FullPath( _model.UniqueName ), _model.Name );
				}
			}
			finally{
				_clickActionLocked = false;
			}

		}

		public void EnsureDocumentsFolderExists(){
			// The lock object is static, so every instance serializes folder creation on the same
			// lock.
			lock (_folderLock) {
				_fileStore.EnsureFolderExists( _nativePath );
			}
		}

		private static readonly object _folderLock = new object();

		/// <summary>
		/// A saved task that is still running is adopted; otherwise a leftover temp file is treated
		/// as an unfinished download and deleted.
		/// </summary>
		private void InitCurrentFileState()
		{
			var tmpPath = FullPath( _tmpFileName );
			var savedtask = _downloadTaskFactory.GetSaved( string.Format( keySaveFormat,UrlPath, tmpPath ) );
			if (savedtask != null && savedtask.InProgress) 
			{
				_logger.Info("Init: Set saved DownloadAsyncTask");
				SetDownloadAsyncTask( savedtask );
			}
			else if (IsTmpFileExists) 
			{
				_logger.Info("Init: RemoveTemporaryFiles");
				RemoveTemporaryFiles();
			}
		}

		/// <summary>
		/// The view model currently subscribed to each running task, so only one handles its events.
		/// </summary>
		private static readonly Dictionary<IDownloadAsyncTask, DocumentViewModel> _taskOwners = new Dictionary<IDownloadAsyncTask, DocumentViewModel>();

		/// <summary>
		/// Moves ownership of the task to this instance so that only one view model handles its
		/// events. StartAsync is called only when the task is not already running, so an adopted
		/// task continues instead of restarting.
		/// </summary>
		private void SetDownloadAsyncTask(IDownloadAsyncTask task)
		{
			_currentTask = task;
			lock (_taskOwners) {
				DocumentViewModel previous;
				if (_taskOwners.TryGetValue( task, out previous ) && previous != this) {
					// Unsubscribe takes the same lock again, which Monitor allows on the same
					// thread, and removes the map entry because the previous instance is still its
					// owner.
					previous.Unsubscribe( task );
				}
				_taskOwners[task] = this;
			}
			Subscribe( _currentTask );
			InProgress = true;
			ShowCancel = true;
			CancelInProgress = false ;
			if (!_currentTask.InProgress) 
			{
				_currentTask.StartAsync( );
			}
		}

		private bool NotLocked(){
			return !_clickActionLocked;
		}

		private void Cancel(){
			_analiticsService.TrackDocumentDownloadCancelledEvent(_model.Name ?? string.Empty);
			_logger.Info( "Cancel requested" );
			Progress = 0;
			ShowCancel = false;
			CancelInProgress = true;
			// The Canceled handler is attached before Cancel is called so the event cannot fire
			// before anyone listens.
			_currentTask.Canceled += OnTaskCanceled;
			_currentTask.Cancel(); 
		}

		private bool CanCancel(){
			// A cancel counts as pending from the click until OnTaskCanceled clears the flag, so
			// the command stays disabled during that time.
			return _currentTask != null && !CancelInProgress;
		}

		private string FullPath(string fileName)
		{
			return _fileStore.PathCombine( _nativePath, fileName );
		}

		private void Subscribe(IDownloadAsyncTask task){
			task.Complete += OnDownloadComplete;
			task.Failed += OnDownloadFailed;
			task.ProgressChanged += OnDownloadProgressChanged;
		}

		private void Unsubscribe(IDownloadAsyncTask task){
			lock (_taskOwners) {
				DocumentViewModel owner;
				// The entry is removed only when this instance owns it, so unsubscribing a former
				// owner never drops a newer owner's registration.
				if (_taskOwners.TryGetValue( task, out owner ) && owner == this) {
					_taskOwners.Remove( task );
				}
			}
			task.Complete -= OnDownloadComplete;
			task.Failed -= OnDownloadFailed;
			task.ProgressChanged -= OnDownloadProgressChanged;
		}

		private void OnDownloadProgressChanged(object sender, DownloadProgressEventArgs e)
		{
			var task = sender as IDownloadAsyncTask;
			// The percentage comes from downloaded bytes over the task's file size: 512 of 2048
			// bytes gives 25.
			var prc = ((float)e.DownloadedSize / (float)(task.FileSize)) * 100f;
			Progress = (int)prc;
		}

		private void OnDownloadFailed(object sender, Events.Services.Download.ErrorEventArgs e)
		{
			InProgress = false;
			ShowCancel = false;
			CancelInProgress = false;
			Unsubscribe( sender as IDownloadAsyncTask );
			RemoveTemporaryFiles();
			// The handler is copied to a local before the null check so that a concurrent
			// unsubscribe cannot clear it between the check and the call.
			var handler = DownloadFailed;
			if (handler != null) {
				handler( this, EventArgs.Empty);	
			}
			_logger.Error("Download failed! Exception: " + e.GetException());
		}

		/// <summary>
		/// The cancelled task is let go, and what it had downloaded is removed.
		/// </summary>
		private void OnTaskCanceled(object sender, EventArgs e)
		{
			var task = sender as IDownloadAsyncTask;
			task.Canceled -= OnTaskCanceled;
			Unsubscribe( task );
			_currentTask = null;
			InProgress = false;
			CancelInProgress = false;
			RemoveTemporaryFiles();
			_logger.Info("Download canceled");
		}

		private void RemoveTemporaryFiles(){
			var path = FullPath( _tmpFileName );
			if (_fileStore.Exists( path )) {
				_fileStore.DeleteFile( path );
				_logger.Debug(string.Format("Removed temp file: {0}", path));
			} else {
				_logger.Debug(string.Format("Temporary file {0} not found!", path));
			}
		}

		private void OnDownloadComplete(object sender, EventArgs e)
		{
			// Detaching first means no later progress or failure events from this task reach this
			// instance.
			Unsubscribe( sender as IDownloadAsyncTask );
			NotifyDownloadComplete();
			// The copy to the final name, the temp deletion and the UI update run as a chain of
			// continuations, with the last step marshalled to the main thread.
			System.Threading.Tasks.Task.Factory.StartNew(() => {
				CopyTempfile();
			})
				.ContinueWith (t => 
				{
				_fileStore.DeleteFile( FullPath( _tmpFileName ) );
			})
				.ContinueWith (t => InvokeOnMainThread(() => {
					InProgress = false;
					ShowCancel = false;
					CancelInProgress = false;
					RaisePropertyChanged(() => IsDownloaded);
					RaisePropertyChanged(() => FileAdditionalInfo);
					// GoneFromScreen lets the view suppress opening the file when the download
					// finishes after the user has left.
					if(!GoneFromScreen)
					_fileOpenService.OpenFile( FullPath( _model.UniqueName ), _model.Name );
				}));
			_logger.Info("Download completed");
		}

		private long CalculateFileSize(){
			// The result stays -1 when the file is not downloaded or the read callback never runs.
			var size = -1L;
			if (IsDownloaded) {
				_fileStore.TryReadBinaryFile( FullPath( _model.UniqueName ), stream => {
					size = stream.Length;
					return true;
				} );
			}
			return size;
		}

		private void CopyTempfile(){
			_fileStore.TryReadBinaryFile( FullPath( _tmpFileName ), @in => {
				_fileStore.WriteFile( FullPath( _model.UniqueName ), @out => {
					// The temp stream is copied into the final file with a 4096-byte buffer while
					// both streams are open.
					@in.CopyTo( @out, 4096 );
				} );
				return true;
			} );
		}

		private void NotifyDownloadComplete(){
		}

		public string Name {
			get { 
				return _model.Name;
			}
		}

		public string UrlPath {
			get { 
				return _model.UrlPath;
			}
		}

		public string Thumbnail{
			get{
				// The extension is taken from the model's FileName, not from UniqueName.
				return string.Format( IconByExtensionTemplate, _model.FileName.FileExtension() );
			}
		}

		public virtual bool InProgress{
			get { 
				return _inProgress;
			}
			set{ 
				if (_inProgress != value) {
					_inProgress = value;
					InvokeOnMainThread(()=>{
						RaisePropertyChanged(() => InProgress);
						// NotInProgress is derived from InProgress, so both notifications are
						// raised together.
						RaisePropertyChanged(() => NotInProgress);
					});
				}
			}
		}

		public bool CancelInProgress{
			get { 
				return _cancelInProgress;
			}
			set{ 
				if (_cancelInProgress != value) {
					_cancelInProgress = value;
					InvokeOnMainThread(()=>{
						RaisePropertyChanged(() => CancelInProgress);
					});
				}
			}
		}

		public bool NotInProgress{
			get { 
				return !InProgress;
			}
		}

		public int Progress{ 
			get { 
				return _progress;
			}
			set{ 
				if (_progress != value) {
					_progress = value;
					InvokeOnMainThread(()=>{
						RaisePropertyChanged(() => Progress);
					});
				}
			}
		}

		public bool ShowCancel{ 
			get { 
				return _showCancel;
			}
			set{ 
				if (_showCancel != value) {
					_showCancel = value;
					InvokeOnMainThread(()=>{
						RaisePropertyChanged(() => ShowCancel);
						// OnCancel is notified too, so bindings fetch a new command and re-query
						// CanCancel.
						RaisePropertyChanged(() => OnCancel);
					});
				}
			}
		}

		public virtual string FileAdditionalInfo{
			get{
				// Shows the ShowDocument label once the file exists, and the expected size in
				// readable form before that.
				return IsDownloaded? Strings.ShowDocument : _model.ExpectedSize.HumanReadableFileSize();
			}
		}

		public bool GoneFromScreen {
			get {
				return goneFromScreen;
			}
			set {
				goneFromScreen = value;
			}
		}

		#region Commands
		public ICommand OnClick {
			get {
					// Every read of the property builds a new command, which re-reads NotLocked
					// when asked.
					return new MvxCommand(StartDownloadingOrShowDocument, NotLocked);
			}
		}

		public ICommand OnCancel {
			get {
				return new MvxCommand (Cancel, CanCancel);
			}
		}
		#endregion

		public bool IsDownloaded{
			get{
				// Whether a document is downloaded depends only on the final file existing, not on
				// any stored flag.
				return _fileStore.Exists( FullPath( _model.UniqueName ) );
			}
		}
	}
}
