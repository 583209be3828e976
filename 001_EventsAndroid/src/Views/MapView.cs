/*
 * A fragment that shows the view model's map points as markers on a hybrid Google map. CreateView
 * checks Google Play services first and sets up the embedded Maps MapView only when they are
 * available; otherwise it shows an error dialog or a fallback dialog. The fragment's lifecycle
 * calls are passed on to that MapView, which the Maps library requires of its host. On each resume
 * a one-shot global layout listener is attached. Once the view has a size, that listener adds the
 * markers and centres the camera on their average position, with a zoom worked out from the view
 * size and how far apart the markers are.
 */
using Android.OS;
using Android.Views;
using Android.Runtime;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Events.ViewModels;
using Events.Services;
using Events.Domain.Entities;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.App;
using Android.Content;
using Mvx = Cirrious.CrossCore.Mvx;

namespace Events.Android.Views
{
	using System;
	using System.Linq;

	/// <summary>
	/// Register with a name fixes the Java class name of this type instead of leaving it generated.
	/// </summary>
	[Register ("events.android.views.MapView")] // This is important issue https://groups.google.com/forum/#!topic/xamarin-evolve-2013-app-code/4GuNOa91G_s
	class MapView : BaseFragmentView<MapViewModel>
	{	
        /// <summary>
        /// Set in CreateView; OnResume reads it to decide whether the map may be set up.
        /// </summary>
        bool _playServicesAvailable;
	    
        GoogleMap _map;
	    
        global::Android.Gms.Maps.MapView _googlaMap;

		protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
		{
            var view = bindingContext.BindingInflate(Resource.Layout.MapView, null, false);
		    _playServicesAvailable = CheckGooglePlayServicesAvailability();
		    if (_playServicesAvailable)
            {
                _googlaMap = view.FindViewById<global::Android.Gms.Maps.MapView>(Resource.Id.googlaMap);
                // Passes null instead of savedState, so the map view does not restore saved state.
                _googlaMap.OnCreate(null);
            }

		    return view;
		}
        
        public bool CheckGooglePlayServicesAvailability()
        {
            var activity = Activity;
            
            var status = global::Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(activity.ApplicationContext);
            if (status != global::Android.Gms.Common.ConnectionResult.Success)
            {
                global::Android.App.Dialog alertDialog = null;
                try
                {
                    // The library's own error dialog is tried first; if it throws, the exception
                    // is logged and the fallback dialog below is shown instead.
                    alertDialog = global::Android.Gms.Common.GooglePlayServicesUtil.GetErrorDialog(status, activity, 1);
                    alertDialog.CancelEvent += delegate { ShowPreviousScreen(); };
                }
                catch (Exception ex)
                {
                    Log.Error(GetType().Name, ex.Message);
                }

                if (alertDialog != null)
                {
                    alertDialog.Show();
                }
                else
                {
                    // The fallback dialog cannot be cancelled, so its positive button is the only
                    // way out; like the library dialog's cancel handler, it calls
                    // ShowPreviousScreen.
                    var dialogBuilder = new AlertDialog.Builder(activity);
                    dialogBuilder.SetTitle(Strings.Play_services_alert_title);
                    dialogBuilder.SetMessage(Strings.Play_services_alert_message);
                    dialogBuilder.SetCancelable(false);
                    dialogBuilder.SetPositiveButton(Strings.Update_dialog_submit_button_text,
                        (s, e) => { ShowPreviousScreen(); });
                    dialogBuilder.Show();    
                }
            }

           return status == global::Android.Gms.Common.ConnectionResult.Success;
        }

        private void ShowPreviousScreen()
        {
        }

        /// <summary>
        /// Runs only after CreateView has found the MapView. MapsInitializer is called before the
        /// listener builds camera updates. Each call registers a new listener, so every resume adds
        /// the markers again and moves the camera on the next layout pass.
        /// </summary>
        void SetupMap()
	    {
            _map = _googlaMap.Map;
            MapsInitializer.Initialize(Activity);
            // ReSharper disable once PossibleNullReferenceException
            View.ViewTreeObserver
                .AddOnGlobalLayoutListener(new GlobalLayoutListener(View, _map, ViewModel));
	    }

		public override void OnResume()
		{
			base.OnResume();

            // The null checks cover the case where Play services were missing and no MapView was
            // created.
            if (_googlaMap != null)
                _googlaMap.OnResume();

            if (_playServicesAvailable)
                SetupMap();
		}

		public override void OnPause()
		{
            base.OnPause();

            if (_googlaMap != null)
                _googlaMap.OnPause();
		}

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The MapView is destroyed through its Maps lifecycle first and its managed wrapper
            // disposed after; both fields are nulled so later callbacks skip them.
            if (_googlaMap != null)
            {
                _googlaMap.OnDestroy();
                _googlaMap.Dispose();
                _googlaMap = null;
            }

            if (_map != null)
            {
                _map.Dispose();
                _map = null;
            }
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            
            if (_googlaMap != null)
                _googlaMap.OnLowMemory();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (_googlaMap != null)
                _googlaMap.OnSaveInstanceState(outState);
        }

	    private class GlobalLayoutListener : Java.Lang.Object, global::Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
        {
	        private readonly View _view;
	        private readonly GoogleMap _map;
            private readonly MapViewModel _viewModel;

	        public GlobalLayoutListener(View view, GoogleMap map, MapViewModel viewModel)
	        {
	            _map = map;
	            _view = view;
	            _viewModel = viewModel;
	        }

	        public void OnGlobalLayout()
	        {
                // Removes itself at once, so the body runs only once per registration, on the
                // first layout pass, when the view has its width and height.
                _view.ViewTreeObserver.SafeRemoveOnGlobalLayoutListener(this);
	            
                // This query is deferred: each Any, Count, Max, Min and foreach below converts the
                // map points again into new MarkerOptions.
                var markers = _viewModel.MapPoints.Select(ConvertFromMapPoint);
	            var sumOfPosition = new LatLng(0.0, 0.0);
	            var zoom = 1.0f;

	            // With no points the camera targets latitude 0, longitude 0 at zoom 1; a single
	            // point gets zoom 15, centred on it.
	            if (markers.Any())
	            {
	                foreach (var markerOptions in markers)
	                {
                        sumOfPosition.Latitude += markerOptions.Position.Latitude;
                        sumOfPosition.Longitude += markerOptions.Position.Longitude;
	                }
                    sumOfPosition.Latitude /= markers.Count();
                    sumOfPosition.Longitude /= markers.Count();

                    if (markers.Count() > 1)
                    {
                        // Gives pixels per degree on each axis, and the smaller one sets the zoom.
                        // Example: a 1080 x 1920 view with a 0.5° longitude span and a 1° latitude
                        // span gives dx = 2160, dy = 1920, radius = 1920, and zoom = 1 + ln 1920 ≈
                        // 8.56.
                        double dx = _view.Width / (markers.Max(m => m.Position.Longitude) - markers.Min(m => m.Position.Longitude)), 
                            dy = _view.Height / (markers.Max(m => m.Position.Latitude) - markers.Min(m => m.Position.Latitude));

                        var radius = Math.Min(dx, dy);

                        zoom = (float) (1 + Math.Log(radius));
                    }
                    else
                    {
                        zoom = 15;
                    }
	            }

	            var cameraPositionBuilder = CameraPosition.InvokeBuilder();
                cameraPositionBuilder.Target(sumOfPosition);
                cameraPositionBuilder.Zoom(zoom);
	            var cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPositionBuilder.Build());

	            // The camera values are computed either way, but markers are added and the camera
	            // moved only if the map was obtained.
	            if (_map != null)
	            {
	                foreach (var markerOptions in markers)
	                {
	                    _map.AddMarker(markerOptions);
	                }
	                _map.MoveCamera(cameraUpdate);
	                _map.MapType = GoogleMap.MapTypeHybrid;
	            }
	        }
            
	        /// <summary>
	        /// Builds a marker that carries the point's title at its latitude and longitude.
	        /// </summary>
	        private static MarkerOptions ConvertFromMapPoint(MapPointEntity point)
	        {
	            var marker = new MarkerOptions();
                marker.SetTitle(point.Title);
	            marker.SetPosition(new LatLng(point.Latitude, point.Longitude));
	            return marker;
	        }
	    }
	}
}
