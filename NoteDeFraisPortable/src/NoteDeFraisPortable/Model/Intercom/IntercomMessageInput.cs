/*
 * Outgoing message request that pairs a sender with a body.
 */
namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomMessageInput
    {
        public IntercomMessageFromInput from { get; set; }

        public string body { get; set; }

        public IntercomMessageInput()
        {
        }

        public IntercomMessageInput(IntercomMessageFromInput from, string id)
        {
            this.from = from;
            // The second constructor argument, named id, is stored as the message body.
            body = id;
        }
    }
}
