using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Stored category fields shared by the category rows: identity, the primitives and the names.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseCategoryInDb : IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Primitive keys joined with CategoriesHelper.PrimitivesSeparator.
        /// </summary>
        [DataMember]
        public string PrimitiveCategories { get; set; }

        [DataMember]
        public string Name_EN { get; set; }

        [DataMember]
        public string Name_FR { get; set; }

        /// <summary>
        /// JSON map from a lower-case language code to the name in that language.
        /// </summary>
        [DataMember]
        public string ExtraLanguagesStr { get; set; }

        /// <summary>
        /// Builds ExtraLanguagesStr from the names in the other languages the product supports.
        /// </summary>
        public static string BuildExtraLanguagesSupportedByBrateraStr(string de, string es, string it, string nl, string pl, string pt, string sv)
        {
            var names = new Dictionary<string, string>
            {
                { "de", de },
                { "es", es },
                { "it", it },
                { "nl", nl },
                { "pl", pl },
                { "pt", pt },
                { "sv", sv }
            };
            return names.ToSerializedString(SerializationType.Json);
        }
    }
}
