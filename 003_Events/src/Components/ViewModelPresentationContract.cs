/*
 * Singleton that maps UI component types to factories; each factory produces the navigation bundle
 * used to present that component's view model.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Events.Components.Impl;
using Events.IOC;
using Events.Services;

namespace Events.Components
{
	[Implementation(Scope = IOC.Scope.Singleton)]
	internal sealed class ViewModelPresentationContract : IViewModelPresentationContract
	{
		private readonly Dictionary<Type, BundleCreator> _bundleCreatorByComponentTypeMap = new Dictionary<Type, BundleCreator>();
		public ViewModelPresentationContract()
		{
			// Both registered components get a bundle that asks for the view to be recreated, with
			// the flag stored as the string "True".
			_bundleCreatorByComponentTypeMap.Add(typeof(UniversalWebComponent), component =>
			{
				return new MvxBundle{Data = {{"events.recreate_view", bool.TrueString}}};
			});
			_bundleCreatorByComponentTypeMap.Add(typeof(NetworkingComponent), component =>
			{
				return new MvxBundle{Data = {{"events.recreate_view", bool.TrueString}}};
			});
		}

		#region IViewModelPresentationContract implementation

		public MvxBundle PresentationBundleForComponent<T>(T component) where T : IUIComponent
		{
			BundleCreator bundleCreator;
			MvxBundle bundle = null;
			// The lookup uses the exact runtime type, so subclasses of a registered type and any
			// unregistered type get a null bundle.
			if(_bundleCreatorByComponentTypeMap.TryGetValue(component.GetType(), out bundleCreator))
			{
				bundle = bundleCreator(component);
			}
			return bundle;
		}

		#endregion

		delegate MvxBundle BundleCreator(IUIComponent component);
	}
}
