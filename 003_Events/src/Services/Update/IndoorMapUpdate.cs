/*
 * Indoor map data read from the "IndoorMap.json" text: the static factory deserializes a list of
 * IndoorMapEntity, Apply merges that list into the given unit of work, and GetResourceLoader
 * queues each entity's Image for loading.
 */
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using Events.DAL.Repository;
using Events.Data.Domain;
using Events.DAL.Merger;
using Cirrious.CrossCore;
using Events.Domain.Entities;
using Newtonsoft.Json;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Logging;
using Events.DAL;

namespace Events.Services.Update
{
	[Update("IndoorMap.json")]
	sealed class IndoorMapUpdate : IUpdate
	{
		private const string LTAG = "IndoorMapUpdate";
		private readonly IList<IndoorMapEntity> _content;
		/// <summary>
		/// Private, so instances come only from FromJsonString.
		/// </summary>
		private IndoorMapUpdate (IList<IndoorMapEntity> content)
		{
			_content = content;
		}

		[UpdateFromTxtFactoryMethod]
		public static IndoorMapUpdate FromJsonString(string json)
		{
			return new IndoorMapUpdate (JsonConvert.DeserializeObject<List<IndoorMapEntity>>(json));
		}

		public void Apply(IUnitOfWork session)
		{
			var factory = Mvx.Resolve<IMergerFactory>();
			factory.NewMerger<IndoorMapEntity>().Merge(session, _content);
		}

		/// <summary>
		/// Always true, so IndoorMapUpdateStrategy starts the resource loader on every apply that
		/// has a pending update.
		/// </summary>
		public bool CanUpdate
		{
			get { return true; }
		}

		public ResourceLoader GetResourceLoader(ConferenceContext context)
		{
			var loader = new ResourceLoader(context);
			loader.AddResourceTask(_content.Select(s => s.Image), 5, false);
			return loader;
		}
	}
}
