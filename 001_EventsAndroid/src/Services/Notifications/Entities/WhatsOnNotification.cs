/*
 * A scheduled notification that also carries a list of favorite notifications. The favorites are
 * flattened into its bundle and rebuilt from it.
 */
using System.Collections.Generic;
using Android.OS;

namespace Events.Android.Services.Notifications.Entities
{
    internal sealed class WhatsOnNotification : ScheduledNotification
    {
        public List<FavoriteNotification> Favorites { get; } = new List<FavoriteNotification>();

        public override void SetupFromBundle(Bundle bundle)
        {
            base.SetupFromBundle(bundle);
            // Expects the key list written by ToBundle. Favorites are added to the existing list
            // without clearing it first.
            var keys = bundle.GetStringArray("favorite_keys");
            foreach (var key in keys)
            {
                var notification = new FavoriteNotification();
                notification.SetupFromBundle(bundle.GetBundle(key));
                Favorites.Add(notification);
            }
        }

        public override Bundle ToBundle()
        {
            var bundle = base.ToBundle();
            var favoriteKeys = new List<string>();
            foreach (var favorite in Favorites)
            {
                // Each favorite's bundle is stored under its hash code. The key list lets
                // SetupFromBundle find them again in order.
                var key = favorite.GetHashCode().ToString();
                bundle.PutBundle(key, favorite.ToBundle());
                favoriteKeys.Add(key);
            }
            bundle.PutStringArray("favorite_keys", favoriteKeys.ToArray());
            return bundle;
        }
    }
}
