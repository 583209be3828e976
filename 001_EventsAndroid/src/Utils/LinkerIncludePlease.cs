/*
 * Holds methods whose bodies refer to view, control and view-model members, so the Xamarin linker
 * keeps those members for bindings that reach them only by reflection.
 */
using Android.Runtime;
using Android.Views;

namespace Events.Android.Utils {
    using System.Windows.Input;
    using global::Android.Widget;
    using Controls;
    using ViewModels;

    [Preserve]
    class LinkerIncludePlease {
        /* Bindings don't add linker preservations for events. So if you want to use
           mvx:Bi'Command MyEvent' in any layout, you should preserve it here. */

        [Preserve]
        void IncludeVisibility(View widget) {
            // Uses both the getter and the setter of Visibility; the computed value has no
            // meaning.
            widget.Visibility = (ViewStates)((int)widget.Visibility + 1);
        }

        [Preserve]
        void IncludeClick(View widget) {
            widget.Click += (s, e) => { };
        }

        [Preserve]
        void IncludeRelativeLayout(RelativeLayout relativeLayout) {
            relativeLayout.Click += (s, e) => { };
        }

        [Preserve]
        void IncludeListItem(ListItem listItem) {
            // Keeps the click wiring for ListItem and both commands it runs when its pressed state
            // changes.
            listItem.SetOnClickListener(null);
            listItem.Click += (s, e) => { };
            listItem.TouchCommand.Execute(null);
            listItem.UntouchCommand.Execute(null);
        }

        [Preserve]
        void IncludeListItemViewModel(IMenuItem itemVM) {
            // Keeps the MenuButtonClick property and ICommand.Execute.
            ICommand command = itemVM.MenuButtonClick;
            command.Execute(null);
        }

        [Preserve]
        void IncludeBackgroundDrawable(View view) {
            // Keeps both the Background getter and setter.
            var drawable = view.Background;
            view.Background = drawable;
        }
    }
}
