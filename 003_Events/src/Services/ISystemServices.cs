/*
 * Device actions: call or message a number, open mail to an address, add a contact, open a URL.
 */
using Events.Domain.Entities;

namespace Events.Services
{
    public interface ISystemServices
    {
        void PhoneCall(string number);

        void SendMessage(string number);

        void OpenMailApp(string address);

        void AddContact(ContactEntity contactEntity);

        void OpenUrl(string url);
    }
}
