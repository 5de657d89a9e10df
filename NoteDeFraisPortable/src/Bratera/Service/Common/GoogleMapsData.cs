/*
 * Holds one place result (address parts, name, distance, favourite flags, time zone and
 * coordinates) in a shape that both the DataContract serializer and Json.NET can write. Read-only
 * properties build display strings from the stored parts. A factory maps an ExtendedLocation onto
 * it, and TryGetDifferences compares the address fields of two instances.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.GMaps;
using Bratera.Foundations.DotNetExtensions;
using static System.String;


namespace Bratera.Service.Common
{
    /// <summary>
    /// With [DataContract] on the class, Json.NET follows the same opt-in rule as the DataContract
    /// serializer, so only members marked [DataMember] or [JsonProperty] are written.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GoogleMapsData
    {
        /// <summary>
        /// Json.NET builds instances through this parameterless constructor and then sets
        /// properties, rather than using the parameterized constructor.
        /// </summary>
        [JsonConstructor]
        public GoogleMapsData() { }

        /// <summary>
        /// AdministrativeAreaLevel2, FavoriteType and Coordinates are not taken here and stay null
        /// unless set afterwards.
        /// </summary>
        public GoogleMapsData(string countryCode, string address, string zipCode = null, string city = null, string name = null, decimal? distance = null,
            bool isUserFavorite = false, string reference = null, string placeId = null, bool isCompanyFavorite = false,
            double timeZone = default(double), string countryName = null)
        {
            CountryCode = countryCode;
            Address = address;
            ZipCode = zipCode;
            City = city;
            Name = name;
            Distance = distance;
            IsUserFavorite = isUserFavorite;
            IsCompanyFavorite = isCompanyFavorite;
            TimeZone = timeZone;
            Reference = reference;
            PlaceId = placeId;
            CountryName = countryName;
        }

        [System.Runtime.Serialization.DataMember]
        public string CountryCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Address { get; set; }

        [System.Runtime.Serialization.DataMember]
        public String ZipCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string AdministrativeAreaLevel2 { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string City { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal? Distance { get; set; }

        /// <summary>
        /// Because EmitDefaultValue is false, a false flag, a zero TimeZone and a null FavoriteType
        /// or Coordinates are left out of DataContract output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool IsCompanyFavorite { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool IsUserFavorite { get; set; }

        [System.Runtime.Serialization.IgnoreDataMember]
        public bool IsUserFavoriteOnly { get { return IsUserFavorite && !IsCompanyFavorite; } }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public double TimeZone { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public FavoriteTypeEnum? FavoriteType { get; set; }

        /// <summary>
        /// The value is computed on each read, and JsonProperty makes Json.NET write it, even when
        /// it is null.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string FullAddress
        {
            get
            {
                // Zip code and city are appended only when they are not blank and not already
                // found in Address, ignoring case. For example, "3 Main St" with ZipCode "75001"
                // and City "Paris" gives "3 Main St, 75001, Paris", while "3 Main St 75001 Paris"
                // stays as it is.
                var fullAddress = Address;
                if (!IsNullOrWhiteSpace(ZipCode) && Address.IndexOf(ZipCode, StringComparison.OrdinalIgnoreCase) < 0)
                    fullAddress += ", " + ZipCode;
                if (!IsNullOrWhiteSpace(City) && Address.IndexOf(City, StringComparison.OrdinalIgnoreCase) < 0)
                    fullAddress += ", " + City;

                return fullAddress;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string NameWithFullAddress
        {
            get
            {
                // A blank Name falls back to FullAddress alone; otherwise, for example, "Office"
                // gives "Office : 3 Main St, 75001, Paris".
                return IsNullOrWhiteSpace(Name) ? FullAddress : Name + " : " + FullAddress;
            }
        }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Coordinates Coordinates { get; set; }

        /// <summary>
        /// These three have no [DataMember], so under the opt-in contract neither serializer writes
        /// them.
        /// </summary>
        public string Reference { get; set; }
        public string PlaceId { get; set; }
        public string CountryName { get; set; }

        /// <summary>
        /// Cities becomes City, Countries becomes CountryCode, and Address joins the two, so "Lyon"
        /// and "FR" give "Lyon, FR".
        /// </summary>
        public static GoogleMapsData FromExtendedLocation(ExtendedLocation extendedLocation)
        {
            if (extendedLocation == null)
            {
                return null;
            }

            return new GoogleMapsData
            {
                Address = extendedLocation.Cities + ", " + extendedLocation.Countries,
                City = extendedLocation.Cities,
                CountryCode = extendedLocation.Countries,
                ZipCode = extendedLocation.ZipCodes
            };
        }

        /// <summary>
        /// Returns true when anything differs and lists the names of the changed properties; a null
        /// other yields the single entry "Null". Only CountryCode, Address, ZipCode and City are
        /// compared, case-sensitively, and two nulls count as equal.
        /// </summary>
        public bool TryGetDifferences(GoogleMapsData other, out List<string> differences)
        {
            differences = new List<string>();
            if (other == null)
            {
                differences.Add("Null");
                return true;
            }

            if (!Equals(CountryCode, other.CountryCode))
            {
                differences.Add(nameof(CountryCode));
            }
            if (!Equals(Address, other.Address))
            {
                differences.Add(nameof(Address));
            }
            if (!Equals(ZipCode, other.ZipCode))
            {
                differences.Add(nameof(ZipCode));
            }
            if (!Equals(City, other.City))
            {
                differences.Add(nameof(City));
            }

            return differences.Count > 0;
        }
    }
}
