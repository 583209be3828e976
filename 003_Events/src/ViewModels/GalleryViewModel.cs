/*
 * Lists gallery items for the gallery screen. Start loads every entity from IAfterpartyAccessor,
 * sorts them by Order and wraps each in a GalleryItem. The title comes from the configured
 * GalleryComponent's display name when that is set.
 */
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using Events.Components.Impl;
using Events.Conference;
using Events.DAL;
using Events.Domain;

namespace Events.ViewModels
{

	public class GalleryViewModel
		: BaseConferenceViewModel
	{

		public IList<GalleryItem> Items { get { return _items; } }

		private readonly List<GalleryItem> _items = new List<GalleryItem>();

		public GalleryViewModel(IAfterpartyAccessor accessor, IConference conference)
		{
			_accessor = accessor;
			_conference = conference;
		}

		public override void Start()
		{
			base.Start();
			// Items stay empty until Start runs, and entries are appended to the existing list.
			_items.AddRange(_accessor.All().OrderBy(x => x.Order).Select(x => new GalleryItem(x)));
		}

		public bool MoreThanOnePage
		{
			// True only for two or more items.
			get { return Items.Count() > 1; }
		}

		public override string Title
		{
			get 
			{ 
				var component = _conference.Settings.GetComponent(typeof(GalleryComponent)) as GalleryComponent;
				if (component != null)
				{
					return string.IsNullOrEmpty(component.DisplayName)? Strings.Title_afterparty : component.DisplayName;
				}

				return Strings.Title_afterparty;
			}
		}

		private readonly IAfterpartyAccessor _accessor;
		private readonly IConference _conference;

	}

	public sealed class GalleryItem
	{
		internal GalleryItem(GalleryItemEntity model)
		{
			_model = model;
		}

		/// <summary>
		/// A null description is exposed as string.Empty, while ImageUrl is passed through as
		/// stored.
		/// </summary>
		public string ImageDescription { get { return _model.ImageDescription ?? string.Empty; } }

		public string ImageUrl { get { return _model.ImageUrl; } }

		private readonly GalleryItemEntity _model;

	}

}
