/*
 * Maps icon names to short icon strings through one lazily created instance. GetIcon passes
 * one-character names through, looks longer names up in _items, and returns string.Empty for any
 * name not in the map. CommonIcons, ByImage and SegmentIcons hold name constants for callers, and
 * only some CommonIcons values are keys of _items.
 */
using System;
using System.Collections.Generic;

namespace Events.Utils
{
    public class IconResolver
    {


        /// <summary>
        /// A Lazy&lt;T&gt; built from just a factory creates the instance once, even under
        /// concurrent first access; the private constructor leaves this as the only way to get one.
        /// </summary>
        public static readonly Lazy<IconResolver> _instanceHolder = new Lazy<IconResolver>(() => new IconResolver());

        public static IconResolver Instance {
            get
            {
                return _instanceHolder.Value;
            }
        }

        /// <summary>
        /// Keys are case-sensitive, because the default Dictionary comparer is used.
        /// </summary>
        private readonly IDictionary<string, string> _items = new Dictionary<string, string>
        {
            { "schedule",  "a" },
            { "speakers",  "b" },
            { "news",      "c" },
            { "about",     "d" },
            { "aboutmap",  "e" },
            { "web",       "f" },
            { "chat",      "g" },
            { "documents", "h" },
            { "sponsors",  "i" },
			{ "gallery",   "k" },
			{ "profile",   "l" }
        };

		private IconResolver()
		{
		}

        /// <summary>
        /// CommonIcons for templates.
        /// </summary>
        public static class CommonIcons
        {
            public const string Schedule = "schedule";
            /// <summary>
            /// Not a key in _items, so GetIcon("favorites") returns string.Empty; the same holds
            /// for WhatsOn, IndoorMap and Account.
            /// </summary>
            public const string Favorites = "favorites";
            public const string WhatsOn = "whatson";
            public const string Speakers = "speakers";
            public const string News = "news";
            public const string About = "about";
            public const string Map = "aboutmap";
            public const string IndoorMap = "indoormap";
            public const string Web = "web";
            [Obsolete("chat removed")]
            public const string Chat = "chat";
            public const string Documents = "documents";
            public const string Sponsors = "sponsors";
			public const string Gallery = "gallery";
			public const string Account = "account";
			public const string Profile = "profile";
            public const string None = "";
        };

        public static class ByImage
		{
			/// <summary>
			/// This value has length 1, so GetIcon returns it unchanged without a lookup.
			/// </summary>
			public const string Compas = "j";
		}

        /// <summary>
        /// CommonIcons for Segmented Icons
        /// </summary>
        public static class SegmentIcons
        {
            /// <summary>
            /// None of these values are keys of _items, so passing them to GetIcon yields
            /// string.Empty.
            /// </summary>
            public const string Schedule   =   "ic_schedule";
            public const string Favorites  =   "ic_favorites";
            public const string WhatsOn    =   "ic_whats_on";
            public const string Speakers   =   "ic_speakers";
            public const string News       =   "ic_news";
            public const string About      =   "ic_about";
            public const string Map        =   "ic_map";
            public const string IndoorMap  =   "ic_indoormap";
            public const string Web        =   "ic_web";
            [Obsolete("chat removed")]
            public const string Chat       =   "ic_chat";
            public const string Documents  =   "ic_documents";
            public const string Sponsors   =   "ic_sponsors";
			public const string Gallery    =   "ic_gallery";
			public const string Account    =   "ic_account";
			public const string None       =   "";
        };

        /// <summary>
        /// Returns string representation of the icon given its name.
        /// </summary>
        /// <param name="name">Icon name.</param>
        public string GetIcon(string name, bool pressed=false)
        {
            // Составная иконка в кэше обозначается только одним символом, и мы возвращаем ее как есть
            if (name.Length == 1)
                return name;

            // A null name fails at the Length check before it reaches this lookup.
            if(_items.ContainsKey(name))
                return _items[name];
            return string.Empty;
        }
    }

}
