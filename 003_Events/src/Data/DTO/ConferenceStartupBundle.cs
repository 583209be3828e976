using System;
using System.Diagnostics;
using Newtonsoft.Json;

using Events.AppSettings;


namespace Events.Data.DTO
{
    [DebuggerDisplay(@"[PreviewResponse: Id={ConferenceId} IsPreview={IsPreview} Server={Server}]")]
    public sealed class ConferenceStartupBundle
    {
        public ConferenceStartupBundle()
        {
        }

        public Int32? Server
        {
            get;
            set;
        }

        public Boolean? IsPreview
        {
            get;
            set;
        }

        public int ConferenceId
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from Server and kept out of JSON, so only the numeric Server field is
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public ServerMode ServerMode
        {
            get
            {
                var serverMode = Server;
                // Only 1 maps to Test; null, 0 or any other number means Production.
                return serverMode == 1 && serverMode.HasValue ? ServerMode.Test : ServerMode.Production;
            }

            set
            {
                // Values other than Production and Test leave Server unchanged.
                switch (value)
                {
                    case ServerMode.Production:
                        Server = 0;
                        break;
                    case ServerMode.Test:
                        Server = 1;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// The conference is opened from a scanned QR code; the preview app shows preview content
        /// unless the bundle says otherwise. The same holds for the two methods below.
        /// </summary>
        public ConferenceStartupBundle AsScan()
        {
            IsPreview = IsPreview ?? true;
            return this;
        }

        /// <summary>
        /// The conference is opened by a PIN code.
        /// </summary>
        public ConferenceStartupBundle AsQrCode()
        {
            IsPreview = IsPreview ?? true;
            return this;
        }

        /// <summary>
        /// The conference opened last is opened again.
        /// </summary>
        public ConferenceStartupBundle AsRecentlyOpened()
        {
            IsPreview = IsPreview ?? true;
            return this;
        }
    }
}
