// Stand-in for Xamarin Insights (crash reporting service): keeps the key and the identified user, sends nothing.
using System.Collections.Generic;
using Android.Content;

namespace Xamarin
{
	public static class Insights
	{
		private static readonly object Lock = new object();
		private static string _apiKey;
		private static string _userId;
		private static IDictionary<string, string> _traits;

		public static bool IsInitialized { get; private set; }

		public static void Initialize(string apiKey, Context appContext)
		{
			lock (Lock)
			{
				_apiKey = apiKey;
				IsInitialized = true;
			}
		}

		public static void Identify(string uid, IDictionary<string, string> table)
		{
			lock (Lock)
			{
				_userId = uid;
				_traits = table == null ? null : new Dictionary<string, string>(table);
			}
		}
	}
}
