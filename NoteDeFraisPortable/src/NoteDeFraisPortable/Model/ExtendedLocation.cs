/*
 * Holds a location made of country, city and zip-code strings, an optional second-level
 * administrative area and a Locality, plus a nullable flag saying whether the location is
 * included. An instance can be built from explicit values, from GoogleMapsData, or by copying
 * another instance with an optional override of the flag. Equals and GetHashCode use the same four
 * members, so equal instances hash alike. ToString prints only the non-empty text parts.
 */
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Service.Common;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class ExtendedLocation
    {
        /// <summary>
        /// Json.NET builds through this empty constructor and then fills each member through its
        /// setter.
        /// </summary>
        [JsonConstructor]
        public ExtendedLocation()
        {
        }

        public ExtendedLocation(string countries, string cities, string zipCodes, bool? locationIsIncluded,
            Locality locality = null, string administrativeAreaLevel2 = null)
        {
            Countries = countries;
            Cities = cities;
            ZipCodes = zipCodes;
            LocationIsIncluded = locationIsIncluded;
            Locality = locality;
            AdministrativeAreaLevel2 = administrativeAreaLevel2;
        }

        /// <summary>
        /// Always marks the location as included, and leaves Locality null. googleMapsData must not
        /// be null, because its members are read directly.
        /// </summary>
        public ExtendedLocation(GoogleMapsData googleMapsData)
        {
            Countries = googleMapsData.CountryCode;
            Cities = googleMapsData.City;
            ZipCodes = googleMapsData.ZipCode;
            AdministrativeAreaLevel2 = googleMapsData.AdministrativeAreaLevel2;
            LocationIsIncluded = true;
        }

        /// <summary>
        /// A null override keeps the source's flag. For example, a source with false and no
        /// override gives false, and an override of true gives true. This parameter cannot force
        /// the flag back to null.
        /// </summary>
        public ExtendedLocation(ExtendedLocation extendedLocation, bool? locationIsIncluded = null)
        {
            Countries = extendedLocation.Countries;
            Cities = extendedLocation.Cities;
            ZipCodes = extendedLocation.ZipCodes;
            AdministrativeAreaLevel2 = extendedLocation.AdministrativeAreaLevel2;
            Locality = extendedLocation.Locality;
            LocationIsIncluded = locationIsIncluded ?? extendedLocation.LocationIsIncluded;
        }

        /// <summary>
        /// With EmitDefaultValue false, a null member is left out of the data-contract output, and
        /// the same holds for every member below.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? LocationIsIncluded { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Countries { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Cities { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ZipCodes { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string AdministrativeAreaLevel2 { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Locality Locality { get; set; }

        /// <summary>
        /// Only Countries, Cities, ZipCodes and LocationIsIncluded are compared. Two instances that
        /// differ only in AdministrativeAreaLevel2 or Locality are equal. Two null flags count as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ExtendedLocation validator = obj as ExtendedLocation;
            if (validator == null)
                return false;

            return string.Equals(Countries, validator.Countries) &&
                string.Equals(Cities, validator.Cities) &&
                string.Equals(ZipCodes, validator.ZipCodes) &&
                LocationIsIncluded.Equals(validator.LocationIsIncluded);
        }

        public override int GetHashCode()
        {
            return (Countries, Cities, ZipCodes, LocationIsIncluded).GetHashCode();
        }

        /// <summary>
        /// Joins the non-empty parts with ";". For example, Countries "FR", Cities null and
        /// ZipCodes "75001" give "Countries = FR;ZipCodes = 75001". If all three are empty, the
        /// result is an empty string.
        /// </summary>
        public override string ToString()
        {
            var str = string.Empty;
            if (!string.IsNullOrEmpty(Countries))
                str += (str.Length == 0 ? string.Empty : ";") + "Countries = " + Countries;

            if (!string.IsNullOrEmpty(Cities))
                str += (str.Length == 0 ? string.Empty : ";") + "Cities = " + Cities;

            if (!string.IsNullOrEmpty(ZipCodes))
                str += (str.Length == 0 ? string.Empty : ";") + "ZipCodes = " + ZipCodes;

            return str;
        }
    }
}
