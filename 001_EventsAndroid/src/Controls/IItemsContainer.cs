/*
 * Describes a selectable item list: a settable ItemsSource, the selected Java object, SetSelection
 * by position, and an event carrying ColoredSpinner's selection-change arguments.
 */
using System;

using Android.Views;

using Java.Lang;
using Java.Text;

using Events.Android.Controls;

namespace Events.Android.Controls
{
    internal interface IItemsContainer
    {
        event EventHandler<ColoredSpinner.SelectedItemChangedEventArgs> SelectedItemChanged;

        Java.Lang.Object SelectedItem { get; }

        void SetSelection(int position);

        System.Collections.IEnumerable ItemsSource { get; set; }
    }
}
