/*
 * The two photo sources offered in the dialog. Each has a display name and an id equal to its row
 * position.
 */
using System.Collections.Generic;

namespace Events.Android.Services.Photo
{
    internal sealed class SelectItem
    {
        /// <summary>
        /// Ids 0 and 1 must match the order in All, because ClickListener compares them with the
        /// tapped row index.
        /// </summary>
        public static readonly SelectItem Gallery = new SelectItem(Strings.Android_selectPhoto_chooseImage, 0);
        public static readonly SelectItem Camera = new SelectItem(Strings.Android_selectPhoto_takePhoto, 1);
        private readonly string _name;
        private readonly int _id;

        private SelectItem(string name, int id)
        {
            _name = name;
            _id = id;
        }

        public static IEnumerable<SelectItem> All()
        {
            return new[] { Gallery, Camera };
        }

        public string Name
        {
            get { return _name; }
        }

        public int Id
        {
            get { return _id; }
        }

        public override string ToString()
        {
            return string.Format("[SelectItem {0}]", _name);
        }

        /// <summary>
        /// Equality and the hash code use the id only, so two items with the same id are equal
        /// whatever their names.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SelectItem;
            return other != null && _id == other._id;
        }

        public override int GetHashCode()
        {
            return _id;
        }
    }
}
