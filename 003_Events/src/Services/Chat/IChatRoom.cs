/*
 * Chat room contract exposing a MessageReceived event, Send for a ChatMessage, and Disconnect.
 */
using System;

using Events.Data.Domain.Entities;

namespace Events.Services.Chat
{
    public interface IChatRoom
    {
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        void Send(ChatMessage message);

        void Disconnect();
    }
}
