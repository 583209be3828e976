/*
 * Search response shape with two separate conference lists, the matched results and a featured
 * set.
 */
using System.Collections.Generic;

namespace Events.Data.DTO
{
    public sealed class ConferencesSearchResult
    {
        public ConferencesSearchResult() {}

        public List<DAL.ConferenceDescription> Result { get; set; }

        public List<DAL.ConferenceDescription> Featured { get; set; }
    }
}
