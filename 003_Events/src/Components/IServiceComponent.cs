namespace Events.Components
{
    /// <summary>
    /// A component without a screen, listed under Services in the conference XML.
    /// </summary>
    public interface IServiceComponent : IComponent
    {
    }
}
