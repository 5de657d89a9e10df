using System.Collections.Generic;
using NoteDeFraisPortable.Helpers;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the project selector shows and searches.
    /// </summary>
    public partial class Project
    {
        /// <summary>
        /// The description in the user's language, set by SetDescription.
        /// </summary>
        [Ignore]
        public string Description { get; private set; }

        /// <summary>
        /// The full name followed by the client's name, so a search finds a project by its client too.
        /// </summary>
        public string FullNameWithClientName => string.IsNullOrWhiteSpace(ClientName) ? FullName ?? Name ?? string.Empty : (FullName ?? Name) + " " + ClientName;

        /// <summary>
        /// Takes the description of the language from DescriptionStr (language code to description, as JSON).
        /// </summary>
        public void SetDescription(string userLanguage)
        {
            var descriptions = string.IsNullOrWhiteSpace(DescriptionStr) ? null : DescriptionStr.FromSerializedString<Dictionary<string, string>>(SerializationType.Json);
            Description = userLanguage != null && descriptions != null && descriptions.TryGetValue(userLanguage.ToLowerInvariant(), out var description) ? description : null;
        }
    }
}
