/*
 * Wraps a vehicle type with a localization key so it can be shown by name, and treats two wrappers
 * as equal whenever they hold the same vehicle type.
 */
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public class ExtendedVehicleType : IWithName
    {
        public ExtendedVehicleType(VehicleType value, string nameLocKey)
        {
            Value = value;
            NameLocKey = nameLocKey;
        }

        public VehicleType Value { get; set; }

        public string NameLocKey { get; set; }

        /// <summary>
        /// Returns null when the model or its localization is missing. Name goes through here with
        /// the current view model.
        /// </summary>
        public string GetName(IViewModel model)
        {
            return model?.Localization?.GetLocalizedString(NameLocKey);
        }

        public string Name
        {
            get { return GetName(ViewModel.Current); }
        }

        public override bool Equals(object obj)
        {
            return (obj is ExtendedVehicleType objTyped && objTyped.Value == Value);
        }

        public override int GetHashCode()
        {
            return (int)Value;
        }
    }
}
