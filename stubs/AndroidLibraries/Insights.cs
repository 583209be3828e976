// Stand-in for Xamarin Insights (crash reporting service): remembers that it was initialized, sends nothing.
using System.Collections.Generic;
using Android.Content;

namespace Xamarin
{
	public static class Insights
	{
		public static bool IsInitialized { get; private set; }

		public static void Initialize(string apiKey, Context appContext)
		{
			IsInitialized = true;
		}

		public static void Identify(string uid, IDictionary<string, string> table)
		{
		}
	}
}
