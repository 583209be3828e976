/*
 * Wraps an MvvmCross bundle, built once from launch parameters, and forwards every read to it
 * while rejecting writes. The constructor translates raw key/value pairs in one of two ways. An
 * autologin start for the networking component's startup action copies each param.-prefixed value
 * without its prefix, plus the conference id. A meeting start maps pin, meetingId and conferenceId
 * to fixed keys, with the action set to meetingstatus. Every bundle also gets url_launcher set to
 * True and an appStarted value, which WasAppOpened reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.Content;

using Cirrious.MvvmCross.ViewModels;

using Events.Domain.Entities;

using Object = Java.Lang.Object;

namespace Events.Android.Utils
{
    internal sealed class UrlLauncherBundle : IMvxBundle
    {
        private readonly IMvxBundle _origin;

        public UrlLauncherBundle(IDictionary<string, string> rawData)
        {
            _origin = ToBundle(rawData);
        }

        /// <summary>
        /// Data is the wrapped bundle's dictionary, so it holds the translated keys rather than the
        /// raw input.
        /// </summary>
        public IDictionary<string, string> Data { get { return _origin.Data; } }

        public bool WasAppOpened
        {
            get
            {
                string value;
                // The comparison ignores case, so "true" from the raw data counts as opened, just
                // like bool.TrueString ("True").
                return Data.TryGetValue("appStarted", out value) && String.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
        }

        public IEnumerable<object> CreateArgumentList(IEnumerable<ParameterInfo> requiredParameters, string debugText)
        {
            return _origin.CreateArgumentList(requiredParameters, debugText);
        }

        public object Read(Type type)
        {
            return _origin.Read(type);
        }

        public T Read<T>() where T : new()
        {
            return _origin.Read<T>();
        }

        private static IMvxBundle ToBundle(IDictionary<string, string> rawData)
        {
            var bundle = new Dictionary<string, string>();

            // When neither marker key is present, only url_launcher and appStarted end up in the
            // bundle.
            if (rawData.ContainsKey("appstart#autologin"))
            {
                var component = rawData["component"];
                var action = rawData["action"];
                // Any other component or action adds nothing beyond the common keys.
                if ("networking".Equals(component)
                    && ("startup".Equals(action)))
                {
                    bundle.Add("networking", true.ToString());

                    var paramPrefix = "param.";
                    foreach (var kv in rawData.Where(kv => kv.Key.StartsWith(paramPrefix)))
                    {
                        // Example: param.login=abc becomes login=abc. Replace removes every
                        // occurrence of the prefix, not only the leading one, and Dictionary.Add
                        // throws ArgumentException if two entries map to the same key.
                        bundle.Add(kv.Key.Replace(paramPrefix, String.Empty), kv.Value);
                    }

                    bundle.Add("conferenceId", rawData["conferenceId"]);
                }
            }
            else if (rawData.ContainsKey("appstart#meeting"))
            {
                var meetingPincode = rawData["pin"];
                var meetingId = rawData["meetingId"];
                var conferenceId = rawData["conferenceId"];

                bundle.Add("action", "meetingstatus");
                bundle.Add("pin", meetingPincode);
                bundle.Add("meeting", meetingId);
                bundle.Add("conferenceId", conferenceId);
            }

            // When the raw data lacks appStarted, it is stored as False, so WasAppOpened returns
            // false.
            bundle.Add("url_launcher", bool.TrueString);
            string appStatrtedStr;
            if (!rawData.TryGetValue("appStarted", out appStatrtedStr))
                appStatrtedStr = bool.FalseString;
            bundle.Add("appStarted", appStatrtedStr);
            return new MvxBundle(bundle);
        }

        public void Write(object toStore)
        {
            throw new InvalidOperationException("Bundle is readonly");
        }
    }
}
