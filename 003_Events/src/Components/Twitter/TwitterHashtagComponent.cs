/*
 * Describes a hashtag news feed as a UI component that opens TweetListViewModel. The user, tag,
 * displayName and icon values come from XML elements. The visible name falls back to the hashtag
 * and the icon to a fixed name. Bundle, SegmentImageName and ViewModelType are public members
 * rather than explicit interface implementations.
 */
using System.Xml.Serialization;
using Cirrious.MvvmCross.ViewModels;
using Events.Components.Twitter.ViewModel;
using System;

namespace Events.Components.Twitter
{
	[Events.Components.Component("HashtagNews")]
	class TwitterHashtagComponent : IUIComponent, IComponentWithCustomIcon
	{
		public void InitComponent ()
		{
		}

		public MvxBundle Bundle {
			get { return null; }
		}

		public bool IsValid ()
		{
			return true;
		}

		[XmlElement("user")]
		public string User {
			get;
			set;
		}

		[XmlElement("tag")]
		public string HashTag {
			get;
			set;
		}

		[XmlElement("displayName")]
		public string DisplayName
		{
			get;
			set;
		}

		string IComponent.Name {
			get
			{
				return DisplayName ?? HashTag;
			}
		}

		public string SegmentImageName
		{
			get
			{
				return String.Empty;
			}
		}

		[XmlElement("icon")]
		public string DisplayIcon
		{
			get;
			set;
		}

		string IUIComponent.Icon {
			get {
				return DisplayIcon ?? "news";
			}
		}

		public Type ViewModelType
		{
			get { return (typeof(TweetListViewModel)); }
		}
	}
}
