/*
 * Converts chat messages to and from JSON with Json.NET. Serialize builds a copy in which only
 * Sender is escaped, while Text, SenderId and SendTime are copied as they are. Parse turns &quot;
 * back into a double quote, deserializes the JSON, and unescapes Text, SenderId and Sender in
 * place. Parse returns null on any exception, including malformed JSON or null input.
 */
using System;
using System.Collections.Generic;
using Events.Data.Domain.Entities;
using Newtonsoft.Json;

namespace Events.Services.Chat
{
    public static class MessageConverter
    {
        /// <summary>
        /// Besides the two HTML entities, the table turns a double quote into a backslash followed
        /// by a quote.
        /// </summary>
        private static readonly IDictionary<string, string> CharactersEscapeTable =
            new Dictionary<string, string>
            {
                {"<", "&lt;"},
                {">", "&gt;"},
                {"\"", "\\\""},
            };

        private const string AmpChar = "&";
        private const string AmpEscaped = "&amp;";


        private static string EscapeText(string text)
        {
            // The ampersand is escaped first, so the entities added afterwards are not escaped a
            // second time; for example "<" becomes "&lt;", not "&amp;lt;".
            var escapedString = text.Replace(AmpChar, AmpEscaped);

            foreach (var item in CharactersEscapeTable)
            {
                // Example: the text a<b"c becomes a&lt;b\"c once the loop finishes.
                escapedString = escapedString.Replace(item.Key,item.Value);
            }
            return escapedString;
        }

        private static string UnescapeText(string text)
        {
            // Reverses the escaping by restoring &amp; first and then turning each escaped form in
            // the table back into its raw character.
            var unescapedString = text.Replace(AmpEscaped, AmpChar);

            foreach (var item in CharactersEscapeTable)
            {
                unescapedString = unescapedString.Replace(item.Value,item.Key);
            }
            return unescapedString;
        }

        public static string Serialize(ChatMessage message)
        {
            var escapedMessage = CreateEscapedMessage(message);
            return JsonConvert.SerializeObject(escapedMessage);
        }

        private static ChatMessage CreateEscapedMessage(ChatMessage message)
        {
            // Serialize has no catch, so a null Sender makes EscapeText's Replace throw to the
            // caller.
            var escapedMessage = new ChatMessage
            {
                Sender = EscapeText(message.Sender),
                Text = message.Text,
                SenderId = message.SenderId,
                SendTime = message.SendTime
            };
            return escapedMessage;
        }

        private static void UnescapeMessage(ChatMessage message)
        {
            // If Text, SenderId or Sender is null, Replace throws here, and Parse turns that into
            // a null result.
            message.Text = UnescapeText(message.Text);
            message.SenderId = UnescapeText(message.SenderId);
            message.Sender = UnescapeText(message.Sender);
        }

        public static ChatMessage Parse(string data)
        {
            try
            {
                // Turns &quot; back into a double quote before parsing the JSON.
                var message = JsonConvert.DeserializeObject<ChatMessage>(data.Replace("&quot;", "\""));
                UnescapeMessage(message);
                return message;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
