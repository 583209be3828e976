/*
 * View model for one conference entry built from a ConferenceDescription. Most properties read
 * straight through to the description; Color falls back to "#ff0000" when none is set. OpenCommand
 * navigates to OpenConferenceViewModel for this conference, marked as requested by the user.
 */
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Events.DAL;
using Events.DAL.Accessors.Interface;

namespace Events.ViewModels
{
    public sealed class ConferenceViewModel : MvxViewModel
    {        
        private readonly ConferenceDescription _conferenceDescription;
        /// <summary>
        /// Resolved from the container when each instance is created, so IConferenceAccessor must
        /// be registered before any of these view models is built.
        /// </summary>
        private IConferenceAccessor _conferenceAccessor = Cirrious.CrossCore.Mvx.Resolve<IConferenceAccessor>();
        
        public ConferenceViewModel(ConferenceDescription description)
        {
            _conferenceDescription = description;
        }

        public int ConferenceId
        {
            get
            {
                return _conferenceDescription.Id;
            }
        }

        public string Title
        {
            get
            { 
                return _conferenceDescription.Title;
            }
        }

        public string Place
        {
            get
            {
                return _conferenceDescription.Place;
            }
        }

        public string Time
        {
            get
            {
                return _conferenceDescription.Time;
            }
        }

        public string Status
        {
            get
            {
                return _conferenceDescription.Status;
            }
        }

        public string Color
        {
            get
            {
                return _conferenceDescription.Color ?? "#ff0000";
            }
        }

        public string IconUrl
        {
            get
            {
                return _conferenceDescription.Icon;
            }
        }

        public string ImageUrl
        {
            get
            {
                return _conferenceDescription.Background;
            }
        }

        public bool IsRecent
        {
            get
            {
                // True when the accessor returns a stored conference with this id; nothing is
                // cached, so each read queries storage again and follows later changes.
                return _conferenceAccessor.GetById(ConferenceId) != null;
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                // A fresh command is created on every read.
                return new MvxCommand(Open);
            }
        }

        private void Open()
        {
            var parameter = new OpenConferenceViewModel.NavParameter(_conferenceDescription.Id);
            var requestedBy = new MvxRequestedBy(MvxRequestedByType.UserAction);
            ShowViewModel<OpenConferenceViewModel>(parameter, null, requestedBy);
        }
    }
}
