/*
 * Sender reference for an outgoing message; the id-only constructor fixes type to "user", while
 * the parameterless one leaves it null.
 */
namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomMessageFromInput
    {
        public string type { get; set; }

        public string id { get; set; }

        public IntercomMessageFromInput()
        {
        }

        public IntercomMessageFromInput(string id)
        {
            type = "user";
            this.id = id;
        }
    }
}
