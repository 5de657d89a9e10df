/*
 * Response carrying a titled series of date and value points for an employee's periodic
 * statistics.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetPeriodicStatsForEmployeeResponse : BaseResponse
    {
        [DataMember]
        public List<DateValuePoint> DateValuePoints { get; set; }

        [DataMember]
        public string Title { get; set; }

        [JsonConstructor]
        public GetPeriodicStatsForEmployeeResponse()
        {

        }

        /// <summary>
        /// Takes no result code or message, so the BaseResponse fields keep whatever its
        /// parameterless constructor sets.
        /// </summary>
        public GetPeriodicStatsForEmployeeResponse(string title, List<DateValuePoint> dateValuePoints)
        {
            DateValuePoints = dateValuePoints;
            Title = title;
        }
    }
}
