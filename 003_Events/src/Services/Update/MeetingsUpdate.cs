/*
 * Holds a list of meetings parsed from server JSON and merges it into the database session when
 * applied. The Update attribute gives a relative path that ends in "eventId=", and the networking
 * loader appends the conference id to it.
 */
using System.Collections.Generic;
using Events.Domain.Entities;
using Events.DAL.Repository;
using Cirrious.CrossCore;
using Events.DAL.Merger;
using Events.Conference;
using Newtonsoft.Json;

namespace Events.Services.Update
{
    [Update("networking/api/meetings/mobile?eventId=", useAuth: true)]
    public class MeetingsUpdate : IUpdate
    {
        #region Constants

        const string LTAG = "MeetingsUpdate";

        #endregion

        readonly IList<MeetingEntity> _content;

        private MeetingsUpdate(IList<MeetingEntity> content)
        {
            _content = content;
        }

        #region IUpdate implementation

        public void Apply(IUnitOfWork session)
        {
            var factory = Mvx.Resolve<IMergerFactory>();
            // Matching against stored rows is left to the merger from the container. This class
            // only hands over the parsed list.
            factory.NewMerger<MeetingEntity>()
                .Merge(session, _content);
        }

        #endregion

        #region Factories

        [UpdateFromTxtFactoryMethod]
        public static MeetingsUpdate CreateFromJsonString(string json)
        {
            // A null or empty response, which the networking loader returns when there is no
            // pincode, becomes "[]" and so an update with an empty list. Malformed JSON throws
            // from DeserializeObject.
            var data = string.IsNullOrEmpty(json) ? "[]" : json;
            var asObject = JsonConvert.DeserializeObject<List<MeetingEntity>>(data);
            return new MeetingsUpdate(asObject);
        }

        #endregion
        /// <summary>
        /// Always true, so the strategy always takes the resource-loader step, which returns null
        /// for this type.
        /// </summary>
        public bool CanUpdate { get { return true; } }

        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            return null;
        }
    }
}
