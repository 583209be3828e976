/*
 * Creates a BaseFragmentView for a given Type.
 */
using System;

namespace Events.Android.Views
{
    using ViewModels;

    internal interface IViewFactory
    {
        BaseFragmentView CreateFragment(Type type);
    }
}
