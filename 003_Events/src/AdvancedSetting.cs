/*
 * Plain data holders for feature settings: AdvancedSetting names a group of ComponentSetting
 * entries, each a name with a string-to-string map, and AdvancedSettingEntity pairs a feature name
 * with an on/off flag read from the JSON keys "feature" and "enabled".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Events
{
    public class AdvancedSetting
    {
        public const string QUESTIONS = "Questions";
        public const string SESSIONS = "Sessions";

        public string Name { get; set; }

        public IList<ComponentSetting> Settings { get; set; }
    }

    public class ComponentSetting
    {
        public const string PREMODERATION = "Premoderation";
        /// <summary>
        /// Lower case, the same text as the "enabled" JSON key of AdvancedSettingEntity.
        /// </summary>
        public const string ENABLED = "enabled";
        public const string QUESTIONS = "Questions";
        public const string RATING = "Rating";

        public string Name { get; set; }

        public IDictionary<string, string> Settings { get; set; }
    }

    public class AdvancedSettingEntity
    {
        public const string PREMODERATION = "Premoderation";
        public const string QUESTIONS = "Questions";
        public const string RATING = "Rating";

        [JsonProperty("feature")]
        public string Feature { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
