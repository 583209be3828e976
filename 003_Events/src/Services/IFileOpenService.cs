/*
 * Opens a file by path and name, and checks by file name whether it is supported.
 */
namespace Events.Services
{
    public interface IFileOpenService
    {
        void OpenFile (string fullPath, string name);

        bool IsFileSupported (string fileName);
    }
}
