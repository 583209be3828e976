/*
 * A named group of conference view models for list display; it keeps them in an observable
 * collection so bound views can follow changes made through AppendItem and RemoveItem.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Events.DataBindings;
using Events.Services;

namespace Events.ViewModels
{
    public sealed class ConferenceSectionItem
    {
        private readonly string _sectionName;
        private readonly SimpleObservableCollection<ConferenceViewModel> _sectionItems;

        /// <summary>
        /// The constructor is internal, so sections are built within the assembly, as the home page
        /// loader does for each fetched section.
        /// </summary>
        internal ConferenceSectionItem(string sectionName, IEnumerable<ConferenceViewModel> sectionItems)
        {
            _sectionItems = new SimpleObservableCollection<ConferenceViewModel>(sectionItems);
            _sectionName = sectionName;
        }

        public string SectionName
        {
            get
            {
                return _sectionName;
            }
        }

        /// <summary>
        /// The collection is exposed as an interface, so outside code changes its contents through
        /// AppendItem and RemoveItem.
        /// </summary>
        public IObservableCollection<ConferenceViewModel> Items
        {
            get { return _sectionItems; }
        }

        public void AppendItem(ConferenceViewModel item)
        {
            _sectionItems.Add(item);
        }

        public void RemoveItem(ConferenceViewModel item)
        {
            _sectionItems.Remove(item);
        }
    }
}
