/*
 * Searchable list: a settable search term, resulting items, and search cancel.
 */
using System.Collections.Generic;

namespace Events.ViewModels
{
    public interface ISearchableListModel<T>
    {
        string SearchTerm { get; set; }
        
        IEnumerable<T> Items { get; }

        void CancelSearch();
    }
}
