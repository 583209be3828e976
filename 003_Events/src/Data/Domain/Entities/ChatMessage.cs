using System;
using Newtonsoft.Json;

namespace Events.Data.Domain.Entities
{
    /// <summary>
    /// One chat message as it travels in JSON; IsIncoming is known only on this side.
    /// </summary>
    public class ChatMessage
    {
        public string Text { get; set; }

        public string Sender { get; set; }

        public string SenderId { get; set; }

        public DateTime SendTime { get; set; }

        [JsonIgnore]
        public bool IsIncoming { get; set; }
    }
}
