/*
 * Anything that exposes a command to show itself.
 */
using System.Windows.Input;

namespace Events.ViewModels
{
    public interface IShowable
    {
        ICommand ShowSelfCommand { get; }
    }
}
