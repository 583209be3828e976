// Stand-in for MvvmCross 3's Android setup (Cirrious.MvvmCross.Droid.Platform, Cirrious.MvvmCross.Dialog.Droid): runs the setup steps in MvvmCross's order, finds the app's Setup class, converts saved state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Plugins.Visibility;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    // A platform part of a plugin (its Droid "Plugin" class), loaded by the setup before the app is created.
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxConfigurablePlugin : IMvxPlugin
    {
        void Configure(IMvxPluginConfiguration configuration);
    }

    public abstract class MvxAndroidSetup : IMvxAndroidGlobals
    {
        private readonly Context _applicationContext;

        protected MvxAndroidSetup(Context applicationContext)
        {
            _applicationContext = applicationContext;
        }

        public Context ApplicationContext
        {
            get { return _applicationContext; }
        }

        // The activity whose creation runs the setup: the top activity while the setup runs.
        internal Activity StartingActivity { get; set; }

        public virtual Assembly ExecutableAssembly
        {
            get { return GetType().Assembly; }
        }

        public virtual void Initialize()
        {
            var ioc = CreateIocProvider();
            ioc.RegisterSingleton(typeof(IMvxIoCProvider), ioc);
            Mvx.RegisterSingleton<IMvxTrace>(new MvxDebugTrace());
            InitializeFirstChance();

            Mvx.RegisterSingleton<IMvxAndroidGlobals>(this);
            var monitor = new MvxAndroidLifetimeMonitor();
            if (StartingActivity != null)
                monitor.OnCreate(StartingActivity);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(monitor);
            Mvx.RegisterSingleton<IMvxAndroidActivityLifetimeListener>(monitor);
            var application = _applicationContext as Application;
            if (application != null)
                application.RegisterActivityLifecycleCallbacks(monitor);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new MvxAndroidMainThreadDispatcher());
            Mvx.RegisterSingleton<IMvxSavedStateConverter>(new MvxSavedStateConverter());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxNavigationSerializer>(() => new Cirrious.MvvmCross.Platform.MvxNavigationSerializer(Mvx.Resolve<IMvxTextSerializer>()));
            var viewsContainer = new MvxAndroidViewsContainer();
            Mvx.RegisterSingleton<IMvxViewsContainer>(viewsContainer);
            Mvx.RegisterSingleton<IMvxAndroidViewsContainer>(viewsContainer);
            var converters = new MvxValueConverterRegistry();
            Mvx.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            Mvx.RegisterSingleton<IMvxValueConverterLookup>(converters);
            var targetFactories = new MvxTargetBindingFactoryRegistry();
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(targetFactories);

            InitializePlatformServices();
            PerformBootstrapActions();
            LoadPlatformPlugins();

            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();

            FillValueConverters(converters);
            FillTargetFactories(targetFactories);
            Mvx.RegisterSingleton<IMvxViewTypeResolver>(new MvxViewTypeResolver(ViewNamespaceAbbreviations, ViewNamespaces, AndroidViewAssemblies));
            InitializeViewsContainer(viewsContainer);

            var presenter = CreateViewPresenter();
            Mvx.RegisterSingleton(presenter);
            var dispatcher = new MvxAndroidViewDispatcher(presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);

            InitializeLastChance();
        }

        protected abstract IMvxIoCProvider CreateIocProvider();

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializePlatformServices()
        {
        }

        protected virtual void InitializeLastChance()
        {
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual IMvxPluginConfiguration GetPluginConfiguration(Type plugin)
        {
            return null;
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter();
        }

        // The app's own assembly and the assembly of its view models: where views, converters and bootstrap actions are looked for.
        protected virtual IEnumerable<Assembly> GetViewAssemblies()
        {
            yield return ExecutableAssembly;
        }

        protected virtual IEnumerable<Assembly> GetViewModelAssemblies()
        {
            // When no IMvxApplication is registered, this stub yields no assembly, so the app's
            // view models and converters are not scanned; MvvmCross 3 resolves the application
            // here and throws when none is registered.
            IMvxApplication app;
            if (Mvx.TryResolve(out app) && app != null)
                yield return app.GetType().Assembly;
        }

        protected virtual void PerformBootstrapActions()
        {
            foreach (var type in GetViewAssemblies().SelectMany(a => a.GetTypes()).Distinct())
            {
                if (type.IsAbstract || type.IsInterface || !typeof(IMvxBootstrapAction).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
            }
        }

        // Loads the Android parts of the plugins that this library holds, each given its configuration.
        protected virtual void LoadPlatformPlugins()
        {
            foreach (var type in typeof(MvxAndroidSetup).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(IMvxPlugin).IsAssignableFrom(type))
                    continue;
                var plugin = (IMvxPlugin)Activator.CreateInstance(type);
                var configurable = plugin as IMvxConfigurablePlugin;
                if (configurable != null)
                    configurable.Configure(GetPluginConfiguration(type));
                plugin.Load();
            }
        }

        // The standard converters the layouts name, then every converter class of the app's assemblies under its name less "ValueConverter"/"Converter".
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            registry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter());
            registry.AddOrOverwrite("InvertedVisibility", new MvxInvertedVisibilityValueConverter());
            var types = GetViewAssemblies().Concat(GetViewModelAssemblies()).Distinct().SelectMany(a => a.GetTypes());
            foreach (var type in types)
            {
                if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(IMvxValueConverter).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                var name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                    if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                registry.AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            MvxAndroidTargetBindings.Register(registry);
        }

        protected virtual IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Mvx", "Cirrious.MvvmCross.Binding.Droid.Views" }
                };
            }
        }

        protected virtual IList<string> ViewNamespaces
        {
            get
            {
                return new List<string>
                {
                    "Android.Views",
                    "Android.Widget",
                    "Android.Webkit",
                    "Cirrious.MvvmCross.Binding.Droid.Views"
                };
            }
        }

        protected virtual IList<Assembly> AndroidViewAssemblies
        {
            get
            {
                return new List<Assembly>
                {
                    typeof(View).Assembly,
                    typeof(MvxAndroidSetup).Assembly,
                    ExecutableAssembly
                };
            }
        }

        // Maps each view model to the activity or fragment whose ViewModel property has its type; where that type is abstract, XView goes with XViewModel.
        protected virtual void InitializeViewsContainer(IMvxViewsContainer container)
        {
            var viewModelTypes = GetViewModelAssemblies().Concat(GetViewAssemblies()).Distinct()
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && !t.IsInterface && typeof(IMvxViewModel).IsAssignableFrom(t))
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var viewType in GetViewAssemblies().SelectMany(a => a.GetTypes()))
            {
                if (viewType.IsAbstract || viewType.IsGenericTypeDefinition)
                    continue;
                if (!typeof(Activity).IsAssignableFrom(viewType) && !typeof(Android.Support.V4.App.Fragment).IsAssignableFrom(viewType))
                    continue;
                var property = Cirrious.MvvmCross.Binding.MvxReflection.FindProperty(viewType, "ViewModel");
                if (property == null || !typeof(IMvxViewModel).IsAssignableFrom(property.PropertyType))
                    continue;
                var viewModelType = property.PropertyType;
                if (viewModelType.IsAbstract || viewModelType.IsInterface)
                {
                    var name = viewType.Name.EndsWith("View", StringComparison.Ordinal) ? viewType.Name + "Model" : viewType.Name + "ViewModel";
                    if (!viewModelTypes.TryGetValue(name, out viewModelType))
                        continue;
                }
                container.Add(viewModelType, viewType);
            }
        }
    }

    // Builds the app's Setup (the MvxAndroidSetup subclass in the app's assemblies with a Context constructor) once, and runs it once.
    public class MvxAndroidSetupSingleton : MvxSingleton<MvxAndroidSetupSingleton>
    {
        private static readonly object Lock = new object();
        private MvxAndroidSetup _setup;
        private bool _initialized;

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (Lock)
            {
                if (Instance != null)
                    return Instance;
                var singleton = new MvxAndroidSetupSingleton();
                singleton._setup = CreateSetup(applicationContext.ApplicationContext ?? applicationContext);
                return singleton;
            }
        }

        public void EnsureInitialized()
        {
            EnsureInitialized(null);
        }

        internal void EnsureInitialized(Activity startingActivity)
        {
            lock (Lock)
            {
                if (_initialized)
                    return;
                _initialized = true;
                _setup.StartingActivity = startingActivity;
                _setup.Initialize();
            }
        }

        /// <summary>
        /// This stub runs the whole setup on the calling thread and only then calls
        /// InitializationComplete; MvvmCross 3 runs the second part of the setup on a thread-pool
        /// thread and calls InitializationComplete when that part finishes.
        /// </summary>
        public void InitializeFromSplashScreen(IMvxAndroidSplashScreenActivity splashScreen)
        {
            EnsureInitialized(splashScreen as Activity);
            splashScreen.InitializationComplete();
        }

        private static MvxAndroidSetup CreateSetup(Context applicationContext)
        {
            var assemblies = new[] { applicationContext.GetType().Assembly }
                .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                // This stub takes any concrete MvxAndroidSetup with a Context constructor,
                // searching the application context's assembly first; MvvmCross 3 looks only for a
                // class named Setup.
                var setupType = types.FirstOrDefault(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t)
                                                          && t.GetConstructor(new[] { typeof(Context) }) != null);
                if (setupType != null)
                    return (MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext);
            }
            throw new Cirrious.CrossCore.Exceptions.MvxException("Could not find a Setup class (an MvxAndroidSetup with a Context constructor)");
        }
    }

    public interface IMvxSavedStateConverter
    {
        IMvxBundle Read(Bundle bundle);
        void Write(Bundle bundle, IMvxBundle savedState);
    }

    // Keeps a view model's saved state as strings in the Android bundle, under one key.
    public class MvxSavedStateConverter : IMvxSavedStateConverter
    {
        private const string ExtrasKey = "MvxSaveState";

        public IMvxBundle Read(Bundle bundle)
        {
            var extras = bundle == null ? null : bundle.GetBundle(ExtrasKey);
            if (extras == null)
                return null;
            var data = new Dictionary<string, string>();
            foreach (var key in extras.KeySet())
                data[key] = extras.GetString(key);
            return new MvxBundle(data);
        }

        public void Write(Bundle bundle, IMvxBundle savedState)
        {
            if (savedState == null || savedState.Data == null || savedState.Data.Count == 0)
                return;
            var extras = new Bundle();
            foreach (var pair in savedState.Data)
                extras.PutString(pair.Key, pair.Value);
            bundle.PutBundle(ExtrasKey, extras);
        }
    }
}

namespace Cirrious.MvvmCross.Dialog.Droid
{
    public abstract class MvxAndroidDialogSetup : Cirrious.MvvmCross.Droid.Platform.MvxAndroidSetup
    {
        protected MvxAndroidDialogSetup(Context applicationContext)
            : base(applicationContext)
        {
        }
    }
}
