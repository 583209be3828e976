namespace Events.IOC
{
    /// <summary>
    /// Singleton shares one instance; Prototype creates a new one per resolve.
    /// </summary>
    public enum Scope
    {
        Singleton,

        Prototype
    }
}
