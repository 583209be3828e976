/*
 * Shows a confirmation dialog with callbacks, or awaits the choice as a boolean task.
 */
using System.Threading.Tasks;

namespace Events.PlatformBridge
{
    public interface IConfirmationService
    {
        void ShowConfirmationDialog(Confirmation confirmation);

        Task<bool> ShowConfirmationDialogAsync(string title, string message, string positiveText, string negativeText);
    }
}
