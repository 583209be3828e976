// Stand-in for Google Play services Maps v2 (a map renderer): the map keeps its markers, camera and type, and draws nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Gms.Maps
{
	using Android.Gms.Maps.Model;

	public static class MapsInitializer
	{
		public static int Initialize(Context context)
		{
			return Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(context);
		}
	}

	public class MapView : FrameLayout
	{
		private GoogleMap _map;

		public MapView(Context context) : base(context)
		{
		}

		public MapView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>The map exists from OnCreate to OnDestroy.</summary>
		public GoogleMap Map { get { return _map; } }

		public void OnCreate(Bundle savedInstanceState)
		{
			// A map is created even when Play services count as missing; the real MapView's map
			// would be null then. Each OnCreate also starts an empty map, dropping earlier markers
			// and camera.
			_map = new GoogleMap();
		}

		/// <summary>
		/// This lifecycle call and those below do nothing in this stub. The real MapView resumes,
		/// pauses and frees its rendering here and saves its state into the bundle.
		/// </summary>
		public void OnResume()
		{
		}

		public void OnPause()
		{
		}

		public void OnDestroy()
		{
			_map = null;
		}

		public void OnLowMemory()
		{
		}

		public void OnSaveInstanceState(Bundle outState)
		{
		}
	}

	public sealed class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1;
		public const int MapTypeHybrid = 4;

		private readonly List<Marker> _markers = new List<Marker>();

		internal GoogleMap()
		{
			MapType = MapTypeNormal;
		}

		public int MapType { get; set; }
		/// <summary>What the map shows, for the launcher.</summary>
		public IList<Marker> Markers { get { return _markers; } }
		public CameraPosition CameraPosition { get; private set; }

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker(options.Position, options.Title);
			_markers.Add(marker);
			return marker;
		}

		public void MoveCamera(CameraUpdate update)
		{
			// Only the position is stored; the real map also redraws at the new view.
			CameraPosition = update.Position;
		}
	}

	public sealed class CameraUpdate : Java.Lang.Object
	{
		internal CameraUpdate(CameraPosition position)
		{
			Position = position;
		}

		internal CameraPosition Position { get; private set; }
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
		{
			return new CameraUpdate(cameraPosition);
		}
	}
}

namespace Android.Gms.Maps.Model
{
	public sealed class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public sealed class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public string Title { get; private set; }

		public MarkerOptions SetPosition(LatLng position)
		{
			Position = position;
			return this;
		}

		public MarkerOptions SetTitle(string title)
		{
			Title = title;
			return this;
		}
	}

	public sealed class Marker : Java.Lang.Object
	{
		internal Marker(LatLng position, string title)
		{
			Position = position;
			Title = title;
		}

		public LatLng Position { get; private set; }
		public string Title { get; private set; }
	}

	public sealed class CameraPosition : Java.Lang.Object
	{
		private CameraPosition(LatLng target, float zoom)
		{
			Target = target;
			Zoom = zoom;
		}

		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }

		public static Builder InvokeBuilder()
		{
			return new Builder();
		}

		public sealed class Builder : Java.Lang.Object
		{
			private LatLng _target;
			private float _zoom;

			public Builder Target(LatLng target)
			{
				_target = target;
				return this;
			}

			public Builder Zoom(float zoom)
			{
				_zoom = zoom;
				return this;
			}

			public CameraPosition Build()
			{
				if (_target == null)
					throw new InvalidOperationException("The camera has no target.");
				return new CameraPosition(_target, _zoom);
			}
		}
	}
}
