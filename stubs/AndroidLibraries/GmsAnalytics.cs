// Stand-in for Google Play services Analytics v4 (an analytics service): trackers keep their fields and log each hit; nothing is sent.
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Analytics
{
	public interface ILogger : IJavaObject
	{
		int LogLevel { get; set; }
		void Error(Java.Lang.Exception exception);
		void Error(string message);
		void Info(string message);
		void Verbose(string message);
		void Warn(string message);
	}

	public sealed class GoogleAnalytics : Java.Lang.Object
	{
		private const int VerboseLevel = 0;
		private static readonly GoogleAnalytics Instance = new GoogleAnalytics();

		public static GoogleAnalytics GetInstance(Context context)
		{
			return Instance;
		}

		public ILogger Logger { get; set; }

		public Tracker NewTracker(string trackingId)
		{
			return new Tracker(this, trackingId);
		}

		/// <summary>
		/// Ignored in this stub. In the real library, dry run keeps hits from being sent, and this
		/// stub never sends any.
		/// </summary>
		public void SetDryRun(bool dryRun)
		{
		}

		public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds)
		{
		}

		internal void Log(string message)
		{
			var logger = Logger;
			if (logger != null && logger.LogLevel <= VerboseLevel)
				logger.Verbose(message);
		}
	}

	public sealed class Tracker : Java.Lang.Object
	{
		private readonly GoogleAnalytics _analytics;
		private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

		internal Tracker(GoogleAnalytics analytics, string trackingId)
		{
			_analytics = analytics;
			_fields["&tid"] = trackingId;
		}

		public void EnableAdvertisingIdCollection(bool enabled)
		{
			Set("&ate", enabled ? "1" : "0");
		}

		public void EnableAutoActivityTracking(bool enabled)
		{
			Set("&aat", enabled ? "1" : "0");
		}

		public void EnableExceptionReporting(bool enabled)
		{
			Set("&aer", enabled ? "1" : "0");
		}

		/// <summary>The field goes with every later hit; a null value removes it.</summary>
		public void Set(string key, string value)
		{
			lock (_fields)
			{
				if (value == null)
					_fields.Remove(key);
				else
					_fields[key] = value;
			}
		}

		/// <summary>The hit, with the tracker's fields under its own, goes to the log.</summary>
		public void Send(IDictionary<string, string> parameters)
		{
			Dictionary<string, string> hit;
			lock (_fields)
			{
				hit = new Dictionary<string, string>(_fields);
				foreach (var parameter in parameters)
					hit[parameter.Key] = parameter.Value;
			}
			// The real tracker queues the hit for dispatch to Google Analytics. This stub only
			// writes it to the logger at verbose level, so with no logger, or one set above
			// verbose, the hit leaves no trace.
			_analytics.Log("Hit recorded: " + string.Join(", ", hit));
		}
	}
}

namespace Android.Gms.Analytics.HitBuilders
{
	public class EventBuilder
	{
		private readonly Dictionary<string, string> _hit = new Dictionary<string, string> { { "&t", "event" } };

		public EventBuilder(string category, string action)
		{
			_hit["&ec"] = category;
			_hit["&ea"] = action;
		}

		public IDictionary<string, string> Build()
		{
			return new Dictionary<string, string>(_hit);
		}
	}
}
