namespace Events.ViewModels
{
    /// <summary>
    /// Navigation parameter names of TimeTableItemViewModel.
    /// </summary>
    public static class TimeTableItemViewModelArgument
    {
        /// <summary>
        /// The session id, matched to the eventId argument of TimeTableItemViewModel.Init.
        /// </summary>
        public const string TimeTableItemIdName = "eventId";
    }
}
