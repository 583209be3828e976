/*
 * Declares a service with a single Close call.
 */
namespace Events
{
    public interface ICloseService
    {
        void Close();
    }
}
