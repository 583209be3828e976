/*
 * Opens the timetable item screen through MvvmCross navigation, passing the stored id as text
 * under TimeTableItemIdName; ForEventId is only a factory around the constructor.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;


namespace Events.Android.Presentation
{
    internal sealed class ReportFromNotificationPresenter : MvxNavigatingObject 
    {
        private readonly int _reportId;

        public ReportFromNotificationPresenter(int reportId)
        {
            _reportId = reportId;
        }

        public static ReportFromNotificationPresenter ForEventId(int eventId)
        {
            return new ReportFromNotificationPresenter(eventId);
        }

        public void Show()
        {
            // The id goes into the parameter dictionary as its decimal text, for example 42
            // becomes "42".
            ShowViewModel<TimeTableItemViewModel>(new Dictionary<string, string> { { TimeTableItemViewModelArgument.TimeTableItemIdName, _reportId.ToString() } });
        }
    }
}
