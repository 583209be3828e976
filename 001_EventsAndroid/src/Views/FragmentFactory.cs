/*
 * Builds fragment views through the MvvmCross IoC container, which resolves their constructor
 * arguments. The cast throws InvalidCastException if the type is not a BaseFragmentView.
 */
using System;
using Android.Content;
using Cirrious.MvvmCross.Droid;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Android.OS;
using Cirrious.CrossCore;
using Events.IOC;

namespace Events.Android.Views
{
    [Implementation(Scope = Scope.Deferring, Lazy = true)]
    public class FragmentFactory : IViewFactory
    {
        BaseFragmentView IViewFactory.CreateFragment(Type type)
        {
            return (BaseFragmentView)Mvx.IocConstruct(type);
        }
    }
}
