using System.Collections.Generic;
using Events.Domain;

namespace Events.DAL.Accessors.Interface
{
    /// <summary>
    /// Local store of downloaded conferences and their descriptions.
    /// </summary>
    public interface IConferenceAccessor
    {
        /// <summary>
        /// Gets the conference description by identifier, if cache doesn't have enough information, get this information in overload of this method DownloadConferenceDescriptionAsync(int conferenceId).
        /// </summary>
        /// <returns>The conference description by identifier.</returns>
        ConferenceDescription GetDescriptionById(int conferenceId, bool isConferencePrepublished);

        void PutConferenceDescription(ConferenceDescription description, bool isConferencePrepublished);

        bool Exists(int conferenceId, bool isConferencePrepublished);

        List<ConferenceEntity> GetAllDownloadedConferences();

        void DeleteConference(ConferenceEntity entity);

        /// <summary>
        /// Replaces any stored conference with the same id.
        /// </summary>
        void AddOrReplaceConference(ConferenceEntity entity);

        ConferenceEntity GetById(int conferenceId);

        /// <summary>
        /// Ids of recently opened conferences as unsigned ints.
        /// </summary>
        uint[] GetRecentConferencesIds();

        /// <summary>
        /// Returns the conference the user opened last.
        /// </summary>
        ConferenceEntity GetLastOpenedConference();
    }
}
