/*
 * Supplies the about screen with its background image and HTML text, both looked up by the file
 * names the about component declares. The HTML is read from the current conference's resources, or
 * from the app bundle when the conference has none. It is then passed through the registered
 * IAboutHtmlPreprocessor before binding.
 */
using System.IO;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Components;
using Events.Components.Impl;
using Events.EVResource;
using Events.Services;

namespace Events.ViewModels
{
	public class AboutDescriptionViewModel : BaseConferenceViewModel
	{
		public AboutDescriptionViewModel ()
		{
		}

		public const string ContentMimeType = "text/html";
		public const string ContentEncoding = "UTF-8";

		public IResource BackgroundImageResource {
			get {
				return EVResources.CurrentConferenceResources.GetResource (AboutDescriptionComponent.BackgroundImageFile);
			}
		}

		public IResource AboutResource {
			get {
				IResource text = EVResources.CurrentConferenceResources.GetResource (AboutDescriptionComponent.HtmlFile);
				// The app bundle copy is a fallback. If neither copy exists, the returned resource
				// reports Exists as false.
				if (text.Exists == false)
					text = EVBundle.Instance.GetBundleResource (AboutDescriptionComponent.HtmlFile);
				return text;
			}
		}

		public string HtmlContent {
			get {
				var aboutFileResource = AboutResource;
				string content = null;
				if (aboutFileResource.Exists) {
					using (var fs = aboutFileResource.Open ())
					using (var sr = new StreamReader (fs)) {
						content = sr.ReadToEnd ();
					}
				}
				// The preprocessor runs even when no file was read, so it receives null in that
				// case.
				content = Mvx.Resolve<IAboutHtmlPreprocessor> ().Process (content);
				return content;
			}
		}

		public override string Title {
			get {
				return Strings.Title_about;
			}
		}
	}
}
