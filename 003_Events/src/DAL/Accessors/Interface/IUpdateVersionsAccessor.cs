/*
 * Reads update info by name, and adds or updates an entry.
 */
namespace Events.DAL.Accessors.Interface
{
    internal interface IUpdateVersionsAccessor
    {
        UpdateInfo GetInfoForName(string name);
        void AddOrUpdate(UpdateInfo info);
    }
}
