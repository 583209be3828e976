/*
 * Launcher splash activity that starts the app through MvvmCross. It can also be opened by http or
 * https view links on several hosts whose path matches a string resource. OnStart parses such a
 * link into parameters. If the app's services already resolve, navigation starts straight from
 * those parameters and the default first navigation is skipped; otherwise the parameters are
 * registered with AppStartConfigurationFactory for the startup sequence. NoHistory keeps the
 * splash out of the back stack.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Droid.Views;
using Events.Android.Utils;
using Events.AppSettings;
using Events.AppStartDelegates.Configurations;
using Events.Components;
using Events.Components.CustomNavigation;
using Events.Utils;

namespace Events.Android
{
	[Activity(
		ConfigurationChanges
		=
		ConfigChanges.Orientation |
		ConfigChanges.KeyboardHidden,
		Label = "@string/apptitle",
		Theme = "@style/Theme.Bravodor",
		MainLauncher = true,
		NoHistory = true,
		ScreenOrientation = ScreenOrientation.Portrait,
		Icon = "@drawable/ic_launcher_nb" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "http",
		       DataHost = "networking-dev.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "https",
		       DataHost = "networking-dev.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "http",
		       DataHost = "networking-test.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "https",
		       DataHost = "networking-test.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "http",
		       DataHost = "networking.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	[IntentFilter( new[] { Intent.ActionView },
		       Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable},
		       DataScheme = "https",
		       DataHost = "networking.example",
		       DataPathPattern = "@string/startup_meeting_filter_path" )]
	internal sealed class SplashScreenActivity
		: MvxSplashScreenActivity
	{
		public SplashScreenActivity() : base( Resource.Layout.SplashScreen )
		{
		}

		// Set once a link has triggered its own start, telling TriggerFirstNavigate not to run the
		// default one.
		private Boolean _navigationRequested;

		protected override void TriggerFirstNavigate()
		{
			if ( !_navigationRequested )
			{
				base.TriggerFirstNavigate();
			}

			// Five seconds later the layout is replaced by a blank full-size view. This runs
			// whether or not the default navigation was skipped.
			using ( var handler = new Handler( Looper.MainLooper ) )
			{
				var view = new global::Android.Views.View( this ) { LayoutParameters = new ViewGroup.LayoutParams( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent ) };

				handler.PostDelayed( () => SetContentView( view ), 5000 );
			}
		}

		protected override void OnCreate( Bundle bundle )
		{
			// DrawsSystemBarBackgrounds is only available from Lollipop, so both flags are gated
			// on that version and added before base.OnCreate.
			if ( (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop )
			{
				Window.AddFlags( WindowManagerFlags.DrawsSystemBarBackgrounds );
				Window.AddFlags( WindowManagerFlags.LayoutInScreen );
			}

			base.OnCreate( bundle );
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Only the view action is handled. Any other or missing action leaves startup to the
			// default navigation.
			if ( Intent.Action != null )
			{
				switch ( Intent.Action )
				{
					case Intent.ActionView:
					{
						ProcessStartupLink( Intent.DataString );
					}break;
				}
			}
		}

		private void ProcessStartupLink( String url )
		{
			// Parse returns null for a link it doesn't recognize, and the link is then ignored.
			var item = StartupLink.Parse( url );
			if ( item != null )
			{
				IAppSettings appSettings;
				IComponentManager componentManager;
				var @params = item.Params;
				// Both services resolve only once the MvvmCross container is ready, so this branch
				// means the app is already set up and can navigate now. The appStarted parameter
				// records which case applied.
				if ( MvxUtils.SafeTryResolve( out appSettings ) &&
				     MvxUtils.SafeTryResolve( out componentManager ) )
				{
					@params.Add( "appStarted", Boolean.TrueString );
					if ( appSettings.ApplicationKind == ApplicationKind.Networking )
					{
						// Set before Start so that TriggerFirstNavigate, if called afterwards,
						// does not start a second navigation.
						_navigationRequested = true;

						Cirrious.CrossCore.Mvx.Resolve<IMvxAppStart>().Start( new UrlLauncherBundle( @params ) );
					}
					else if ( appSettings.ApplicationKind == ApplicationKind.EventNetworking &&
					          componentManager.IsFeatureEnabled( "Networking" ) )
					{
						// For EventNetworking, a link acts only when the Networking feature is on.
						// Start then gets a plain Object, so the link's parameters travel only
						// through the factory registration made just before.
						_navigationRequested = true;
						AppStartConfigurationFactory.Register( @params );

						Cirrious.CrossCore.Mvx.Resolve<IMvxAppStart>().Start( new Object() );
					}
				}
				else
				{
					// When the container is not ready, nothing starts here and the parameters are
					// only stored. Kinds other than EventNetworking store them in the form
					// UrlLauncherBundle exposes through Data.
					@params.Add( "appStarted", Boolean.FalseString );
					if ( AppEnvironment.ApplicationKind == ApplicationKind.EventNetworking )
					{
						AppStartConfigurationFactory.Register( @params );
					}
					else
					{
						AppStartConfigurationFactory.Register( new UrlLauncherBundle( @params ).Data );
					}
				}
			}
		}

		private void ClearPresenterHosts()
		{
			ICustomPresenter presenter = null;
			// Checks that an IoC provider exists before TryResolve, so nothing is resolved before
			// MvvmCross setup has made the container.
			if ( Cirrious.CrossCore.Core.MvxSingleton<Cirrious.CrossCore.IoC.IMvxIoCProvider>.Instance != null &&
			     Cirrious.CrossCore.Mvx.TryResolve( out presenter ) && presenter != null )
			{
				presenter.ClearHosts();
			}
		}
	}
}
