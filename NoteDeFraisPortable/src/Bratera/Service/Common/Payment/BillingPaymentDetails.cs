/*
 * Exposes card details with the expiration split into month and year numbers, plus static helpers
 * that parse an expiration string and compare it with the current UTC month. The constructor takes
 * a BillingPaymentDetailsInDb, runs MemberwiseUpdateUsing with it, then fills ExpirationMonth and
 * ExpirationYear from its ExpirationDate string through TryExtractMonthYearFromExpirationStr.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Newtonsoft.Json;

namespace Bratera.Service.Common.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BillingPaymentDetails
    {
        /// <summary>
        /// Protected but marked for Json.NET, so deserialization can still create instances.
        /// </summary>
        [JsonConstructor]
        protected BillingPaymentDetails()
        { }
        //Explicits CardHolder from ExpirationDate separator line char
        public BillingPaymentDetails(BillingPaymentDetailsInDb billingPaymentDetails)
        {
            this.MemberwiseUpdateUsing(billingPaymentDetails);

            int year, month;
            // When parsing fails both numbers are left unchanged; the year is stored as parsed, so
            // "02/20" gives ExpirationYear 20 with no century added.
            if (TryExtractMonthYearFromExpirationStr(billingPaymentDetails.ExpirationDate, out year, out month))
            { 
                ExpirationMonth = month;
                ExpirationYear = year;
            }
        }

        
        public static bool IsExpired(string expirationDateStr)
        {
            DateTime now = DateTime.UtcNow;
            int year, month;
            
            var isValidExpiration = TryExtractMonthYearFromExpirationStr(expirationDateStr, out year, out month);
            // Two-digit years are read as 20yy, so "02/20" becomes month 2 of year 2020; a failed
            // parse also reaches here with year 0, but isValidExpiration keeps the result false.
            if (year < 100) year += 2000;

            //A card stays valid until the end of its expiration month: if year is 2020 and month is february, february payments can be made until the end of february
            var isExpired = isValidExpiration && (year < now.Year || (year == now.Year && month < now.Month));
            return isExpired;
        }
        
        public static bool TryExtractMonthYearFromExpirationStr(string expirationDateStr, out int year, out int month)
        {
            month = 0;
            year = 0;
            if (expirationDateStr == null) return false;

            // A four-character string is read only as mmyy: "0225" gives month 2 and year 25,
            // while "2/25" fails here and is never tried against the slash form.
            if (expirationDateStr.Length == 4)
            { //We consider mmyy format 
                return int.TryParse(expirationDateStr.Substring(0, 2), out month) &&
                       int.TryParse(expirationDateStr.Substring(2, 2), out year);
            }

            var splittedStr = expirationDateStr.Split('/');
            return splittedStr.Length == 2 && int.TryParse(splittedStr[0], out month) && int.TryParse(splittedStr[1], out year);
        }

        [DataMember]
        public string CardHolder { get; set; }
        [DataMember]
        public int? ExpirationMonth { get; set; }
        [DataMember]
        public int? ExpirationYear { get; set; }
        [DataMember]
        public string CardNumber { get; set; }
        [DataMember]
        public string Type { get; set; }
    }
}
