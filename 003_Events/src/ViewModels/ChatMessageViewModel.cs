/*
 * View model for one chat message: Text, Sender and SendTime read and write straight through to
 * the wrapped ChatMessage, so edits change that shared entity, while IsIncoming is copied once at
 * construction and can then change independently.
 */
using Cirrious.MvvmCross.ViewModels;
using Events.Data.Domain.Entities;
using Events.Services.Chat;

namespace Events.ViewModels
{
    /// <summary>
    /// Represents Chat Message view model.
    /// </summary>
    public sealed class ChatMessageViewModel : BaseConferenceViewModel
    {
        private readonly ChatMessage _message;


        public ChatMessageViewModel(ChatMessage chatMessage, IChatSession session)
        {
            _message = chatMessage;
            IsIncoming = chatMessage.IsIncoming;
        }

        public string Text
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public string Sender
        {
            get { return _message.Sender; }
            set { _message.Sender = value; }
        }

        public System.DateTime SendTime
        {
            get { return _message.SendTime; }
            set { _message.SendTime = value; }
        }

        public bool IsIncoming { get; set; }
    }
}
