/*
 * Read-only wrapper for one tweet in a bound list: it exposes the tweet's id, author name, avatar
 * address, formatted time and text, plus a command that opens the author's Twitter profile page.
 */
using System;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.IOC;
using Events.Services;
using Events.ViewModels;

namespace Events.Components.Twitter.ViewModel
{
	[PresentationHint(PresentationHintType.PushViewModel)]
	public class TweetViewModel : BaseConferenceViewModel
	{
		private ITweet _tweet;

		public TweetViewModel(ITweet model)
		{
			_tweet = model;
		}

		public string Id
		{
			get { return _tweet.Id; }
		}

		public string Name
		{
			get { return _tweet.UserInfo.Name; }
		}

		public string ImageUri
		{
			// Reads the avatar as an absolute URI string.
			get { return _tweet.UserInfo.ImageUrl.AbsoluteUri; }
		}

		public string TimeString
		{
			get { return ToLocalizedTimeString(_tweet.Timestamp); }
		}

		public string Text
		{
			get { return _tweet.Text; }
		}

		public override string Title
		{
			get
			{
				return string.Empty;
			}
		}

		public ICommand ShowTweetPage
		{
			get
			{
				// On each execution, builds the profile address from the author's screen name and
				// hands it to ShowPage.
				return new MvxCommand(() =>
				{
					string uri = "https://twitter.com/" + _tweet.UserInfo.ScreenName;
					ShowPage(uri);
				});
			}
		}

		private string ToLocalizedTimeString(DateTime time)
		{
			return time.ToTweetTime();
		}
	}
}
