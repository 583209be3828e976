/*
 * Carries one received chat message to event handlers. The message is set at construction, and
 * Message returns it as given, null included.
 */
using System;
using Events.Data.Domain.Entities;

namespace Events.Services.Chat
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
        private readonly ChatMessage _message;

        public MessageReceivedEventArgs(ChatMessage message)
        {
            _message = message;
        }


        public ChatMessage Message
        {
            get
            {
                return _message;
            }
        }
    }
}
