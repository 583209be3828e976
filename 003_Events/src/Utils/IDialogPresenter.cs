/*
 * Shows a notification dialog with message, title and submit-button text.
 */
namespace Events.Utils
{
    public interface IDialogPresenter
    {
        void ShowNotification(string dialog_message, string dialog_title, string submit_button_text);
    }
}
