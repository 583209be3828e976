namespace Events.ViewModels
{
    /// <summary>
    /// Navigation parameters of ContactViewModel.Init.
    /// </summary>
    public sealed class ContactFragment
    {
        public ContactFragment(int id)
        {
            speakerId = id;
        }

        public int speakerId { get; private set; }
    }
}
