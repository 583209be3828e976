/*
 * Read-only event data carrying the selected segment view model and its id. It also records
 * whether the change came from a pop request, which defaults to false.
 */
using System;

namespace Events.ViewModels
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(SegmentItemViewModel viewModel, int id, bool changedByPopRequest = false)
        {
            this.ViewModel = viewModel;
            this.ChangedByPopRequest = changedByPopRequest;
            this.Id = id;
        }

        public SegmentItemViewModel ViewModel { get; private set; }

        public bool ChangedByPopRequest { get; private set; }

        public int Id { get; private set; }
    }
}
