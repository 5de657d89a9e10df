/*
 * Per-diem figures for one day of a trip: its time span, tarification, map data, regions,
 * restaurant and lodging values, deductions and attached files. Helper methods read the file map
 * and list how two days differ. TryGetDifferences collects a short label, such as "Start Diff",
 * for each compared member that differs, and returns true when it added any label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemDailyExpenses
    {
        [DataMember]
        public DateTime Start { get; set; }
        [DataMember]
        public DateTime End { get; set; }

        [DataMember]
        public PerDiemTarification? Tarification { get; set; }

        [DataMember]
        public GoogleMapsData GoogleMapsData { get; set; }

        [DataMember]
        public ExtendedLocation Region { get; set; }

        [DataMember]
        public ExtendedLocation StartRegion { get; set; }

        [DataMember]
        public ExtendedLocation EndRegion { get; set; }

        [DataMember]
        public List<ExtendedLocation> AllRegions { get; set; }

        [DataMember]
        public decimal ValueForRestaurant { get; set; }

        [DataMember]
        public Dictionary<DeductedItems, decimal> ValueForRestaurantDetails { get; set; }

        [DataMember]
        public Dictionary<DeductedItems, decimal> ValueForRestaurantDetailsWithReduction { get; set; }

        [DataMember]
        public decimal ValueForLodging { get; set; }

        [DataMember]
        public decimal DeductedValue { get; set; }

        [DataMember]
        public decimal TotalValue { get; set; }

        [DataMember]
        public DeductedItems DeductedItemsFlag { get; set; }

        /// <summary>
        /// JSON text of a dictionary from string keys to lists of file ids, read through
        /// GetFilesDictionary.
        /// </summary>
        [DataMember]
        public string FilesDictionaryStr { get; set; }

        /// <summary>
        /// Null or empty text yields a new empty dictionary instead of null, so callers can
        /// enumerate the result directly.
        /// </summary>
        public Dictionary<string, List<Guid>> GetFilesDictionary()
        {
            if (!string.IsNullOrEmpty(FilesDictionaryStr))
                return SerializationHelpers.FromSerializedString<Dictionary<string, List<Guid>>>(FilesDictionaryStr, SerializationType.Json);
            return new Dictionary<string, List<Guid>>();
        }

        /// <summary>
        /// Labels are appended in a fixed order; StartRegion, EndRegion, AllRegions,
        /// ValueForRestaurantDetailsWithReduction and FilesDictionaryStr take no part in the
        /// comparison.
        /// </summary>
        public bool TryGetDifferences(PerDiemDailyExpenses other, out List<string> differences)
        {
            differences = new List<string>();

            // A null other yields the single label "Null" and returns true, so a missing day
            // counts as a difference.
            if (other is null)
            {
                differences.Add("Null");
                return true;
            }
            // object.Equals boxes the value types and compares them by value; for Region it falls
            // back to ExtendedLocation's own Equals.
            if (!object.Equals(this.Start, other.Start))
            {
                differences.Add("Start Diff");
            }
            if (!object.Equals(this.End, other.End))
            {
                differences.Add("End Diff");
            }
            if (!object.Equals(this.TotalValue, other.TotalValue))
            {
                differences.Add("TotalValue Diff");
            }
            if (!object.Equals(this.DeductedValue, other.DeductedValue))
            {
                differences.Add("DeductValue Diff");
            }
            if (!object.Equals(this.ValueForRestaurant, other.ValueForRestaurant))
            {
                differences.Add("Restaurant Diff");
            }
            if (!object.Equals(this.DeductedItemsFlag, other.DeductedItemsFlag))
            {
                differences.Add("ItemsFlag Diff");
            }
            if (!object.Equals(this.ValueForLodging, other.ValueForLodging))
            {
                differences.Add("Lodging Diff");
            }
            if (!object.Equals(this.Region, other.Region))
            {
                differences.Add("Region Diff");
            }
            if (!object.Equals(this.Tarification, other.Tarification))
            {
                differences.Add("Tarification Diff");
            }
            // This runs only when this day has map data, so a null on this side adds no label even
            // when other has data. The nested list of differences is discarded.
            if ((this.GoogleMapsData != null) && this.GoogleMapsData.TryGetDifferences(other.GoogleMapsData, out var _))
            {
                differences.Add("GoogleMapsData Diff");
            }

            // Compared only when both dictionaries have entries. Sorting both by key makes
            // insertion order irrelevant, and each pair must then match in both key and value. For
            // example, two dictionaries that hold the same pairs inserted in different orders sort
            // alike and count as equal.
            if (!this.ValueForRestaurantDetails.IsNullOrEmpty()
                && !other.ValueForRestaurantDetails.IsNullOrEmpty()
                && !this.ValueForRestaurantDetails.OrderBy(kvp => kvp.Key).SequenceEqual(other.ValueForRestaurantDetails.OrderBy(kvp => kvp.Key)))
            {
                differences.Add("ValueForRestaurantDetails Diff");
            }
            return differences.Count > 0;
        }
    }
}
