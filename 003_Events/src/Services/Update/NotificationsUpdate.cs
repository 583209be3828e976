/*
 * Wraps a JSON array of notifications as an update that merges them into the store in one call and
 * downloads no resources.
 */
using Events.DAL.Merger;
using Events.DAL.Repository;
using Events.Data.Domain;
using Events.Domain.Entities;
using Newtonsoft.Json;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Events.Services.Update.Behavior;
namespace Events.Services.Update
{
    [Update("NotificationsContent.json")]
    internal sealed class NotificationsUpdate : IUpdate
    {
        private readonly List<NotificationEntity> _content;

        private NotificationsUpdate(string json)
        {
            // Parsing happens eagerly in the constructor, so malformed JSON throws from
            // FromJsonString; a JSON null gives a null list and CanUpdate false.
            _content = JsonConvert.DeserializeObject<List<NotificationEntity>> (json);
        }

        [UpdateFromTxtFactoryMethod]
        public static NotificationsUpdate FromJsonString(string json)
        {
            return new NotificationsUpdate(json);
        }


        public bool CanUpdate
        {
            get { return _content != null; }
        }


        public void Apply(IUnitOfWork session)
        {
            var mergerFactory = Mvx.Resolve<IMergerFactory>();
            mergerFactory.NewMerger<NotificationEntity> ().Merge (session, _content);
        }
        
        public ResourceLoader GetResourceLoader (ConferenceContext context)
        {
            // Notifications have no files to fetch, so callers receive null rather than an empty
            // loader.
            return null;
        }
    }
}
