/*
 * Base for session-like entities whose properties map to JSON keys and SQLite columns. Every time
 * setter tags its value as UTC. RealStartTimeUtc and RealEndTimeUtc prefer the optional display
 * times over the scheduled ones. Advanced settings live in one column as a JSON string and are
 * parsed again on each read. RatingEnabled and QuestionsEnabled resolve a button's visibility in
 * order: first this event's settings, then the conference-wide settings from the
 * IConferenceManager resolved through Mvx, and otherwise true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Data;
using Events.Data.Domain;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    public class BaseEventEntity : Entity
    {
        private DateTime _startTime;
        private DateTime _endTime;
        private DateTime? _realStartTime;
        private DateTime? _realEndTime;
        private string _advancedSettings;
        private List<LocationEntity> _locationList;
        private List<ContactEntity> _speakerList;
		
		private IList<AttachmentEntity> _attachments;

        /// <summary>
        /// ImagePath's setter and Image both go through this RemoteFile.
        /// </summary>
        public RemoteFile ImageFile = new RemoteFile();

        [JsonProperty("style")]
        public EventStyle Style { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("ImagePath")]
        public string ImagePath
        {
            get
            {
                // For filler and common events the getter returns Icon. The setter writes to
                // ImageFile whatever the style, so for those styles a value that is set is not the
                // value read back.
                if (Style == EventStyle.FillerEvent || Style == EventStyle.CommonEvent)
                    return Icon;
                return ImageFile.RemoteUrl;
            }
            set { ImageFile.SetupUrl(value); }
        }

        [JsonProperty("Icon")]
        public string Icon { get; set; }

        [JsonProperty("IconPath")]
        public string FillerIconPath { get; set; }

        [Ignore]
        public string Image { get { return ImageFile.LocalName; } }

        [Ignore]
        public List<LocationEntity> LocationList
        {
            // When nothing has been set, each read returns a new empty list, and items added to it
            // are not kept. Assign a list through the setter instead.
            get { return _locationList != null ? _locationList : new List<LocationEntity>(); }
            set { _locationList = value; }
        } // need to ignore for serialization

        [JsonProperty("locationsIds"), Ignore]
        public List<int> LocationIds { get; set; }

        [Ignore]
        public List<ContactEntity> SpeakersList
        {
            // Same rule as LocationList: an unset value yields a fresh empty list on every read.
            get { return _speakerList ?? new List<ContactEntity>(); }
            set { _speakerList = value; }
        } // need to ignore for serialization

        [JsonProperty("speakersIds"), Ignore]
        public List<int> SpeakersId { get; set; }

		[Ignore, JsonProperty("Attachments")]
		public IList<AttachmentEntity> Attachments
		{
			// When unset, this returns an empty array, which is fixed-size, so calling Add on it
			// throws.
			get { return _attachments ?? new AttachmentEntity[0]; }
			set {
				_attachments = value;
				// Stamps each attachment's SessionId with the current Id, so Id must be set before
				// Attachments. Otherwise the attachments get whatever Id holds at that moment, 0
				// by default.
				if (_attachments != null)
					foreach(var a in _attachments) a.SessionId = Id;
			}
		}

		[Ignore, JsonProperty ("AdvancedSettings")]
		public AdvancedSettingEntity[] AdvancedSettings
		{
			get {
				// An empty or null string gives an empty array. Any other value is deserialized
				// into a new array on every read, so changing elements has no effect until the
				// array is assigned back.
				return string.IsNullOrEmpty (_advancedSettings) ? new AdvancedSettingEntity[0] : JsonConvert.DeserializeObject<AdvancedSettingEntity[]> (_advancedSettings);
			}
			set {
				// Assigning null stores the text "null", and the getter then turns that back into
				// null rather than an empty array.
				_advancedSettings = JsonConvert.SerializeObject (value);
			}
		}
		
		/// <summary>
		/// The same backing string is the SQLite column AdvancedSettingEntity. JSON skips this
		/// property so payloads carry the array form through AdvancedSettings.
		/// </summary>
		[JsonIgnore, Column("AdvancedSettingEntity")]
		public string AdvancedSettingEntityString {
			get {
				return _advancedSettings;
			}
			set {
				_advancedSettings = value;
			}
		}

		[JsonProperty ("color")]
		public virtual string Color { get; set; }

        [JsonConverter(typeof(ConferenceDateTimeConverter))]
        [JsonProperty("startTime")]
        public DateTime StartTimeUtc
        {
            get { return _startTime; }
            // SpecifyKind only relabels the value and does not convert it: a parsed 10:00 is
            // stored as 10:00 UTC.
            set { _startTime = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        [JsonConverter(typeof(ConferenceDateTimeConverter))]
        [JsonProperty("endTime")]
        public DateTime EndTimeUtc
        {
            get { return _endTime; }
            set { _endTime = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        [JsonProperty("DisplayStartTime")]
        [JsonConverter(typeof(ConferenceDateTimeConverter))]
        public DateTime? DisplayStartTimeUtc
        {
            get { return _realStartTime; }
            // Null passes through unchanged. A value gets the same UTC relabelling as
            // StartTimeUtc.
            set { _realStartTime = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?) null; }
        }

        [JsonProperty("DisplayEndTime")]
        [JsonConverter(typeof(ConferenceDateTimeConverter))]
        public DateTime? DisplayEndTimeUtc
        {
            get { return _realEndTime; }
            set { _realEndTime = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?) null; }
        }

        [Ignore, JsonIgnore]
        public DateTime RealStartTimeUtc
        {
            get {
                var realStartTime = DisplayStartTimeUtc;
                // For example, with no DisplayStartTime this returns StartTimeUtc; with
                // DisplayStartTime 09:30 it returns 09:30 whatever the scheduled start is.
                return realStartTime.HasValue ? realStartTime.Value : StartTimeUtc;
            }
        }

        [Ignore, JsonIgnore]
        public DateTime RealEndTimeUtc
        {
            get {
                var realEndTime = DisplayEndTimeUtc;
                return realEndTime.HasValue ? realEndTime.Value : EndTimeUtc;
            }
        }

        public override string ToString()
        {
            return String.Format("[{0}: Id={1}, Title={2}", this.GetType().Name, this.Id, this.Title);
        }

        [Ignore, JsonIgnore]
        public bool RatingEnabled
        {
            get {
                return ShallShowButton ("Rating", "Sessions", "Rating");
            }
        }

        [Ignore, JsonIgnore]
        public bool QuestionsEnabled
        {
            get {
                return ShallShowButton ("Questions", "Sessions", "Questions");
            }
        }

        /// <summary>
        /// For RatingEnabled the lookup runs like this. An event setting whose Feature is "Rating"
        /// returns its Enabled value. Otherwise the "Sessions" conference setting is found, then
        /// its "Rating" component. An "enabled" entry there of "false" gives false. If there is no
        /// matching entry at all, the result is true.
        /// </summary>
        private bool ShallShowButton (string localFeatureName, string globalFeatureName, string globalComponentName)
        {
            // firstly let's check show setting for event
            if (AdvancedSettings != null) {
                // The first matching local setting decides, even when it is disabled. The
                // conference-level lookup is then never reached.
                var localSetting = AdvancedSettings.FirstOrDefault (x =>
                    x.Feature == localFeatureName);
                
                if (localSetting != null) {
                    return localSetting.Enabled;
                }
            }
            
            // then let's check global setting for conference
            var conferenceManager = Mvx.Resolve<IConferenceManager> ();
            var globalSetting = conferenceManager.CurrentConference.Settings.AdvancedSettings.FirstOrDefault (x =>
                x.Name == globalFeatureName);
            
            if (globalSetting != null) {
                var globalComponentSetting = globalSetting.Settings.FirstOrDefault (x =>
                    x.Name == globalComponentName);
                
                if (globalComponentSetting != null) {
                    var settingEnabled = globalComponentSetting.Settings.ContainsKey ("enabled");
                    // A component without an "enabled" key counts as hidden. Boolean.Parse throws
                    // FormatException for text other than true or false, in any letter case.
                    return settingEnabled ? Boolean.Parse (globalComponentSetting.Settings ["enabled"]) : false;
                }
            }
            
            // then the button is shown by default
            return true;
        }
    }
}
