/*
 * Deserialized pair of profile images read from the image and thumbnail JSON fields and exposed
 * read-only through IProfileImages; a field missing from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace Events.Android.Misc.Networking
{
    internal sealed class JsonProfileImages : IProfileImages
    {
        [JsonProperty("image")]
        public JsonProfileImage Image { get; set; }

        [JsonProperty("thumbnail")]
        public JsonProfileImage Thumbnail { get; set; }

        #region IProfileImages Members

        IProfileImage IProfileImages.Image
        {
            get { return Image; }
        }

        IProfileImage IProfileImages.Thumbnail 
        {
            get { return Thumbnail; }
        }

        #endregion
    }
}
