/*
 * Wraps one navigation step, which runs when Invoke is called.
 */
namespace Events.Navigation
{
    public interface INavigationAction
    {
        void Invoke();
    }
}
