/*
 * Debug info screen with the fixed title "DEBUG" and a StartCommand bound to Start.
 */
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Conference;

namespace Events.ViewModels
{
    /// <summary>
    /// Represents debug info view model
    /// </summary>
    public sealed class DebugViewModel : BaseConferenceViewModel
    {		
		public DebugViewModel()
		{

        }

        private void Start()
        {
            
        }

        public ICommand StartCommand
        {
            get
            {
                // A new command object is built on every read of StartCommand.
                return new MvxCommand(Start);
            }
        }

        public override string Title
        {
            get
            {
                return "DEBUG";
            }
        }
    }
}
