/*
 * Implements Android's parcelable creator by handing each Parcel to the supplied function;
 * NewArray returns a T array of the requested size whose elements are all null.
 */
using System;
using Android.OS;
using Java.Lang;

namespace Events.Android.Utils
{
    public sealed class GenericParcelableCreator<T> : global::Java.Lang.Object, global::Android.OS.IParcelableCreator
        where T : global::Java.Lang.Object
    {
        private readonly Func<Parcel, T> _createFunc;
        public GenericParcelableCreator(Func<Parcel, T> createFromParcelFunc)
        {
            _createFunc = createFromParcelFunc;
        }
 
        public global::Java.Lang.Object CreateFromParcel(Parcel source)
        {
            return _createFunc(source);
        }
 
        public global::Java.Lang.Object[] NewArray(int size)
        {
            return new T[size];
        }
    }
}
