namespace Events.ViewModels
{
    /// <summary>
    /// Marks the menu entry that closes the current conference.
    /// </summary>
    public interface IExitMenuItem : IMenuItem
    {
    }
}
