/*
 * Builds a case-insensitive map from each top-level JSON key to the distinct names of the
 * properties found under it, merged across a list of stored JSON strings. The constructor skips
 * blank strings and parses each remaining one. A string that fails to parse is logged and treated
 * as an empty object. CollectFields then merges that object's keys and child names into the shared
 * map. The "ExtraDataByVehicleType" key is collected only in mileage context, and one level
 * deeper. For example, {"A":{"x":1}} followed by {"a":{"X":2,"y":3}} yields A → [x, y].
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model.ExtraData
{
    public class ExtraDataFieldsCollector
    {
        /// <summary>
        /// Filled by every JSON string handed to the constructor and returned as-is by
        /// GetAllFields. Callers therefore receive the live map, not a copy.
        /// </summary>
        private readonly Dictionary<string, List<string>> fields;
        public Dictionary<string, List<string>> GetAllFields() => fields;

        public ExtraDataFieldsCollector(List<string> extraDataInDb, bool isMileageCategoryContext)
        {
            // OrdinalIgnoreCase lets "a" and "A" share one entry, and lets fields[property.Key]
            // find an entry first added under different casing.
            fields = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

            foreach (var dataJson in extraDataInDb)
            {
                // Null, empty or whitespace-only entries add nothing.
                if (string.IsNullOrWhiteSpace(dataJson))
                {
                    continue;
                }

                JObject jsonObject;
                try
                {
                    jsonObject = JObject.Parse(dataJson);
                }
                catch (JsonReaderException ex)
                {
                    // A malformed string still goes through CollectFields, but as an empty object,
                    // so it contributes no keys.
                    jsonObject = new JObject();
                    Bratera.Service.Common.Platform.CurrentPlatform?.ServiceLogger?.TrackException(ex);
                }
                CollectFields(jsonObject, isMileageCategoryContext);
            }
        }

        /// <summary>
        /// Called once per parsed object, in list order. Each child of a top-level property is read
        /// as a JProperty, and its name is added to that key's list. Any exception ends collection
        /// for the rest of this object, but names added before it stay in the map.
        /// </summary>
        private void CollectFields(JObject jsonObject, bool isMileageCategoryContext)
        {
            try
            {
                foreach (var property in jsonObject)
                {
                    // Keys are added only the first time they are seen; later objects only extend
                    // the existing list.
                    if (!fields.Keys.Any(k => k.Equals(property.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        // This match is ordinal and case-sensitive, unlike the dictionary. Outside
                        // mileage context this key is never added, and its contents are skipped
                        // below.
                        if (property.Key.Equals("ExtraDataByVehicleType"))
                        {
                            if(isMileageCategoryContext) fields.Add(property.Key, new List<string>());
                        }
                        else fields.Add(property.Key, new List<string>());
                    }

                    foreach (var item in property.Value)
                    {
                        // Every child of a JObject is a JProperty, so the conversion yields the
                        // child's name and value.
                        var jsonElement = item.ToObject<JProperty>();
                        if (property.Key.Equals("ExtraDataByVehicleType"))
                        {
                            // in case off ExtraDataByVehicleType Json Object we should parse it
                            if (isMileageCategoryContext)
                            {
                                // For vehicle-type data, the names collected are those of the
                                // grandchildren: the properties inside each vehicle-type entry,
                                // not the vehicle types themselves.
                                var jsonValue = jsonElement.Value;
                                foreach (var val in jsonValue)
                                {
                                    var itemName = val.ToObject<JProperty>().Name;
                                    // A name is added only if no existing entry matches it
                                    // ignoring case. The first casing seen is the one kept.
                                    if (!fields[property.Key].Any(k => k.ToLowerInvariant().Equals(itemName.ToLowerInvariant(), StringComparison.OrdinalIgnoreCase))) fields[property.Key].Add(itemName);
                                }
                            }
                        }
                        else
                        {
                            // Same case-insensitive duplicate check for ordinary keys. For
                            // {"A":{"x":1,"X":2}}, only "x" is kept.
                            if (!fields[property.Key].Any(k => k.ToLowerInvariant().Equals(jsonElement.Name.ToLowerInvariant(), StringComparison.OrdinalIgnoreCase))) fields[property.Key].Add(jsonElement.Name);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
