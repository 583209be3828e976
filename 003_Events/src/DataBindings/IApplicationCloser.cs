/*
 * Lets code ask the application to close.
 */
namespace Events.DataBindings
{
	public interface IApplicationCloser
	{
		void RequestClose();
	}
}
