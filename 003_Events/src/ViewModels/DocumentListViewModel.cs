/*
 * List of the conference's documents, each wrapped in a DocumentViewModel. The list subscribes to
 * each item's DownloadFailed as items are added and unsubscribes as they are removed, forwarding
 * failures through DownloadDocumentFailed on the main thread. The title prefers the Documents
 * component's display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;

namespace Events.ViewModels
{
    public sealed class DocumentListViewModel : BaseListViewModel<DocumentViewModel>
    {
        public DocumentListViewModel()
            : base(LoadViewModels) {}

        public event EventHandler DownloadDocumentFailed;

        protected override void OnDataAdded(IEnumerable<DocumentViewModel> data)
        {
            base.OnDataAdded(data);
            foreach (DocumentViewModel item in data)
            {
                item.DownloadFailed += OnDocumentDownloadFailed;
            }
        }

        protected override void OnDataRemoved(IEnumerable<DocumentViewModel> data)
        {
            base.OnDataRemoved(data);
            foreach (DocumentViewModel item in data)
            {
                item.DownloadFailed -= OnDocumentDownloadFailed;
            }
        }

        private static IEnumerable<DocumentViewModel> LoadViewModels()
        {
            // The Select is deferred, so each enumeration of the result builds new view models.
            return Mvx.Resolve<IDocumentAccessor>().All().Select(CreateDocumentViewModel);
        }

        private static DocumentViewModel CreateDocumentViewModel(DocumentEntity e)
        {
            return new DocumentViewModel(e);
        }

        private void OnDocumentDownloadFailed(object sender, EventArgs args)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate even if a subscriber detaches in between.
            var handler = DownloadDocumentFailed;
            if (handler != null)
            {
                InvokeOnMainThread(() => handler(sender, args));
            }
        }

        public override string Title
        {
            get
            {
                var conference = Mvx.GetSingleton<IConferenceManager>().CurrentConference;
                var component = conference.Settings.GetComponent(typeof(Events.Components.Impl.DocumentsComponent)) as Events.Components.Impl.DocumentsComponent;
                // Falls back to Strings.Title_documents when the conference has no Documents
                // component or its display name is null or empty.
                return component != null ? (string.IsNullOrEmpty(component.DisplayName)? Strings.Title_documents : component.DisplayName) : Strings.Title_documents;
            }
        }

        public void SetGoneFromScreen(bool value)
        {
            foreach (var item in Items)
            {
                item.GoneFromScreen = value;
            }
        }
    }
}
