/*
 * Holds the title and message of an authentication error alert; both are fixed at construction
 * because the setters are private.
 */
namespace Events.Services.Authentication
{
    public class AuthErrorAlert
    {
        public AuthErrorAlert(string title, string message)
        {
            this.Title = title;
            this.Message = message;
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
    }
}
