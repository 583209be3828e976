/*
 * Turns an app launch URL into a flat string-to-string parameter map. A static table maps
 * regular-expression patterns to factories; the static Parse tries every pattern against the URL,
 * builds a link for a match, and then calls that link's own Parse to fill Params. A null URL or
 * one that matches no pattern gives null. The private constructor means only the nested link types
 * can derive from this class.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Events.Android.Utils
{
    abstract class StartupLink 
    {
        private static readonly IDictionary<string, Func<string, StartupLink>> _creatorByPattern =
            new Dictionary<string, Func<string, StartupLink>>();
        private readonly string _url;

        protected abstract void Parse();

        static StartupLink()
        {
            _creatorByPattern.Add(AutologinLink.Pattern, (url)=> { return new AutologinLink(url); });
            _creatorByPattern.Add(MeetingLink.Pattern, (url) => { return new MeetingLink(url); });
        }

        private StartupLink(string url)
        {
            _url = url;
        }

        private readonly IDictionary<string, string> _params = new Dictionary<string, string>();

        public static StartupLink Parse(string url)
        {
            if (url == null) return null;

            StartupLink result = null;
            // The loop does not stop at the first match, so if several patterns matched, the
            // factory for the last one in enumeration order would win.
            foreach (var entry in _creatorByPattern)
            {
                var regex = new Regex(entry.Key);
                var match = regex.Match(url);
                if (match.Success)
                {
                    result = entry.Value(url);
                }
            }
            if (result != null) { result.Parse(); }
            return result;
        }

        protected string Url { get { return _url; } }
        public IDictionary<string, string> Params { get { return _params; } }

        private sealed class AutologinLink : StartupLink
        {
            public const string Pattern = @"^bravodor[0-9]{1,10}://bravodor.com/(?<action>\w+)/(?<conferenceId>\d+)/(?<component>\w+)(?<params>[a-zA-Z0-9=?&%]*)$";

            public AutologinLink(string url) : base(url) { }

            protected override void Parse()
            {
                var regex = new Regex(Pattern);
                var match = regex.Match(Url);

                if (match.Success)
                {
                    string component = match.Groups.GetValueIfSuccess("component");
                    string conferenceId = match.Groups.GetValueIfSuccess("conferenceId");
                    string action = match.Groups.GetValueIfSuccess("action");
                    string paramsStr = match.Groups.GetValueIfSuccess("params");

                    Dictionary<string, string> paramsDict = 
                        new Dictionary<string, string>();
                    // Parameters need a leading '?' and more than three characters in all, so ?a=1
                    // is read but ?a= is not; ?a=1&b&c=2 keeps a and c, because pieces without
                    // exactly one '=' are skipped. A repeated key makes Dictionary.Add throw.
                    if (paramsStr != null && paramsStr.Length > 3 && paramsStr.IndexOf('?') == 0)
                    {
                        paramsStr = paramsStr.Substring(1);
                        string[] pairs = paramsStr.Split('&');
                        foreach (var keyValue in pairs)
                        {
                            var value = keyValue.Split('=');
                            if (value.Length == 2)
                            {
                                paramsDict.Add(value[0], value[1]);
                            }
                        }
                    }
                    uint conferenceIdValue;
                    // A value outside the uint range, such as 4294967296, fails to parse and is
                    // stored as 0.
                    if (!UInt32.TryParse(conferenceId, out conferenceIdValue))
                    {
                        conferenceIdValue = 0;
                    }

                    Params.Add("appstart#autologin", bool.TrueString);
                    Params.Add("component", component);
                    Params.Add("conferenceId", conferenceIdValue.ToString());
                    Params.Add("action", action);
                    // Query keys get a param. prefix so they cannot overwrite the fixed keys added
                    // above; ?a=1 becomes param.a = 1.
                    foreach(var pd in paramsDict)
                    {
                        Params.Add(string.Format("param.{0}",pd.Key), pd.Value);
                    }
                }
                else
                {
                    // Only reachable if Parse runs on a URL that fails the pattern; the static
                    // Parse builds this type only after a match.
                    throw new InvalidOperationException();
                }
            }
        }

        private sealed class MeetingLink : StartupLink
        {
            /// <summary>
            /// Values are taken as digit strings and not parsed, so leading zeros are kept; the
            /// (.*) part accepts any host and path before the app id.
            /// </summary>
            public const string Pattern = @"^https://(.*)/(?<appId>\d+)/(?<conferenceId>\d+)/redirect/meetings/(?<meetingId>\d+)/(?<pin>\d+)$";
         
            public MeetingLink(string url) : base(url) { }

            protected override void Parse()
            {
                var regexp = new Regex(Pattern);
                var match = regexp.Match(Url);

                if (match.Success)
                {
                    Params.Add("appstart#meeting", true.ToString());
                    Params.Add("meetingId", match.Groups.GetValueIfSuccess("meetingId"));
                    Params.Add("appId", match.Groups.GetValueIfSuccess("appId"));
                    Params.Add("conferenceId", match.Groups.GetValueIfSuccess("conferenceId"));
                    Params.Add("pin", match.Groups.GetValueIfSuccess("pin"));
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
