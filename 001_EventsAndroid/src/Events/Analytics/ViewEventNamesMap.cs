/*
 * Maps view class names to analytics screen event names in a table filled once by the static
 * constructor.
 */
using System.Collections.Generic;
using Events.Android.Views;

namespace Events.Analytics
{
	public static class ViewEventNamesMap
	{
		private static IDictionary<string, string> viewEventNamesMap;

		static ViewEventNamesMap()
		{
			viewEventNamesMap = new Dictionary<string, string>()
			{
				{ typeof(NewTimeTableView).Name, "Schedule Viewed" },
				{ typeof(FavoritesListView).Name, "Favorites Viewed" },
				{ typeof(SpeakerListView).Name, "Speakers List Viewed" },
				{ typeof(AboutDescriptionView).Name, "About Viewed" },
				{ typeof(MapView).Name, "Map Viewed" },
				{ typeof(GalleryView).Name, "Gallery Viewed" },
				{ typeof(DocumentListView).Name, "Documents List Viewed" },
				{ typeof(SignUpView).Name, "Autorization Screen Viewed" }
			};
		}

		/// <summary>
		/// Returns null for a name that is not in the table. A null viewName makes TryGetValue
		/// throw ArgumentNullException.
		/// </summary>
		public static string GetEventName(string viewName)
		{
			string result = null;
			bool isExists = viewEventNamesMap.TryGetValue(viewName, out result);

			return isExists ? result : null;
		}
	}
}
