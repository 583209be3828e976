/*
 * Bindable menu item with change notification: id, name, icon as a string and a char, alpha,
 * appearance, selected and touched flags, and commands for click, touch and untouch.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Events.ViewModels
{
    public interface IMenuItem : INotifyPropertyChanged
    {
        int Id { get; }

        double Alpha { get; }
        
        string Icon { get; }
        
        char IconId { get; }

        bool IsItemSelected { get; set; }

        bool IsItemTouched { get; set; }

        ICommand MenuButtonClick { get; }

        ICommand MenuButtonTouch { get; }

        ICommand MenuButtonUntouch { get; }

        string Name { get; }

        MenuItemAppearance Appearance { get; }
    }
}
