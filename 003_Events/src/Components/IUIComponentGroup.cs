/*
 * Declares an abstract UI component base that stores a list of subcomponents and an Id, and leaves
 * the view-model type, the MvxBundle, subcomponent adding, validation, initialization and display
 * strings to subclasses.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components
{
	public abstract class IUIComponentGroup: IUIComponent
	{
		/// <summary>
		/// Only subclasses can replace the list, but any caller can still change its contents.
		/// </summary>
		public List<IUIComponent> Subcomponents {get;protected set;}
		public string Id {get;set;}

		public abstract Type ViewModelType {get;}
		public abstract MvxBundle Bundle {get;}

		public abstract void AddSubcomponent (IUIComponent subComponent);
		public abstract bool IsValid ();
		public abstract void InitComponent ();

		public abstract string SegmentImageName{ get;}


		public abstract string Name {get;set;}

		public abstract string Icon {get;}
	}
}
