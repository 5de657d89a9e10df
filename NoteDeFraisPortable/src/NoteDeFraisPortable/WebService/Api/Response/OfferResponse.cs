namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Newtonsoft.Json;
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.WebService.Api.Interfaces;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Return the offer.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OfferResponse : IOfferPublicApi
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        [Description("Unique identifier of the offer.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Start date of the offer. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("End date of the offer. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the offer type.
        /// </summary>
        [DataMember]
        [Description("Type of the offer :" +
            "\r\n Instant_None = 1, Instant_TeamPlayer = 2, Instant_TeamPlus = 3, Instant_TeamPrime = 4, Instant_BusinessMobility = 5, Instant_BusinessMobilityPlus = 6, " +
            "\r\n Instant_BusinessMobilityPrime = 7, Instant_M2m = 8, Instant_TicketRestaurant = 9, TRS_BusinessMobility = 10, TRS_BusinessMobilityPlus = 11, " +
            "\r\n TRS_BusinessMobilityPrime = 12, TRS_Pleo = 13, TRS_M2M = 14, Team_Player = 15, Team_Plus = 16, Team_Prime = 17," +
            "\r\n Instant_TeamPlayerUl = 18, Instant_TeamPlusUl = 19, Instant_TeamPrimeUl = 20, Instant_Bm3 = 21, Instant_Bm30 = 22,Instant_Bm30Ul = 23, " +
            "\r\n Instant_Bm50 = 24, Instant_Bm50Ul = 25, Instant_Bm100 = 26, Instant_Bm100Ul = 27, TRS_BusinessMobility3 = 28, TRS_BusinessMobility30 = 29," +
            "\r\n TRS_BusinessMobility30Ul = 30, TRS_BusinessMobility50 = 31,  TRS_BusinessMobility50Ul = 32, TRS_BusinessMobility100 = 33, " +
            "\r\n TRS_BusinessMobility100Ul = 34, Instant_Bm100Dower = 35, Instant_Bm50ServiceServences = 36, Instant_Bm30ServiceServences = 37")]
        public OfferType OfferType { get; set; }

        /// <summary>
        /// Gets or sets the future offer type.
        /// </summary>
        [DataMember]
        [Description("Type of the futur offer :" +
            "\r\n Instant_None = 1, Instant_TeamPlayer = 2, Instant_TeamPlus = 3, Instant_TeamPrime = 4, Instant_BusinessMobility = 5, Instant_BusinessMobilityPlus = 6, " +
            "\r\n Instant_BusinessMobilityPrime = 7, Instant_M2m = 8, Instant_TicketRestaurant = 9, TRS_BusinessMobility = 10, TRS_BusinessMobilityPlus = 11, " +
            "\r\n TRS_BusinessMobilityPrime = 12, TRS_Pleo = 13, TRS_M2M = 14, Team_Player = 15, Team_Plus = 16, Team_Prime = 17," +
            "\r\n Instant_TeamPlayerUl = 18, Instant_TeamPlusUl = 19, Instant_TeamPrimeUl = 20, Instant_Bm3 = 21, Instant_Bm30 = 22,Instant_Bm30Ul = 23, " +
            "\r\n Instant_Bm50 = 24, Instant_Bm50Ul = 25, Instant_Bm100 = 26, Instant_Bm100Ul = 27, TRS_BusinessMobility3 = 28, TRS_BusinessMobility30 = 29," +
            "\r\n TRS_BusinessMobility30Ul = 30, TRS_BusinessMobility50 = 31,  TRS_BusinessMobility50Ul = 32, TRS_BusinessMobility100 = 33, " +
            "\r\n TRS_BusinessMobility100Ul = 34, Instant_Bm100Dower = 35, Instant_Bm50ServiceServences = 36, Instant_Bm30ServiceServences = 37")]
        public OfferType FutureOfferType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferResponse"/> class.
        /// </summary>
        public OfferResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferResponse"/> class.
        /// </summary>
        /// <param name="id">The unique identifier.</param>
        /// <param name="startDate">The start date of the offer.</param>
        /// <param name="endDate">The end date of the offer.</param>
        /// <param name="offerType">The offer type.</param>
        public OfferResponse(Guid id, DateTime startDate, DateTime? endDate, OfferType offerType)
        {
            // The parameterless constructor leaves Id empty and StartDate at its default, so only
            // this one yields a filled offer.
            this.Id = id;
            // StartDate and EndDate are written through IsoDateTimeConverterFixedFormat for Json.
            this.StartDate = startDate;
            // A null end date stays null.
            this.EndDate = endDate;
            // OfferType is sent as its number, matching the list in the description.
            this.OfferType = offerType;
            // The future offer starts equal to the current one; it is changed only by setting
            // FutureOfferType afterwards.
            this.FutureOfferType = offerType;
        }
    }
}
