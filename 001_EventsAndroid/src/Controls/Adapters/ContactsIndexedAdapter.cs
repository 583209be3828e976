/*
 * Binds a contacts list to an Android list and gives it a fast-scroll section index. Setting the
 * items source groups contacts by the first character of their last name. Section positions are
 * then found by summing group sizes in grouping order. This matches the rows only if contacts
 * sharing an initial are adjacent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Java.Lang;
using Events.ViewModels;

namespace Events.Android.Controls.Adapters
{
    public class ContactsIndexedAdapter : MvxAdapter, ISectionIndexer
    {
        private const char Space = ' ';
        private static readonly List<ContactsListItem> _emtyList = new List<ContactsListItem>(0);

        private ILookup<char, ContactsListItem> _items;

        public ContactsIndexedAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        protected override void SetItemsSource(IEnumerable list)
        {
            // ToLookup keeps groups in the order their keys first appear, and a blank last name
            // goes under a space. A null list gives an empty lookup.
            _items = list != null ? list.Cast<ContactsListItem>().ToLookup(c => !string.IsNullOrEmpty(c.LastName) ? c.LastName.First() : Space) :
                _emtyList.ToLookup(i => '\0');
            base.SetItemsSource(list);
        }

        public int GetPositionForSection(int section)
        {
            // A section past the end is clamped, so the result counts every item.
            if (section > _items.Count())
            {
                section = _items.Count;
            }
            var position = 0;
            for (var i = 0; i < section; i++)
            {
                position += _items.ElementAt(i).Count();
            }
            return position;
        }

        public int GetSectionForPosition(int position)
        {
            // Walks cumulative group sizes. E.g. with groups of 3 and 2, positions 0–2 give
            // section 0 and 3–4 give section 1. Any later position gives the last section, and an
            // empty list gives -1.
            var last = 0;
            for (var i = 0; i < _items.Count(); i++)
            {
                var current = last + _items.ElementAt(i).Count();
                if (current > position)
                    return i;
                last = current;
            }
            return _items.Count() - 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            Java.Lang.String[] sections = _items.Select(g => g.Key.ToString())
                .Select(str => new Java.Lang.String (str)).ToArray();
            return sections;
        }
    }
}
