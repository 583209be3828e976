/*
 * Newtonsoft.Json-bound models for a tweet author and for a user mentioned in a tweet. Raw JSON
 * fields land in attributed properties, and ignored properties derive the values callers read: a
 * resized image URI and a start/end location.
 */
using System;
using Newtonsoft.Json;

namespace Events.Components.Twitter
{
    class TwitterUser : ITwitterUser
    {
        public TwitterUser()
        {
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("screen_name")]
        public string ScreenName { get; set; }

        [JsonProperty("profile_image_url")]
        public string _JImageUrl { get; set; }

        [JsonIgnore]
        public Uri ImageUrl { get { return new Uri(_JImageUrl.Replace("_normal", "_reasonably_small")); } }
    }

    class TwitterUserMention : ITwitterUserMention
    {
        public TwitterUserMention()
        {
        }

        [JsonIgnore]
        public ITwitterUser User { get { return new TwitterUser { Name = _JName, ScreenName = _JScreentName }; } }

        [JsonProperty("name")]
        public string _JName { get; set; }

        [JsonProperty("screen_name")]
        public string _JScreentName { get; set; }

        [JsonProperty("indices")]
        public System.Collections.Generic.List<int> Indicies { get; set; }

        [JsonIgnore]
        public TweetEntityLocation Location 
        {
            get 
            {
                // Indices are read as start then end; without them the location is the default
                // value.
                if (Indicies != null)
                    return new TweetEntityLocation { Start = Indicies[0], End = Indicies[1] };
                return default(TweetEntityLocation);
            }
        }
    }
}
