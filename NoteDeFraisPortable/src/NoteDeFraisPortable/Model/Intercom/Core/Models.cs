/*
 * Shared base for paged list responses: a type tag, page information and a total count.
 */
namespace NoteDeFraisPortable.Model.Intercom.Core
{
    public class Models
    {
        public virtual string type { get; set; }

        public virtual Pages pages { get; set; }

        public virtual int total_count { get; set; }
    }
}
