/*
 * Names a primitive category by its raw key and a display name localized for a language,
 * optionally linked to a BaseCategoryInDb.
 */
using NoteDeFraisPortable.Helpers;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PrimitiveCategory
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public BaseCategoryInDb Category { get; set; }

        /// <summary>
        /// Key keeps the raw primitive, while Name is looked up under "primitive." plus it.
        /// Example: primitive "x" looks up "primitive.x" in the LocalizationManager for
        /// userLanguage.
        /// </summary>
        public PrimitiveCategory(string primitive, string userLanguage, BaseCategoryInDb category = null)
        {
            Name = GetLocalizedString(userLanguage, $"primitive.{primitive}");
            Key = primitive;
            Category = category;
        }

        public PrimitiveCategory() { }

        protected static string GetLocalizedString(string language, string key, params object[] args)
        {
            return LocalizationManager.GetLocalizationManager(language).GetLocalizedString(key, args);
        }
    }
}
