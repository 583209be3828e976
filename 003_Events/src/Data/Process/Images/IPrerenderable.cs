/*
 * Lets an image source report, for each processor name, whether it is ready to prerender, its
 * source and prerendered image names, and extra arguments.
 */
namespace Events.Data.Process.Images
{
    /// <summary>
    /// Caching of resizing.
    /// </summary>
    public interface IPrerenderable 
    {
        bool IsReadyForPrerender(string processorName);

        string GetSourceImageName(string processorName);

        string GetPrerenderedImageName(string processorName);

        object[] GetPreprenderArgs(string processorName);
    }
}
