/*
 * Extends IComponent with the view model type and bundle used to show it, icon names, and a
 * validity check.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components
{
    public interface IUIComponent: IComponent
    {
        Type ViewModelType { get; }

        MvxBundle Bundle { get; }

        string SegmentImageName { get; }

        bool IsValid();

        string Icon { get; }
    }
}
