/*
 * Disposable chat session contract that exposes login state, the user id, a settable Room, a
 * read-only message list and error state, and raises MessageReceived and Disposed alongside an
 * IsDisposed flag.
 */
using System;
using System.Collections.ObjectModel;
using Events.Data.Domain.Entities;

namespace Events.Services.Chat
{
    public interface IChatSession : IDisposable
    {
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        bool IsLoggedIn { get; }

        int UserId { get; }

        IChatRoom Room { get; set; }

        ReadOnlyCollection<ChatMessage> Messages { get; }

        event EventHandler Disposed;

        bool IsDisposed { get; }

        bool HasError { get; }

        ChatErrorType ErrorType { get; }
    }
}
