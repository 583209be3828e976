/*
 * View model for one attachment that decides from its URL whether it is a file or a link. A
 * supported file name in the last path segment of an absolute URL makes it a file handled by the
 * base document logic; anything else opens the URL through system services.
 */
using System;
using System.Linq;
using Events.Components;
using Events.Components.Impl;
using Events.DAL.Accessors.Interface;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.PlatformBridge;
using Cirrious.MvvmCross.ViewModels;
using System.IO;
using Cirrious.CrossCore;
using Events.Utils;
using Events.Services;
using Cirrious.CrossCore.Core;
using Events.DataBindings;
using Events.Logging;
using Events.Services.Update;

namespace Events.ViewModels
{
    public class AttachmentViewModel : DocumentViewModel
    {
		protected readonly ISystemServices _systemServices = Mvx.Resolve<ISystemServices>();

		public AttachmentViewModel (DocumentEntity model)
			:base(model)
		{
			// Takes the text after the last '/', so "docs/report.pdf" gives "report.pdf"; text
			// with no '/' is used whole, and a null UrlPath throws.
			model.FileName = model.UrlPath.Split('/').Last();
		}

		public override string FileAdditionalInfo 
		{
			get 
			{ 
				var ext = string.Empty;
				var fileName = GetLastSegment(_model.UrlPath);
				if (fileName != null)
				{
					var fileExtension = Path.GetExtension(fileName);
					if (!string.IsNullOrWhiteSpace(fileExtension))
					{
						// Path.GetExtension keeps the dot, so ".pdf" becomes "pdf", which is then
						// upper-cased to "PDF"; no extension gives an empty string.
						ext = fileExtension.Substring(fileExtension[0] == '.' ? 1 : 0);
					}
				}
				return ext.ToUpper(); 
			}
		}

		private string GetLastSegment(string url)
		{
			string result = null;
			if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
			{
				var uri = new Uri(url, UriKind.Absolute);
				var segments = uri.Segments;
				// Uri.Segments starts with "/" for the root, so the path "/docs/report.pdf" yields
				// "/", "docs/", "report.pdf" and the last is taken; a bare root or a relative URL
				// gives null.
				if (segments.Length > 1)
				{
					result = segments.Last();
				}
			}
			return result;
		}

		public bool IsFile
		{
			get
			{
				var fileName = GetLastSegment(_model.UrlPath);
				return !string.IsNullOrEmpty(fileName) && _fileOpenService.IsFileSupported(fileName);
			}
		}

		public bool ShowText
		{
			get { return IsFile && !InProgress; }
		}

		public bool ShowImage
		{
			get { return !IsFile && !InProgress; }
		}

		/// <summary>
		/// Unchanged values are skipped; otherwise ShowText and ShowImage are announced again
		/// because both depend on InProgress.
		/// </summary>
		public override bool InProgress 
		{ 
			get 
			{
				return base.InProgress; 
			}
			set 
			{
				if (base.InProgress == value)
				{
					return;
				}
				base.InProgress = value;
				RaisePropertyChanged(() => ShowText);
				RaisePropertyChanged(() => ShowImage);
		
			}
		}

		public override void StartDownloadingOrShowDocument()
		{
			if(IsFile)
			{
				base.StartDownloadingOrShowDocument ();
			}
			else
			{
				_systemServices.OpenUrl(_model.UrlPath);
			}
		}

		void OpenLink ()
		{
			var param = UniversalWebViewModel.CreateViewModelParametersBundle (
				            _model.UrlPath, null, _model.Name, WebViewBackAction.Back);
			ShowViewModel<UniversalWebViewModel> (param, requestedBy: new MvxRequestedBy(MvxRequestedByType.Bootstrap));
		}
    }
}
