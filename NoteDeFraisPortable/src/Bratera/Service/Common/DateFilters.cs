/*
 * Base for filters bounded by an optional start and end date. It extends LuceneFilters with two
 * nullable DateTime members that derived filters fill through the public constructor.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class DateFilters : LuceneFilters
    {
        /// <summary>
        /// Json.NET uses this private constructor when deserializing and then sets the properties,
        /// so code outside must supply both dates explicitly.
        /// </summary>
        [JsonConstructor]
        // ReSharper disable once UnusedMember.Local
        private DateFilters() { }
        public DateFilters(DateTime? startDate,DateTime? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }
		[DataMember]
        public DateTime? StartDate { get; set; }
		[DataMember]
		public DateTime? EndDate { get; set; }
	}
}
