namespace Events.ViewModels
{
    /// <summary>
    /// One row of the flattened conference list: a section header or a conference.
    /// </summary>
    public sealed class ConferencesListItem
    {
        private ConferencesListItem(ConferencesListItemType type, string sectionName, ConferenceViewModel conference)
        {
            Type = type;
            SectionName = sectionName;
            Conference = conference;
        }

        public static ConferencesListItem NewSectionItem(string sectionName)
        {
            return new ConferencesListItem(ConferencesListItemType.Section, sectionName, null);
        }

        public static ConferencesListItem FromViewModel(ConferenceViewModel conference)
        {
            return new ConferencesListItem(ConferencesListItemType.Conference, null, conference);
        }

        public ConferencesListItemType Type { get; private set; }

        public string SectionName { get; private set; }

        /// <summary>
        /// Null for a section header.
        /// </summary>
        public ConferenceViewModel Conference { get; private set; }

        public string Color
        {
            get { return Conference == null ? null : Conference.Color; }
        }

        /// <summary>
        /// Opens the conference; a section header does nothing.
        /// </summary>
        public void Show()
        {
            if (Conference != null)
                Conference.OpenCommand.Execute(null);
        }
    }
}
