/*
 * Response shapes for the conference home page: a list of named sections, each holding the
 * conference descriptions that ConferencesHomePageLoader turns into cached section items.
 */
using System.Collections.Generic;

namespace Events.Data.DTO
{
    public sealed class ConferencesHomeResult
    {
        public ConferencesHomeResult() {}

        public List<ConferenceHomeSection> Result { get; set; }

    }
    public sealed class ConferenceHomeSection
    {
        public ConferenceHomeSection () {}

        public string Section { get; set; }

        public List<DAL.ConferenceDescription> Events { get; set; }
    }
}
