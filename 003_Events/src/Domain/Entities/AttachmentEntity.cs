/*
 * Attachment record from the "attachments" table, linked to a session by SessionId; its Size
 * travels as text but is kept in the numeric ExpectedSize.
 */
using Newtonsoft.Json;
namespace Events.Domain.Entities
{
    [ConferenceTable("attachments")]
    public class AttachmentEntity : DocumentEntity
    {
        public AttachmentEntity()
            : base()
        { }

        [JsonProperty("SessionId")]
        public int SessionId
        {
            get;
            internal set;
        }

        [JsonProperty("Size")]
        public string Size
        {
            get { return ExpectedSize.ToString(); }
            // Null or empty text leaves ExpectedSize as it was; "2048" sets it to 2048, and
            // non-numeric text throws FormatException.
            internal set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    ExpectedSize = long.Parse(value);
                }
            }
        }
    }
}
