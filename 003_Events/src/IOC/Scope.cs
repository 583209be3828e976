namespace Events.IOC
{
    /// <summary>
    /// Singleton shares one instance; Prototype creates a new one per resolve.
    /// </summary>
    public enum Scope
    {
        Singleton,

        /// <summary>
        /// The scope App registers as a singleton.
        /// </summary>
        Default = Singleton,

        Prototype,

        // Names the platform's implementations use for the same two scopes.
        Singletone = Singleton,
        Application = Singleton,
        AllDomainLazy = Singleton,
        Container = Singleton,
        Deferring = Singleton,
        InstancePerLifetimeScope = Singleton,
        Life = Singleton,
        PerProcess = Singleton,
        Local = Prototype,
        PerContext = Prototype,
        Transient = Prototype
    }
}
