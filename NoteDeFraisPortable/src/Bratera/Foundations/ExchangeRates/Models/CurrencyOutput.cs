using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Foundations.ExchangeRates.Models
{
    /// <summary>
    /// A currency with its exchange rates, as the service returns it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CurrencyOutput
    {
        /// <summary>
        /// ISO 4217 code, e.g. "EUR".
        /// </summary>
        [DataMember]
        public string Symbol { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Value of one unit of this currency in the currency the rates were asked for, by date.
        /// </summary>
        [DataMember]
        public Dictionary<DateTime, decimal> Rates { get; set; }
    }
}
