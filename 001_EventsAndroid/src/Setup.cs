/*
 * Boots the MvvmCross application on Android: it picks the IoC container, registers platform
 * services and settings, and configures how views, bindings and value converters are resolved.
 * CreateApp runs a fixed sequence before constructing Events.App: plugins first, then settings
 * read from two bundled XML assets, then the logger, analytics and other singletons that read
 * those settings. InitializeLastChance finishes start-up after the base setup, preparing the
 * database adapter, conference data, crash reporting, storage folders, the initial cache, the
 * culture and push registration. Services are shared through the Mvx container, so each step
 * relies on registrations made by the steps before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Cirrious.MvvmCross.Dialog.Droid;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Plugins.DownloadCache.Droid;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Network.Reachability;
using Cirrious.MvvmCross.ViewModels;
using Events.AppSettings;
using Events.Analytics;
using Events.PlatformBridge;
using Events.Android.Services.Azure;
using Events.Services;
using Events.Services.Localization;
using Events.Services.Notifications;
using Events.ValuesConversion;
using Java.IO;
using Events.Android.PlatformBridge;
using Resource = Events.Android.Resource;
using Events.Android.UniversalComponent;
using Events.Android.Services.PushNotifications;
using Android.App;
using Events.Android.Services.Notifications;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Events.Android.Azure;
using Events.Android.Utils;
using Events.Android.Analytics;
using Events.Utils;
using Events.Android.Services;
using Events.Components.CustomNavigation;
using ZXing.Mobile;

namespace Events.Android
{
	public class Setup : MvxAndroidDialogSetup
	{
		private const string LTAG = "AndroidSetup";
		private const string KeyBundleInitialized = "bundle_initialized";
		private const string KeyVersion = "version";
		private const int ResourceQuality = 100;
		private const string ResourceType = "drawable";

		public Setup (Context ctx)
			: base (ctx)
		{
		}

		/// <summary>
		/// Order matters here. RegisterEssentials resolves IAppSettings, which exists only after
		/// LoadAndRegisterAppSettings. The analytics call below needs the IAnalyticsService
		/// registered in RegisterEssentials.
		/// </summary>
		protected override IMvxApplication CreateApp ()
		{
			EnsurePluginsLoaded ();
			LoadAndRegisterAppSettings ();
			RegisterEssentials ();
			LoadBundle ();

			var app = new Events.App (Assembly.GetExecutingAssembly ());
			Mvx.Resolve<IAnalyticsService> ().TrackApplicationOpened ();

			return app;
		}

		protected override IMvxIoCProvider CreateIocProvider ()
		{
			return new MvxIocContainer ();
		}

		protected override void InitializeFirstChance ()
		{
			base.InitializeFirstChance ();

			Mvx.RegisterType<IPlatformInfo, PlatformInfo> ();
		}

		protected override void InitializePlatformServices ()
		{
			base.InitializePlatformServices ();
			Mvx.RegisterType<QRCodeScannerService, QRCodeDroidScannerService> ();
			// One AzureServices instance is shared by every resolver.
			Mvx.RegisterSingleton<AzureServices> (new AzureServices ());
		}

		protected override void InitializeLastChance ()
		{
            // Initialized ahead of the base call and every step after it.
            DummyDBAdapter.Init(Application.Context);
			base.InitializeLastChance ();
			Mvx.Resolve<IConferenceInitializer> ().InitializeOnStartup ();

			InitializeCrashReporter ();
			EnsureAllBaseDirectoriesExists ();
			ExtractInitialCache ();
			RegisterLocalization ();
			PreloadSchedule ();
			ResolveLazyRegisteredServices ();

			// Push registration comes last, after settings, culture and services are in place.
			PushNotificationHelper.RegisterForRemoteNotifications (ApplicationContext);
		}

		private void ResolveLazyRegisteredServices ()
		{
			// Resolving NotificationController forces any lazy registration to construct it now.
			// The returned instance is not kept.
			Mvx.Resolve<NotificationController> ();
		}

		protected override void FillTargetFactories (IMvxTargetBindingFactoryRegistry registry)
		{
			base.FillTargetFactories (registry);
			// Adds the app's own view binding targets after the framework defaults.
			new Bindings.ViewBindingConfiguration (registry).Configure ();
		}

		private void InitializeCrashReporter ()
		{
			var crashReporter = Mvx.Resolve<ICrashReporter> ();
			crashReporter.Initialize ();
			// Starts with CrashReporterUser.Empty as the current user.
			crashReporter.RegisterUser (CrashReporterUser.Empty);
		}

		private void PreloadSchedule ()
		{
			// Only schedule-kind apps touch the schedule at start-up. The property is read and its
			// value discarded.
			if (Mvx.Resolve<IAppSettings> ().ApplicationKind == ApplicationKind.Schedule)
			{
				var schedule = Mvx.Resolve<IScheduleCalculatorService> ().Schedule;
			}
		}

		private void EnsureAllBaseDirectoriesExists ()
		{
			var pathProvider = Mvx.Resolve<IPlatformPathProvider> ();
			var fileStore = Mvx.Resolve<IMvxFileStore> ();

			// Creates the local and download-cache folders. EnsureFolderExists leaves folders that
			// already exist as they are.
			fileStore.EnsureFolderExists (pathProvider.LocalPath);
			fileStore.EnsureFolderExists (pathProvider.DownloadCachePath);
		}

		private void ExtractInitialCache ()
		{
			Mvx.Resolve<ICacheInitializer> ().InitializeCache ();
		}

		private void RegisterLocalization ()
		{
			// Both defaults come from the same provider. Threads that have not set their own
			// culture therefore format values and look up UI resources in the app's culture.
			CultureInfo.DefaultThreadCurrentUICulture = Mvx.Resolve<ICultureInfoProvider> ().GetApplicationCultureInfo ();
			CultureInfo.DefaultThreadCurrentCulture = Mvx.Resolve<ICultureInfoProvider> ().GetApplicationCultureInfo ();
		}

		private void RegisterEssentials ()
		{
			// One logger instance is registered under two interfaces, so ILogWriter and Logger
			// resolve to the same object. Its level comes from the settings, which must already be
			// registered.
			var logger = new Services.DroidLog (Mvx.Resolve<IAppSettings> ().LoggerLevel);
			Mvx.RegisterSingleton (logger as Logging.ILogWriter);
			Mvx.RegisterSingleton (logger as Events.Services.Logger);

			Mvx.RegisterType<IMvxBindingContext, MvxAndroidBindingContext> ();

			// Loading PlatformBridge

			Mvx.LazyConstructAndRegisterSingleton<IBundleProvider, BundleProvider> ();

			// Cache for sessions questions

			Mvx.RegisterSingleton<IEventQuestionsCache> (
				new EventQuestionsLRUCache (512));

			// Google Analytics is added only when an id is configured. With none,
			// MultyAnalyticsService receives an empty array.
			var googleAnalyticsId = Mvx.Resolve<IAppSettings> ().GoogleAnalyticsId;

			var analyticsServiceImps = new List<IAnalyticsService> ();

			if (!string.IsNullOrEmpty (googleAnalyticsId))
			{
				analyticsServiceImps.Add (new AndroidGoogleAnalyticsService (googleAnalyticsId, ApplicationContext));
			}

			Mvx.RegisterSingleton<IAnalyticsService> (new MultyAnalyticsService (analyticsServiceImps.ToArray ()));
			Mvx.LazyConstructAndRegisterSingleton<AbstractNotificationService, NotificationService> ();
			Mvx.RegisterType<AbstractNotificationService, NotificationService> ();
			Mvx.RegisterType<IPreferences, Preferences> ();
		}

		private void EnsurePluginsLoaded ()
		{
			Cirrious.MvvmCross.Plugins.File.PluginLoader.Instance.EnsureLoaded ();
			Cirrious.MvvmCross.Plugins.ThreadUtils.PluginLoader.Instance.EnsureLoaded ();
			Cirrious.MvvmCross.Community.Plugins.Sqlite.PluginLoader.Instance.EnsureLoaded ();
			Cirrious.MvvmCross.Plugins.Network.PluginLoader.Instance.EnsureLoaded ();

			Mvx.RegisterType<IMvxReachability, MvxReachability> ();

			// Reads the download cache plugin's configuration through the same factory that
			// GetPluginConfiguration uses.
			var downloadConfig = (MvxDownloadCacheConfiguration)MvxPluginConfigurationFactory
                .CreateConfiguration(typeof(Cirrious.MvvmCross.Plugins.DownloadCache.Droid.Plugin));

			// Sets the process-wide HTTP connection limit per endpoint to the download cache's
			// MaxConcurrentDownloads. For example, 4 concurrent downloads allow 4 simultaneous
			// connections to one host.
			System.Net.ServicePointManager.DefaultConnectionLimit = downloadConfig.MaxConcurrentDownloads;
		}

		protected override IMvxPluginConfiguration GetPluginConfiguration (Type plugin)
		{
			return MvxPluginConfigurationFactory.CreateConfiguration (plugin);
		}

		protected override void FillValueConverters (IMvxValueConverterRegistry registry)
		{
			base.FillValueConverters (registry);

			// Registers converters found in this assembly after the framework's built-in ones.
			InitializationHelper.FillValueConverters (registry, GetType ().Assembly);
		}

		private void LoadBundle ()
		{
		}

		private void LoadAndRegisterAppSettings ()
		{
			// AppSettings.xml is read as PrebuildSettingsData and ApplicationSettings.xml as
			// BundledSettingsData. A missing asset or malformed XML throws out of CreateApp and
			// stops start-up. Both streams are disposed when the block exits.
			using (var applicationSettingsReader = Application.Context.Assets.Open ("AppSettings.xml"))
			using (var miscellaneousSettingsReader = Application.Context.Assets.Open ("ApplicationSettings.xml"))
			{
				var applicationSettingsSerializer = new XmlSerializer (typeof (PrebuildSettingsData));
				var applicationSettings = (PrebuildSettingsData)applicationSettingsSerializer.Deserialize (applicationSettingsReader);

				var miscellaneousSettingsSerializer = new XmlSerializer (typeof (BundledSettingsData));
				var miscellaneousSettings = (BundledSettingsData)miscellaneousSettingsSerializer.Deserialize (miscellaneousSettingsReader);

				var settings = new AppSettings.AppSettings (applicationSettings, miscellaneousSettings);

				Mvx.RegisterSingleton<AppSettings.IAppSettings> (settings);
				// The social settings manager is built from the prebuild settings only.
				Mvx.RegisterSingleton<AndroidSocialSettingsManager> (new AndroidSocialSettingsManager (applicationSettings));
			}
		}

		private static void CopyAssetsRecursivity (string path, string name, IPlatformPathProvider provider,
			IMvxFileStore fileStore)
		{
			try
			{
				CopyFromAssetsToBundle (path, name, provider, fileStore);
			}
			catch (Java.IO.FileNotFoundException)
			{
			}
		}

		protected override IMvxAndroidViewPresenter CreateViewPresenter ()
		{
			// The same presenter instance is also registered as ICustomPresenter so code outside
			// the view layer can resolve it.
			var customPresenter = new EventsPresenter ();
			Mvx.RegisterSingleton (customPresenter as ICustomPresenter);

			return customPresenter;
		}

		protected override IDictionary<string, string> ViewNamespaceAbbreviations
		{
			get
			{
				var resultOfBase = base.ViewNamespaceAbbreviations;

				// Lets layout XML use the short prefix controls for views in
				// Events.Android.Controls.
				resultOfBase ["controls"] = "Events.Android.Controls";
				resultOfBase ["android.support.v7.widget"] = "Android.Support.V7.Widget";

				return resultOfBase;
			}
		}

		private static void CopyFromAssetsToBundle (string folder, string fileName, IPlatformPathProvider pathProvider,
			IMvxFileStore fileStore)
		{
			if (folder != null)
			{
				fileStore.EnsureFolderExists (fileStore.PathCombine (pathProvider.LocalPath, folder));
				fileStore.EnsureFolderExists (fileStore.PathCombine (pathProvider.BundlePath, folder));
				fileName = System.IO.Path.Combine (folder, fileName);
			}

			var localPath = System.IO.Path.Combine (pathProvider.LocalPath, fileName);

			using (var assetStream = Application.Context.Assets.Open (fileName))
			using (var fileStream = new FileStream (localPath, FileMode.Create))
			{
				assetStream.CopyTo (fileStream);
			}
		}

		private static void CopyFromResourceToBundle (string folder, string fileName, IPlatformPathProvider pathProvider)
		{
			var resourceId = Application.Context.Resources.GetIdentifier (fileName.ToLower (), ResourceType,
				Application.Context.PackageName);

			if (folder != null)
			{
				fileName = System.IO.Path.Combine (folder, fileName);
			}

			using (var image = BitmapFactory.DecodeResource (Application.Context.Resources, resourceId))
			using (var fileStream = new FileStream (System.IO.Path.Combine (pathProvider.BundlePath, fileName), FileMode.Create))
			{
				if (image == null)
					return;

				image.Compress (Bitmap.CompressFormat.Png, ResourceQuality, fileStream);
			}
		}

		protected override IList<string> ViewNamespaces
		{
			get
			{
				var namespacesList = base.ViewNamespaces;

				// Adds the support-library namespaces to those searched when a layout names a view
				// without its full namespace.
				namespacesList.Add ("Android.Support.V4.Widget");
				namespacesList.Add ("Android.Support.V7.Widget");

				return namespacesList;
			}
		}

		protected override IList<Assembly> AndroidViewAssemblies
		{
			get
			{
				var assemblyList = base.AndroidViewAssemblies;
				// Makes the DrawerLayout, CardView and Toolbar assemblies available for view type
				// lookup during inflation.
				assemblyList.Add (typeof (DrawerLayout).Assembly);
				assemblyList.Add (typeof (CardView).Assembly);
				assemblyList.Add (typeof (Toolbar).Assembly);

				return assemblyList;
			}
		}
	}
}
