/*
 * Builds an update from the extended content JSON that merges gallery images, time curvature
 * entries and documents into the store through the factory's generic mergers. Its resource loader
 * queues one download per afterparty image, built from the image URL.
 */
using Events.DAL.Repository;
using Events.Data.Domain;
using Events.Domain;
using System.Linq;
using Events.Domain.Entities;
using Cirrious.CrossCore;
using Events.DAL.Merger;

namespace Events.Services.Update
{
    [Update("ExtendedUpdatedContent.json")]
    internal sealed class ExtendedContentUpdate : IUpdate
    {
        private readonly UpdatedExtendedContent _content;


        /// <summary>
        /// Private so instances come only from FromJsonString, which parses the text first.
        /// </summary>
        private ExtendedContentUpdate(UpdatedExtendedContent content)
        {
            _content = content;
        }


        [UpdateFromTxtFactoryMethod]
        public static ExtendedContentUpdate FromJsonString(string json)
        {
            return new ExtendedContentUpdate(UpdatedExtendedContent.FromString(json));
        }


        public void Apply(IUnitOfWork session)
        {
            var mergerFactory = Mvx.Resolve<IMergerFactory>();


            // Each entity type is merged separately in the same unit of work.
            mergerFactory.NewMerger<GalleryItemEntity>().Merge(session, _content.AfterpartyImages);
            mergerFactory.NewMerger<TimeCurvatureEntity>().Merge(session, _content.TimeCurvatures);
            mergerFactory.NewMerger<DocumentEntity>().Merge(session, _content.Documents);
        }


        public bool CanUpdate
        {
            // Usable only when parsing produced content.
            get { return _content != null; }
        }


        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            var loader = new ResourceLoader(context);
            loader.AddResourceTask(_content.AfterpartyImages.Select(e => RemoteFile.FromUrl(e.ImageUrl)), 1);
            return loader;
        }
    }
}
