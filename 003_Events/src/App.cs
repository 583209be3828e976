/*
 * Sets up the app's dependency container and picks its first screen. Initialize runs the
 * registration steps in a fixed order: hand-written components, DAL and services, then MvvmCross
 * plugin loading, then every type marked with ImplementationAttribute in this assembly and the
 * optional platform assembly. The app start is resolved last, because its factory comes from those
 * attributed registrations. A process-wide EVAppContext is created on first access and shared
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using Events.AppStartDelegates;
using Events.AppStartDelegates.Configurations;
using Events.Components;
using Events.DAL.Merger;
using Events.IOC;
using Events.Logging;
using Events.Services;
using Events.Services.Notifications;
using Events.Services.Update;
using Events.Utils;

namespace Events
{
	public class App : MvxApplication
	{
		private static EVAppContext _appContext;
		private readonly Assembly _assembly;
		private readonly ILogger _logger = LoggerFactory.Create<App>();
		
		public App(Assembly platformAssembly)
		{
			_assembly = platformAssembly;
		}

		/// <summary>
		/// Created on the first read and shared by every later caller, independent of any App
		/// instance.
		/// </summary>
		public static EVAppContext Context
		{
			get
			{
				if (_appContext == null)
				{
					_appContext = new EVAppContext();
				}

				return _appContext;
			}
		}

		public override void Initialize()
		{
			// The finally block logs completion even when a step throws, and the exception still
			// reaches the caller.
			try
			{
				_logger.Verbose("Logger created");

				RegisterComponents();
				RegisterDalFactories();
				RegisterServices();
				EnsurePluginsLoaded();
				RegisterAttributedImplementations();
				// Must stay last because it resolves IAppStartFactory, and AppStartFactory is
				// registered by the attributed scan in the previous step.
				InitializeAppStart();
			}
			finally
			{
				_logger.Verbose("Application created");
			}
		}

		private void InitializeAppStart()
		{
			// A configuration already registered by platform code is kept; the default is
			// registered only when none exists.
			if (!Mvx.CanResolve<IAppStartConfiguration>())
			{
				Mvx.RegisterSingleton<IAppStartConfiguration>(AppStartConfigurationFactory.Default);
			}

			RegisterAppStart(Mvx.Resolve<IAppStartFactory>().Create());
		}

		private void RegisterAttributedImplementations()
		{
			var types = CreatableTypes().ToList();

			if (_assembly != null)
			{
				types.AddRange(CreatableTypes(_assembly));
			}

			// Each attributed type is paired with every interface it implements. The false
			// argument means only attributes declared directly on the type are read.
			var implementations = types
				.WithAttribute<ImplementationAttribute>()
				.AsInterfaces()
				.Select(pair => new
				{
					Pair = pair,
					Attributes = pair.ImplementationType.GetCustomAttributes(typeof(ImplementationAttribute), false).Cast<ImplementationAttribute>().ToArray()
				})
				.ToList();

			var appKind = AppEnvironment.ApplicationKind;

			// Lazy default-scope types become singletons built on first resolve, non-lazy ones are
			// built now, and Prototype ones are constructed anew on each resolve. A type enters a
			// pass if any of its attributes matches it for the current application kind.
			implementations
				.Where(t => t.Attributes.Any(a => a.Lazy && a.Scope == Scope.Default && a.IsSupportsApplicationKind(appKind)))
				.Select(t => t.Pair)
				.RegisterAsLazySingleton();

			implementations
				.Where(t => t.Attributes.Any(a => !a.Lazy && a.Scope == Scope.Default && a.IsSupportsApplicationKind(appKind)))
				.Select(t => t.Pair)
				.RegisterAsSingleton();

			implementations
				.Where(t => t.Attributes.Any(a => a.Scope == Scope.Prototype && a.IsSupportsApplicationKind(appKind)))
				.Select(t => t.Pair)
				.RegisterAsDynamic();

			_logger.Debug("Registered attributed implementations");
		}

		private static void RegisterDalFactories()
		{
			Mvx.LazyConstructAndRegisterSingleton<IMergerFactory, MergerFactory>();
		}

		private static void EnsurePluginsLoaded()
		{
			// http://www.mvvmcross.com/Documentation/Plugins-And-Errors
			Cirrious.MvvmCross.Plugins.ThreadUtils.PluginLoader.Instance.EnsureLoaded();
			Cirrious.MvvmCross.Plugins.File.PluginLoader.Instance.EnsureLoaded();
			Cirrious.MvvmCross.Plugins.DownloadCache.PluginLoader.Instance.EnsureLoaded();
			Cirrious.MvvmCross.Plugins.Visibility.PluginLoader.Instance.EnsureLoaded();
			Cirrious.MvvmCross.Plugins.Color.PluginLoader.Instance.EnsureLoaded();
			Cirrious.MvvmCross.Plugins.WebBrowser.PluginLoader.Instance.EnsureLoaded();
		}



		public void RegisterComponents()
		{
			Mvx.RegisterSingleton<IComponentResolver>(new ComponentResolver());
			Mvx.RegisterSingleton(new NotificationCenter());
		}
		private static void RegisterServices()
		{
			Mvx.LazyConstructAndRegisterSingleton<IConferenceManager, ConferenceManager>();
			Mvx.LazyConstructAndRegisterSingleton<NotificationController, NotificationController>();
			Mvx.RegisterType<IConferenceLoader, ConferenceLoader>();
			Mvx.LazyConstructAndRegisterSingleton<IConferenceLoaderTaskExecutor, ConferenceLoaderTaskExecutor>();
		}
	}
}
