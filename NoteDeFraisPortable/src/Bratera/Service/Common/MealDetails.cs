/*
 * Describes meal expense details in one of several shapes, tagged by a private Version string. The
 * constructors set the tag to simpleFR when a Purpose is set, fullFR when a PurposeFull is set,
 * and noneFR when neither is set, and lookups also recognise timeOnlyMealsDetails. The static
 * helpers map a stored item to the matching entry in ViewModel.Current's simple or full list, and
 * to a meal time entry. The IMobileListable members expose the localized name for list display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MealDetails : CategoryDetails, IWithName, IMobileListable
    {
        public const Purpose DefaultPurpose = Purpose.Professional;
        public const PurposeFull DefaultPurposeFull = PurposeFull.IndividualMeal;

        public const MealTime DefaultMealTime = MealTime.Lunch;
        /// <summary>
        /// Localization key that Name resolves at each read.
        /// </summary>
        public string NameLocKey { get; set; }

        /// <summary>
        /// Json.NET builds instances through this constructor, which leaves Version null.
        /// GetVersionMealDetails then reports such an item as simpleFR.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public MealDetails() : base(DetailsType.Meal)
        {
        }

        /// <summary>
        /// Copies purposes, comments, key, version and reason from itemToClone, but takes IsLunch
        /// from the argument. GetMealsDetailsItemFromList relies on this to pair a list entry with
        /// the stored item's lunch flag.
        /// </summary>
        public MealDetails(MealDetails itemToClone, bool? isLunch) : base(DetailsType.Meal)
        {
            MealPurpose = itemToClone.MealPurpose;
            MealPurposeFull = itemToClone.MealPurposeFull;
            Comments = itemToClone.Comments;
            NameLocKey = itemToClone.NameLocKey;
            Version = itemToClone.Version;
            MealDetailsReason = itemToClone.MealDetailsReason;
            IsLunch = isLunch;
        }

        public MealDetails(string version) : base(DetailsType.Meal)
        {
            Version = version;
        }

  
        /// <summary>
        /// Sets MealPurpose, clears MealPurposeFull and tags the item simpleFR, so the tag always
        /// tells which purpose field is meaningful.
        /// </summary>
        public MealDetails(Purpose mealPurpose, string comments = null, string nameLocKey = null) : base(DetailsType.Meal)
        {
            MealPurpose = mealPurpose;
            MealPurposeFull = null;
            Comments = comments;
            NameLocKey = nameLocKey;
            Version = "simpleFR";
        }

        /// <summary>
        /// Both purposes are null and the tag is noneFR. GetMealsDetailsItemFromList has no case
        /// for noneFR and returns null.
        /// </summary>
        public MealDetails(string comments = null, string nameLocKey = null) : base(DetailsType.Meal)
        {
            MealPurposeFull = null;
            MealPurpose = null;
            Comments = comments;
            NameLocKey = nameLocKey;
            Version = "noneFR";
        }

        /// <summary>
        /// Sets MealPurposeFull, clears MealPurpose and tags the item fullFR.
        /// </summary>
        public MealDetails(PurposeFull mealPurposeFull, string comments = null, string nameLocKey = null) : base(DetailsType.Meal)
        {
            MealPurpose = null;
            MealPurposeFull = mealPurposeFull;
            Comments = comments;
            NameLocKey = nameLocKey;
            Version = "fullFR";
        }

        /// <summary>
        /// Private, yet a DataMember, so the tag is serialized but can be read only through the two
        /// version getters.
        /// </summary>
        [DataMember(IsRequired = false)] 
        private string Version { get; set; }
        [DataMember(IsRequired = false)] 

        public Purpose? MealPurpose { get; set; }
        [DataMember(IsRequired = false)] 

        public PurposeFull? MealPurposeFull { get; set; }

        [DataMember(IsRequired = false)]
        public MealTime? MealDetailsReason { get; set; }
        [DataMember(IsRequired = false)] 
        public bool? IsLunch { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// An explicit MealDetailsReason wins. Otherwise IsLunch true gives Lunch, false gives
        /// Dinner and null gives Other. For example, a null reason with IsLunch false returns
        /// Dinner.
        /// </summary>
        public MealTime GetMealTime()
        {
            if (MealDetailsReason.HasValue) return MealDetailsReason.Value;
            if (!IsLunch.HasValue) return MealTime.Other;
            return IsLunch.Value ? MealTime.Lunch : MealTime.Dinner;           
        }

        /// <summary>
        /// A null Version is reported as simpleFR, so items with no tag follow the simple path.
        /// </summary>
        public string GetVersionMealDetails()
        {
            if (Version == null)
            {
                return "simpleFR";
            }
            return Version;
        }

        /// <summary>
        /// Unlike GetVersionMealDetails, this returns the raw tag, which may be null.
        /// </summary>
        public string GetMealDetailsRealVersion()
        {
            return Version;
        }

        /// <summary>
        /// simpleFR returns the shared list entry itself, fullFR returns a copy of the full-list
        /// entry carrying the stored IsLunch, and timeOnlyMealsDetails copies the item itself. Any
        /// other tag, including noneFR, gives null. A missing list entry makes the fullFR case
        /// throw inside the copy constructor.
        /// </summary>
        public static MealDetails GetMealsDetailsItemFromList(MealDetails mealDetails)
        {
            var version = mealDetails.GetVersionMealDetails();
            switch (version)
            {
                case "simpleFR":
                    return GetSimpleMealDetailsItemFromList(mealDetails);
                case "fullFR":
                    return new MealDetails(GetFullMealDetailsItemFromList(mealDetails),mealDetails.IsLunch);
                case "timeOnlyMealsDetails":
                    return new MealDetails(mealDetails, mealDetails.IsLunch);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Outside the timeOnly tag, a full purpose of Other maps to the Other meal time, whatever
        /// IsLunch says. Otherwise GetMealTime picks the entry, falling back to the view model
        /// default when none matches. That fallback is not applied on the Other branch.
        /// </summary>
        public static MealTimeHelper GetMealTimeFromList(MealDetails mealDetails)
        {
            var version = mealDetails.GetVersionMealDetails();
            if (version != "timeOnlyMealsDetails" && mealDetails.MealPurposeFull == PurposeFull.Other)
                return ViewModel.Current.MealTimeList.FirstOrDefault(m => m.MealTime == MealTime.Other);
            return ViewModel.Current.MealTimeList.FirstOrDefault(m => m.MealTime == mealDetails.GetMealTime()) ?? ViewModel.Current.GetDefaultMealTime();
        }


        public static MealDetails GetSimpleMealDetailsItemFromList(MealDetails mealDetails)
        {
            // A null input selects the Professional entry, and otherwise the entry with the same
            // MealPurpose is chosen. FirstOrDefault yields null when nothing matches.
            return mealDetails != null ? GetAppropriateMealDetailsList(true).FirstOrDefault(i => i.MealPurpose == mealDetails.MealPurpose) : GetAppropriateMealDetailsList(true).FirstOrDefault(i => i.MealPurpose == Purpose.Professional);
        }

        public static MealDetails GetFullMealDetailsItemFromList(MealDetails mealDetails)
        {
            // Both Other and a null input map to the IndividualMeal entry. Any other value,
            // including a null MealPurposeFull, is matched exactly against the full list.
            if (mealDetails != null && mealDetails.MealPurposeFull == PurposeFull.Other)
                return GetAppropriateMealDetailsList(false).FirstOrDefault(i => i.MealPurposeFull == PurposeFull.IndividualMeal);
            else if (mealDetails != null && mealDetails.MealPurposeFull != PurposeFull.Other)
                return GetAppropriateMealDetailsList(false).FirstOrDefault(i => i.MealPurposeFull == mealDetails.MealPurposeFull);
            else
                return GetAppropriateMealDetailsList(false).FirstOrDefault(i => i.MealPurposeFull == PurposeFull.IndividualMeal);
        }

        /// <summary>
        /// ViewModelHelpers decides from the given model whether the simple or the full list
        /// applies.
        /// </summary>
        public static List<MealDetails> GetAppropriateMealDetailsList(IViewModel model)
        {
            return GetAppropriateMealDetailsList(ViewModelHelpers.IsSimpleFRMealDetails(model));
        }

        /// <summary>
        /// Returns the lists held by ViewModel.Current themselves, not copies.
        /// </summary>
        private static List<MealDetails> GetAppropriateMealDetailsList(bool isSimple)
        {
            if (isSimple)
            {
                return ViewModel.Current.MealDetailsSimpleList;
            }
            else
                return ViewModel.Current.MealDetailsFullList;
        }

        #region IMobileListable implementations
        /// <summary>
        /// Resolved through the current localization on every read and excluded from the contract.
        /// </summary>
        [IgnoreDataMember]
        public string Name => ViewModel.Current.Localization.GetLocalizedString(NameLocKey);

        public string GetPrimaryDisplayLabel()
        {
            return Name;
        }

        /// <summary>
        /// The remaining IMobileListable members return fixed values: no secondary label, no image,
        /// and false for search handling and for HasImage.
        /// </summary>
        public string GetSecondarDisplayLabel()
        {
            return string.Empty;
        }

        public string GetImageSource()
        {
            return null;
        }

        public bool OnSearchQueryExecuted(string searchQuery = null)
        {
            return false;
        }

        public bool HasImage()
        {
            return false;
        }
        #endregion
    }
}
