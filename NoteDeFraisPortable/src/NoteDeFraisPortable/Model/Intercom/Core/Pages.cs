/*
 * Page metadata of a list response: the next link, current page, page size and page count.
 */
namespace NoteDeFraisPortable.Model.Intercom.Core
{
    public class Pages : Model
    {
        public string next { get; set; }

        public int page { get; set; }

        public int per_page { get; set; }

        public int total_pages { get; set; }
    }
}
