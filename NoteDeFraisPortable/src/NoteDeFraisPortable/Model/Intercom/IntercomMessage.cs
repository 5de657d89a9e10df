/*
 * Plain message record holding a type, id, body, message type and creation time; the full
 * constructor copies each argument unchanged.
 */
namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomMessage
    {
        public string type { get; set; }

        public string id { get; set; }

        public string body { get; set; }

        public string message_type { get; set; }

        /// <summary>
        /// This is nullable, so an unset creation time stays null rather than becoming zero.
        /// </summary>
        public long? created_at { get; set; }

        public IntercomMessage()
        {
        }

        public IntercomMessage(string type, string id, string body, string message_type,
            long? created_at)
        {
            this.type = type;
            this.id = id;
            this.body = body;
            this.message_type = message_type;
            this.created_at = created_at;
        }
    }
}
