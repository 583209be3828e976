/*
 * Collects groups of remote files. Start hands every file that has a non-blank URL to the
 * lazy-load image service, all inside one service transaction. Each file is saved to the path that
 * the conference's resources object builds from the file's local name. Start counts the queued
 * files; each per-file callback lowers the count, and AllTasksCompleted is raised when it reaches
 * zero. If no group has a file to fetch, the event is raised at once. Groups are dequeued as they
 * are processed, so a later Start handles only groups added after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Events.Data.Domain;
using Events.Logging;
using Events.Services.LazyLoad;

namespace Events.Services.Update
{
	public sealed class ResourceLoader
	{
		private readonly ConferenceContext _context;

		private readonly ILazyLoadImageService _loaderService;

		private readonly EVResources _resource;

		private readonly ILogger _logger;

		public event EventHandler AllTasksCompleted;

		/// <summary>
		/// Reset to zero by Start, raised once per queued file, lowered once per completion
		/// callback.
		/// </summary>
		private int _tasksToComplete;

		private volatile object _taskCountLocker = new object();

		private readonly Queue<LoadTask> _tasks = new Queue<LoadTask>();

		private class LoadTask
		{
			public IEnumerable<RemoteFile> Files;

			public int Priority;

			public bool Force;

			public bool PutToCache;
		}

		public ResourceLoader(ConferenceContext context)
		{
			_context = context;
			_resource = EVResources.GetResource(_context);
			_loaderService = Mvx.Resolve<ILazyLoadImageService>();
			_logger = LoggerFactory.Create<ResourceLoader>();
		}

		public void AddResourceTask(IEnumerable<RemoteFile> files, int priority, bool force = false, bool putToCache = false)
		{
			lock (_tasks)
			{
				_tasks.Enqueue(
					new LoadTask
					{
						Files = files,
						Priority = priority,
						Force = force,
						PutToCache = putToCache
					}
				);
			}
		}

		/// <summary>
		/// Example: one group has three files with URLs and one blank, another group has only blank
		/// URLs. tasksCount is 1, three downloads are queued, and the event fires after the third
		/// callback.
		/// </summary>
		public void Start()
		{
			_logger.Debug("ResourceLoader started");

			_tasksToComplete = 0;

			// Groups with no file to fetch are ignored; if all are empty, completion is raised straight
			// away.
			var tasksCount = _tasks.Count(t => t.Files.Any(f => !string.IsNullOrWhiteSpace(f.RemoteUrl)));
			if (tasksCount == 0)
			{
				_logger.Debug("Nothing to download");
				NotifyAllTasksCompleted();
				return;
			}

			using (var transaction = _loaderService.BeginTransaction())
			{
				lock (_tasks)
				{
					while (_tasks.Count > 0)
					{
						DownloadFiles(_tasks.Dequeue());
					}
				}

				transaction.Commit();
			}
		}

		private void DownloadFiles(LoadTask task)
		{
			foreach (var fileInfo in task.Files.Where(f => !string.IsNullOrWhiteSpace(f.RemoteUrl)))
			{
				lock (_taskCountLocker)
				{
					_tasksToComplete++;
				}

				_loaderService.AddLoadTask(fileInfo.RemoteUrl,
					_resource.GetFullPath(fileInfo.LocalName),
					OnTaskComplete,
					task.Priority,
					task.Force,
					task.PutToCache);
			}
		}

		private void OnTaskComplete(object sender, EventArgs args)
		{
			lock (_taskCountLocker)
			{
				_tasksToComplete--;

				// The event is raised while the counter lock is still held.
				if (_tasksToComplete == 0)
				{
					NotifyAllTasksCompleted();
				}
			}

			_logger.Debug(@"Task ""{0}"" completed; tasksToComplete={1}", (sender as LazyLoad.Loaders.Loader).LocalPath, _tasksToComplete);
		}

		private void NotifyAllTasksCompleted()
		{
			_logger.Debug("All tasks completed");

			// Copying the delegate first means a subscriber removed between the check and the call
			// can't cause a null invocation.
			var handler = AllTasksCompleted;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
