/*
 * Session summary stored in the Sessions table. It adds a nullable track Id, an attached track
 * summary and a thumbnail to the base event, and it derives Color from the track when one is
 * attached.
 */
using System;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data.Domain;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("Sessions")]
    public class EventShortEntity : BaseEventEntity
    {
        public EventShortEntity()
        {
        }

        [Obsolete("fallback for iOS Version")]
        public bool Favorite { get; set; }

        public RemoteFile ThumbnailFile = new RemoteFile();
        public override string Color
        {
            // TrackShort's color wins whenever a track is attached. The setter always writes the
            // event's own color, which is seen only when there is no track.
            get { return TrackShort != null ? TrackShort.Color : base.Color; }
            set { base.Color = value; }
        }

        [Ignore]
        public TrackShortEntity TrackShort { get; set; }


        [Ignore]
        public int pTrackId
        {
            // A null track Id reads as 0. Setting this always stores a non-null value, so writing
            // 0 gives NullableTrackId 0, not null.
            get { return NullableTrackId.HasValue ? NullableTrackId.Value : 0; }
            set { NullableTrackId = value; }
        }

        [JsonProperty("TrackId")]
        public Nullable<int> NullableTrackId { get; set; }

        [Ignore]
        public string Thumbnail { get { return ThumbnailFile.LocalName; } }

        public string TileImage
        {
            // For example, Color "#FF8800" with Thumbnail "abc" gives "FF8800abc.png". A null
            // Color throws here.
            get { return this.Color.Replace("#", String.Empty) + String.Format("{0}.{1}", Thumbnail, "png"); }
        }

        [Ignore, Obsolete("fallback for iOS Version")] //for ios
        public string TrackStr { get; set; }

        public string ThumbnailPath
        {
            get { return ThumbnailFile.RemoteUrl; }
            set { this.ThumbnailFile.SetupUrl(value); }
        }
    }
}
