/*
 * Holds the map points parsed from the Places.json update and merges them into storage through a
 * merger resolved from the Mvx container.
 */
using System.Collections.Generic;
using Events.DAL;
using Newtonsoft.Json;
using Events.DAL.Merger;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.Logging;
using Cirrious.CrossCore;

namespace Events.Services.Update
{
	[Update("Places.json")]
    internal sealed class LocationsUpdate : IUpdate
	{
        private const string LTAG = "LocationsUpdate";

		private readonly IList<MapPointEntity> _content;


		private LocationsUpdate(IList<MapPointEntity> content) {
			_content = content;
		}


		[UpdateFromTxtFactoryMethod]
		public static LocationsUpdate FromJsonString(string json) {
			return new LocationsUpdate(JsonConvert.DeserializeObject<List<MapPointEntity>>(json));
		}

		public void Apply(IUnitOfWork session)
		{
            IMergerFactory factory = Mvx.Resolve<IMergerFactory>();
            factory.NewMerger<MapPointEntity>().Merge(session, _content);
		}

		/// <summary>
		/// False when the JSON yields no list, for example when the text is the literal null.
		/// </summary>
		public bool CanUpdate {
			get { return _content != null; }
		}

        public ResourceLoader GetResourceLoader(ConferenceContext context) {
            return null;
        }
	}
}
