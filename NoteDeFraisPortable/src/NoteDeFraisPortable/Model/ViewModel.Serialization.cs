using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel
    {
        /// <summary>
        /// The settings kept on the device are JSON written by SerializationHelpers.
        /// </summary>
        private static string ToSerializedString(object value) => SerializationHelpers.ToSerializedString(value);

        private static T FromSerializedString<T>(string serialized) => SerializationHelpers.FromSerializedString<T>(serialized);
    }
}
