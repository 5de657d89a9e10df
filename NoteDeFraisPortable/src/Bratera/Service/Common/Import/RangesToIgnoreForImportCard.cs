/*
 * Holds two optional import limits, a count of lines to ignore and a minimum column count; the
 * constructor leaves either null when it is not given.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class RangesToIgnoreForImportCard
    {
        [DataMember]
        public int? LinesToIgnore { get; set; }

        [DataMember]
        public int? MinimumColumnsNumber { get; set; }

        public RangesToIgnoreForImportCard(int? linesToIgnore = null, int? minimumColumnsNumber = null)
        {
            LinesToIgnore = linesToIgnore;
            MinimumColumnsNumber = minimumColumnsNumber;
        }
    }
}
