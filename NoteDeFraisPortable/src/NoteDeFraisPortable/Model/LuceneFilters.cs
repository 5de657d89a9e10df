/*
 * Wraps a single Lucene query string so that it can be sent as a data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class LuceneFilters
    {
        public LuceneFilters()
        {

        }

        public LuceneFilters(string luceneQuery)
        {
            this.LuceneQuery = luceneQuery;
        }

        [DataMember]
        public string LuceneQuery { get; set; }
    }
}
