/*
 * Wraps a meal-time value with a display name so it can appear in IMobileListable lists. Only the
 * primary label carries data, and the constant returns turn off images and search matching.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public class MealTimeHelper : IMobileListable
    {
        public MealTimeHelper(MealTime mealReason, string name)
        {
            MealTime = mealReason;
            Name = name;
        }

        public MealTime MealTime { get; set; }

        public string Name { get; set; }

        public string GetPrimaryDisplayLabel()
        {
            return Name;
        }

        public string GetSecondarDisplayLabel()
        {
            return string.Empty;
        }

        public string GetImageSource()
        {
            return null;
        }

        /// <summary>
        /// Reports no match for every query, including null.
        /// </summary>
        public bool OnSearchQueryExecuted(string searchQuery = null)
        {
            return false;
        }

        public bool HasImage()
        {
            return false;
        }
    }
}
