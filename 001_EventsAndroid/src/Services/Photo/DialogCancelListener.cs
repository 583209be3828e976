/*
 * Cancels the pending photo task when the user dismisses the selection dialog.
 */
using System.Threading.Tasks;
using Android.Content;

namespace Events.Android.Services.Photo
{
    internal sealed class DialogCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        private readonly TaskCompletionSource<IDisposablePhoto> _taskSource;
        public DialogCancelListener(TaskCompletionSource<IDisposablePhoto> taskSource)
        {
            _taskSource = taskSource;
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // TrySetCanceled does nothing if the task has already finished, so a cancel arriving
            // after a choice cannot throw.
            _taskSource.TrySetCanceled();
        }
    }
}
