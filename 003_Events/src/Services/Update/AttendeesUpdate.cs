/*
 * Update payload for the attendee list, deserialized from a JSON array of ContactEntity and merged
 * into the store. Apply replaces all guests. Every existing Guest contact is deleted, then each
 * incoming contact is added with the Guest role.
 */
namespace Events.Services.Update
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Cirrious.CrossCore;
	using DAL.Merger;
	using DAL.Repository;
	using Domain.Entities;
	using Logging;
	using Newtonsoft.Json;
	using ContactEntity = Domain.Entities.ContactEntity;

	[Update("Attendees.json", false)]
	internal class AttendeesUpdate : IUpdate
	{
		private readonly List<ContactEntity> _content;

		private AttendeesUpdate(List<ContactEntity> attendees)
		{
			_content = attendees;
		}

		/// <summary>
		/// False when the JSON deserializes to null, for example when the text is the literal null.
		/// </summary>
		public bool CanUpdate
		{
			get { return _content != null; }
		}

		public void Apply(IUnitOfWork session)
		{
			new AttendiesMerger().Merge(session, _content);
		}

		/// <summary>
		/// Attendees have no extra resources to fetch, so no loader is returned.
		/// </summary>
		public ResourceLoader GetResourceLoader(ConferenceContext context)
		{
			return null;
		}

		[UpdateFromTxtFactoryMethod]
		public static AttendeesUpdate CreateFromJsonString(string json)
		{
			return new AttendeesUpdate(JsonConvert.DeserializeObject<List<ContactEntity>>(json));
		}

		private sealed class AttendiesMerger : IMerger<ContactEntity>
		{
			private readonly ILogger _logger;

			public AttendiesMerger()
			{
				_logger = LoggerFactory.Create(this);
			}

			public Task<bool> MergeAsync(IUnitOfWork session, List<ContactEntity> data)
			{
				return Task.Factory.StartNew(() =>
				{
					Merge(session, data);
					return true;
				});

			}

			#region Implementation of IMerger<ContactEntity>

			public void Merge(IUnitOfWork session, IList<ContactEntity> data)
			{
				// A null list is logged with a count of zero; the merge then only deletes the
				// existing guests.
				_logger.Warning("type: {0} data.count:{1}", typeof (ContactEntity), data == null ? 0 : data.Count);

				using (var attendies = Mvx.Resolve<IRepositoryFactory>().NewRepository<ContactEntity>(session))
				{
					var delete =
						attendies.All.Where(c => c.Role == ContactEntity.ContactRole.Guest).ToList();
					foreach (var groupItem in delete)
						attendies.Delete(groupItem);

					if (data != null)
						foreach (var groupItem in data)
						{
							// Only a matching Speaker is deleted, because guests are already gone
							// after the step above. For example, a contact with Id 7 held as
							// Speaker is removed and then added again with the Guest role.
							var speaker = attendies.FindById(groupItem.Id);
							if (speaker != null &&
								speaker.Role ==
								ContactEntity.ContactRole.Speaker)
								attendies.Delete(speaker);
							groupItem.Role = ContactEntity.ContactRole.Guest;
							attendies.Add(groupItem);
						}
				}
			}

			#endregion
		}
	}
}
