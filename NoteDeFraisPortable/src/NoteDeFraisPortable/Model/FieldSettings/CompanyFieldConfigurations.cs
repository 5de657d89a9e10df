/*
 * Holds per-company editability settings for each element type and field name. It answers whether
 * an update coming from a given FieldEditability source may change a field. CanUpdate and
 * CanUpdateField answer yes/no questions. The two GetFieldsToNotUpdate overloads list the blocked
 * property names. ProcessBeforeUpdateOnSyncOperation copies blocked values from the existing
 * object back onto the incoming one. Objects synchronized from a banking reseller get special
 * treatment: a Sync update to such an object skips every check, while other sources may not touch
 * their Sync-editable fields.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.FieldSettings
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyFieldConfigurations
    {
        [DataMember]        
        public Dictionary<ElementType, Dictionary<string, FieldConfigurations>> CompanyFieldsConfigurations { get; set; }

        /// <summary>
        /// Returns true when the map is empty or has no entry for the element type. Otherwise it
        /// returns true if at least one configured field of that type lists the source among its
        /// flags.
        /// </summary>
        public bool CanUpdate(ElementType elementType, FieldEditability fieldEditabilitySource)
        {
            // issue: si le company field configuration n'a pas de IsMobile de type editable donc le champ va être readonly dans mobile
            // fix: on va verifier est ce que le company field configuration contient un champ de type editable mobile ou no

            return CompanyFieldsConfigurations.IsNullOrEmpty() ||
             !CompanyFieldsConfigurations.TryGetValue(elementType, out var elementConfig) ||
             elementConfig.Any(f => f.Value.FieldEditabilitySource.HasFlag(fieldEditabilitySource));
        }      

        /// <summary>
        /// Reflection compares only readable and writable properties that have a configuration
        /// entry. A name is reported only when the field is blocked for this source and the two
        /// objects actually hold different values. Equals(object, object) treats two nulls as
        /// equal, so that case is never reported.
        /// </summary>
        public List<string> GetFieldsToNotUpdate<T>(ElementType elementType, FieldEditability updateSource, T existingElement, T newElement) where T : class
        {

            var fieldsToNotUpdate = new List<string>();

            Dictionary<string, FieldConfigurations> fieldConfigurations = null;

            var isSynchronizedFromBankingReseller = IsSynchronizedFromBankingReseller(newElement);

            // An object synchronized from the banking reseller accepts every change coming from
            // Sync, so nothing is blocked.
            if (updateSource == FieldEditability.Sync && isSynchronizedFromBankingReseller)
                return fieldsToNotUpdate;

            if ((CompanyFieldsConfigurations?.TryGetValue(elementType, out fieldConfigurations) ?? false) && !fieldConfigurations.IsNullOrEmpty())
            {
                var propertiesToChange = typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite);

                foreach (PropertyInfo propertyInfo in propertiesToChange)
                {
                    if (fieldConfigurations.TryGetValue(propertyInfo.Name, out var config))
                    {
                        if (ShouldAvoidUpdatingField(isSynchronizedFromBankingReseller, config, updateSource))
                        {
                            object existingValue = propertyInfo.GetValue(existingElement);
                            object newValue = propertyInfo.GetValue(newElement);

                            if (!Equals(existingValue, newValue))
                            {
                                fieldsToNotUpdate.Add(propertyInfo.Name);
                            }
                        }
                    }
                }
            }

            return fieldsToNotUpdate;
        }

        /// <summary>
        /// A field is blocked when its flags lack the update source. It is also blocked when a
        /// non-Sync source targets a Sync-editable field of a reseller-synchronized object.
        /// Example: flags include both Sync and source S, the object is synchronized, and the
        /// source is S; the second clause applies and the field is blocked.
        /// </summary>
        private bool ShouldAvoidUpdatingField(bool isSynchronizedFromBankingReseller, FieldConfigurations config, FieldEditability updateSource)
        {
            return config != null && (!config.FieldEditabilitySource.HasFlag(updateSource)
                || (updateSource != FieldEditability.Sync
                     && config.FieldEditabilitySource.HasFlag(FieldEditability.Sync)
                     && isSynchronizedFromBankingReseller));
        }

        /// <summary>
        /// Mutates newElement in place: each blocked property gets the existing object's value
        /// back, so a later save keeps the old value.
        /// </summary>
        public void ProcessBeforeUpdateOnSyncOperation<T>(ElementType elementType, FieldEditability updateSource, T existingElement, T newElement) where T : class
        {
            Dictionary<string, FieldConfigurations> fieldConfigurations = null;
            var isSynchronizedFromBankingReseller = IsSynchronizedFromBankingReseller(newElement);
            if (updateSource == FieldEditability.Sync && isSynchronizedFromBankingReseller)
                return;

            if ((CompanyFieldsConfigurations?.TryGetValue(elementType, out fieldConfigurations)
                ?? false) && !fieldConfigurations.IsNullOrEmpty())
            {
                // Only fields whose flags lack the source are kept. For these,
                // ShouldAvoidUpdatingField is true whenever the config is non-null. A field that
                // allows the source but is owned by Sync is therefore not reverted here.
                var fieldsToUpdate = fieldConfigurations?.Where(f => !f.Value.FieldEditabilitySource.HasFlag(updateSource)).ToDictionary(c => c.Key, v => v.Value);
                if (!fieldsToUpdate.IsNullOrEmpty())
                {
                    var propertiesToChange = typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite);
                    foreach (PropertyInfo propertyInfo in propertiesToChange)
                    {
                        if (fieldsToUpdate.TryGetValue(propertyInfo.Name, out var config))
                        {
                            if (ShouldAvoidUpdatingField(isSynchronizedFromBankingReseller, config, updateSource))
                            {
                                propertyInfo.SetValue(newElement, propertyInfo.GetValue(existingElement, null));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works from the type alone, with no instances and no reseller check. It lists every
        /// public property configured without the source flag, including read-only ones.
        /// </summary>
        public List<string> GetFieldsToNotUpdate<T>(ElementType elementType, FieldEditability updateSource)
        {
            var fieldsToNotUpdate = new List<string>();
            Dictionary<string, FieldConfigurations> fieldConfigurations = null;

            if ((CompanyFieldsConfigurations?.TryGetValue(elementType, out fieldConfigurations) ?? false) && !fieldConfigurations.IsNullOrEmpty())
            {
                var fieldsToUpdate = fieldConfigurations?.Where(f => !f.Value.FieldEditabilitySource.HasFlag(updateSource)).ToDictionary(c => c.Key, v => v.Value);
                if (!fieldsToUpdate.IsNullOrEmpty())
                {
                    var propertiesToChange = typeof(T).GetProperties();
                    foreach (PropertyInfo propertyInfo in propertiesToChange)
                    {
                        if (fieldsToUpdate.TryGetValue(propertyInfo.Name, out var config))
                        {
                            fieldsToNotUpdate.Add(propertyInfo.Name);
                        }
                    }
                }
            }

            return fieldsToNotUpdate;
        }

        /// <summary>
        /// Unconfigured fields are editable. A configured field that lacks the source flag is not.
        /// If the field also carries the Sync flag, it is editable only when the user is not
        /// synchronized.
        /// </summary>
        public bool CanUpdateField(FieldEditability fieldEditabilitySource, ElementType elementType, string fieldName, bool isSynchronizedUser)
        {

            if (!CompanyFieldsConfigurations.IsNullOrEmpty() && CompanyFieldsConfigurations.TryGetValue(elementType, out var elementConfig) && !elementConfig.IsNullOrEmpty() && elementConfig.TryGetValue(fieldName, out var config) && config != null)
            {
                if (!config.FieldEditabilitySource.HasFlag(fieldEditabilitySource))
                    return false;

                if (config.FieldEditabilitySource.HasFlag(FieldEditability.Sync))
                    return !isSynchronizedUser;
                return true;
            }
            return true;
        }
        
        /// <summary>
        /// Type patterns never match null, so a null object yields false. A payment instrument
        /// counts as synchronized when it has a non-blank CardId.
        /// </summary>
        private bool IsSynchronizedFromBankingReseller<T>(T objectToUpdate)
        {
           return objectToUpdate switch
           {
                UserAndLogin user => Bratera.Helpers.Helpers.IsSynchronizedUserFromBankingReseller(user?.GetConfigurationSettings()),
                PaymentInstrument paymentInstrument => !string.IsNullOrWhiteSpace(paymentInstrument?.CardId), 
                _ => false
            };
        }
    }
}
