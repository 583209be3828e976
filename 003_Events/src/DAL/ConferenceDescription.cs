/*
 * A plain mutable description of one conference, shaped for JSON and data access; the home page
 * loader stores these through its accessor.
 */
using System;

namespace Events.DAL
{
    /// <summary>
    /// The debugger shows only the id and title, for example [Conference Id=5 Title='Expo'].
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("[Conference Id={Id} Title='{Title}']")]
    public sealed class ConferenceDescription
    {
        public ConferenceDescription() {}

        public int Id { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }

        public string ShortAlias { get; set; }

        public string Time { get; set; }

        public string Place { get; set; }

        public string Icon { get; set; }

        public string Background { get; set; }

        public string Color { get; set; }

        public string Status { get; set; }

        public string RegistrationLink { get; set; }

        /// <summary>
        /// Url is typed as Uri, while RegistrationLink stays a plain string.
        /// </summary>
        public Uri Url { get; set; }
    }
}
