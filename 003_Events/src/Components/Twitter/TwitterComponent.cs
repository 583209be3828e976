/*
 * Configuration object for the "News" component, filled from the XML elements account, hashtag,
 * displayName and icon. InitComponent registers a timeline service for the account and a hashtag
 * service for the tag as MvvmCross singletons. TweetListViewModel, which the component names as
 * its view model, can then resolve them. Name and icon fall back to defaults when the XML omits
 * them.
 */
using System;
using System.Xml.Serialization;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Components.Twitter.ViewModel;
using Events.Logging;

namespace Events.Components.Twitter
{
    /// <summary>
    /// Event payload carrying a single length value.
    /// </summary>
    public class TwitterUpdateEventArgs : EventArgs
    {
        public TwitterUpdateEventArgs (int length)
        {
            Length = length;
        }

        public int Length { get; private set; }
    }

    [Component("News")]
    public class TwitterComponent : IUIComponent, IComponentWithCustomIcon, IComponent
    {
        public Type ViewModelType
        {
            get
            {
                return typeof(TweetListViewModel);
            }
        }

        public void InitComponent()
        {
            // Both services are created even when User or HashTag is empty, since IsValid only
            // requires one of them to be set.
            Mvx.RegisterSingleton<ITwitterTimelineService>(new TwitterTimelineService(LoggerFactory.Create<TwitterTimelineService>(), User));
            Mvx.RegisterSingleton<ITwitterHashtagService>(new TwitterHashtagService(LoggerFactory.Create<TwitterHashtagService>(), HashTag));
        }

        public MvxBundle Bundle
        {
            get
            {
                return null;
            }
        }

        #region TwitterComponent members

        [XmlElement("account")]
        public string User { get; set; }

        [XmlElement("hashtag")]
        public string HashTag { get; set; }

        public bool IsValid()
        {
            return !String.IsNullOrEmpty(User) || !String.IsNullOrEmpty(HashTag);
        }
        #endregion

        #region Common IUIComponent members

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        public string Name
        {
            get
            {
                // The localized menu string is used when no displayName was configured.
                return DisplayName ?? Strings.MenuItem_twitter;
            }
        }

        public string SegmentImageName
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        string IUIComponent.Icon
        {
            get
            {
                return DisplayIcon ?? "news";
            }
        }
        #endregion
    }
}
