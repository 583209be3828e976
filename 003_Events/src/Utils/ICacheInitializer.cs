/*
 * Contract whose one call initializes the cache.
 */
namespace Events.Utils
{
    public interface ICacheInitializer
    {
        void InitializeCache();
    }
}
