/*
 * Keeps the editable list of trip steps for per-diem and mileage expense forms in two parallel
 * collections: PerdiemOrMileageTripSteps holds the labelled wrappers the screen edits by position,
 * and TripSteps holds the plain steps that are compared or checked. Steps are built from saved
 * trip steps, from saved mileage address data, or as a fresh departure and arrival pair. Dates,
 * addresses and countries are then updated by index, and steps are inserted or removed with their
 * labels reassigned. BatchUpdateAllTripSteps copies the wrappers back into TripSteps, so it must
 * run after edits and before anything reads TripSteps.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model.DB
{
    public class TripStepsMobileHelper
    {
        /// <summary>
        /// Supplies the localized labels, country names and the user's own country used throughout.
        /// </summary>
        private readonly IViewModel model;
        public Country OfflineCountry { get; set; } = null;
        public string OfflineCity { get; set; } = string.Empty;
        /// <summary>
        /// The wrappers built from this list hold the same TripStep objects, so edits made through
        /// a wrapper also change the step here.
        /// </summary>
        public List<TripStep> TripSteps { get; set; }
        /// <summary>
        /// Every positional method indexes this list. Position 0 is always the departure.
        /// </summary>
        public List<PerdiemOrMileageTripStep> PerdiemOrMileageTripSteps { get; set; }
        /// <summary>
        /// Marks "no step index" in CheckTripSteps results. Real indexes are compared with it using
        /// greater-than.
        /// </summary>
        public static readonly int DefaultErrorIndex = -1;
        private Action RefreshStepTripAction { get; set; } = null;
        /// <summary>
        /// Fixed at construction and read by CanDeleteStep and TryAddNewStep. Several other methods
        /// take the mode as an argument instead.
        /// </summary>
        private bool IsMileageContext { get; set; }

        public TripStepsMobileHelper(IViewModel model, bool isMileageContext = false, Action RefreshStepTripAction = null)
        {
            PerdiemOrMileageTripSteps = new List<PerdiemOrMileageTripStep>();
            TripSteps = new List<TripStep>();
            this.model = model;
            this.IsMileageContext = isMileageContext;
            this.RefreshStepTripAction = RefreshStepTripAction;
        }

        /// <summary>
        /// Rebuilds TripSteps in wrapper order. A step without address data keeps whatever offset
        /// it already had.
        /// </summary>
        public void BatchUpdateAllTripSteps()
        {
            TripSteps.Clear();
            foreach (var mT in PerdiemOrMileageTripSteps)
            {
                if (mT.TripStep.GoogleMapsData != null)
                    mT.TripStep.DateTimeOffset = (int)(mT.TripStep.GoogleMapsData.TimeZone * FoundationsConstants.MinutesInOneHour);
                TripSteps.Add(mT.TripStep);
            }
        }

        /// <summary>
        /// Only existing per-diem items with the options view hidden are compared. The alert shows
        /// when the edited steps no longer serialize the same as the saved ones.
        /// </summary>
        public bool ShouldDisplayTripStepsEditAlert(bool isNewItem, bool optionsViewIsHidden, PerDiemExpenses perdiemExpenses)
        {
            // New items, a visible options view or missing saved expenses never raise the alert.
            if (isNewItem || optionsViewIsHidden == false || perdiemExpenses == null)
                return false;

            // This must run first, since it refreshes TripSteps and its offsets before the
            // comparison.
            BatchUpdateAllTripSteps();
            // Any serialized difference counts, including a change in step order or in the offsets
            // just recomputed.
            return !SerializationHelpers.EquateWithSerialization(perdiemExpenses.TripSteps, TripSteps);
        }

        /// <summary>
        /// A new item gets two empty steps, labelled Departure and Arrival by position. An existing
        /// item builds wrappers from the saved address data and leaves TripSteps empty. If the
        /// invoice or its mileage expenses are null, the wrappers are left as they were.
        /// </summary>
        public void SetUpTripStepsforMileage(bool isNewItem, Invoice invoice)
        {
            TripSteps.Clear();
            if (isNewItem)
            {
                var departStep = new TripStep();
                var arrivalStep = new TripStep();

                TripSteps.Add(departStep);
                TripSteps.Add(arrivalStep);

                CreateMileageTripSteps();
            }
            else
            {
                var mileageExpenses = invoice?.GetMileageExpenses();
                List<GoogleMapsData> mileagGoogleMapsSteps = new List<GoogleMapsData>();
                if (mileageExpenses != null)
                {
                    if (!mileageExpenses.TripSteps.IsNullOrEmpty())
                    {
                        mileagGoogleMapsSteps = mileageExpenses.TripSteps;
                    }
                    else
                    {
                        // Without a saved step list, the departure and arrival full addresses
                        // become two steps, and both use the departure country.
                        string countryName = mileageExpenses.DepartCountry;
                        string departAddress = mileageExpenses.DepartureFullAddress;
                        string arrivalAddress = mileageExpenses.ArrivalFullAddress;

                        mileagGoogleMapsSteps.Add(new GoogleMapsData(countryName, departAddress));
                        mileagGoogleMapsSteps.Add(new GoogleMapsData(countryName, arrivalAddress));
                    }
                    PerdiemOrMileageTripSteps = GetMileageTripSteps(mileagGoogleMapsSteps);
                }
            }
        }

        /// <summary>
        /// Only the country name is passed on, so city, code and address stay as they are. Steps
        /// without a country code are skipped.
        /// </summary>
        public void FetchCountries()
        {
            for (int i = 0; i < PerdiemOrMileageTripSteps.Count; i++)
            {
                var step = PerdiemOrMileageTripSteps[i];
                if (!string.IsNullOrEmpty(step.TripStep?.GoogleMapsData?.CountryCode))
                {
                    string countryName = model.GetCountryNameFromCountryCode(step.TripStep?.GoogleMapsData?.CountryCode);
                    UpdateTripStepGoogleMapData(i, null, countryName, null, null);
                }
            }
        }

        /// <summary>
        /// Mileage shows the place name with the full address and per-diem shows only the full
        /// address. The step must already have address data.
        /// </summary>
        public string GetTripStepAddress(PerdiemOrMileageTripStep step, bool isMileageContext, int position)
        {
            var address = isMileageContext ? step.TripStep.GoogleMapsData.NameWithFullAddress : step.TripStep.GoogleMapsData.FullAddress;
            return address;
        }

        /// <summary>
        /// A null wrapper, missing address data or an empty Address all fail. An empty list passes,
        /// because Any finds nothing.
        /// </summary>
        public bool CheckSteps()
        {
            return PerdiemOrMileageTripSteps.Any(mT => mT?.TripStep?.GoogleMapsData == null || string.IsNullOrEmpty(mT?.TripStep?.GoogleMapsData?.Address)) == false;
        }

        /// <summary>
        /// Runs the callback given at construction, and does nothing when none was given.
        /// </summary>
        public void RefreshStepTrip()
        {
            RefreshStepTripAction?.Invoke();
        }

        /// <summary>
        /// The last check also covers middle steps, so a mileage trip passes only when every step
        /// has an address.
        /// </summary>
        public ValidationResult ValidateTripStepsForMileage(string errorTitle)
        {
            // At least a departure and an arrival are required. The ends are checked before the
            // middle steps, so a missing end gives the more specific message.
            if (PerdiemOrMileageTripSteps.IsNullOrEmpty() || PerdiemOrMileageTripSteps.Count < 2)
            {
                return new ValidationResult(ValidationResultState.Failure, errorTitle, "perDiem.tripsteps.error.validation", true, "choice.ok");
            }
            else if (!PerdiemOrMileageTripSteps.FirstOrDefault().IsValidTripStep() ||
                    !PerdiemOrMileageTripSteps.LastOrDefault().IsValidTripStep())
            {
                return new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.mileage.departureArrivalRequired", true, "choice.ok");
            }
            else if (CheckSteps() == false)
            {
                return new ValidationResult(ValidationResultState.Failure, errorTitle, "perDiem.tripsteps.error.order", true, "choice.ok");
            }
            return ValidationResult.Success("");
        }

        /// <summary>
        /// Wraps each existing TripStep without copying it, then assigns labels by position. An
        /// empty TripSteps only clears the wrappers.
        /// </summary>
        public void CreateMileageTripSteps()
        {
            PerdiemOrMileageTripSteps.Clear();
            if (!TripSteps.IsNullOrEmpty())
            {
                for (int i = 0; i < TripSteps.Count; i++)
                {
                    var perdiemOrMileageTripStep = new PerdiemOrMileageTripStep();
                    perdiemOrMileageTripStep.TripStep = TripSteps[i];
                    PerdiemOrMileageTripSteps.Add(perdiemOrMileageTripStep);
                }
                RevalidateStepInfo(PerdiemOrMileageTripSteps);
            }
        }

        /// <summary>
        /// Builds a new list and leaves the field untouched. Each address object is attached to a
        /// new TripStep by reference. Null or empty input returns an empty list.
        /// </summary>
        public List<PerdiemOrMileageTripStep> GetMileageTripSteps(List<GoogleMapsData> mileagGoogleMapsSteps)
        {
            List<PerdiemOrMileageTripStep> tripSteps = new List<PerdiemOrMileageTripStep>();
            if (!mileagGoogleMapsSteps.IsNullOrEmpty())
            {
                for (int i = 0; i < mileagGoogleMapsSteps.Count; i++)
                {
                    var perdiemOrMileageTripStep = new PerdiemOrMileageTripStep();
                    var tripStep = new TripStep();
                    tripStep.GoogleMapsData = mileagGoogleMapsSteps[i];
                    perdiemOrMileageTripStep.TripStep = tripStep;
                    tripSteps.Add(perdiemOrMileageTripStep);
                }
                RevalidateStepInfo(tripSteps);
            }
            return tripSteps;
        }

        /// <summary>
        /// Labels depend only on position: the first is Departure, the last is Arrival and all
        /// others are Step. A single step counts as Departure. Null entries are skipped.
        /// </summary>
        public void RevalidateStepInfo(List<PerdiemOrMileageTripStep> tripSteps)
        {
            if (!tripSteps.IsNullOrEmpty())
            {
                for (int position = 0; position < tripSteps.Count; position++)
                {
                    if (tripSteps[position] != null)
                    {
                        if (position == 0)
                        {
                            tripSteps[position].SetTripStepInfo(TripStepPostionEnum.Departure, model.Localization.GetLocalizedString("generic.field.departure"));
                        }
                        else if (position == (tripSteps.Count - 1))
                        {
                            // Mileage arrivals use the "city to" label, while per-diem arrivals
                            // built elsewhere use the arrival title.
                            tripSteps[position].SetTripStepInfo(TripStepPostionEnum.Arrival, model.Localization.GetLocalizedString("mileage.form.cityTo"));
                        }
                        else
                        {
                            tripSteps[position].SetTripStepInfo(TripStepPostionEnum.Step, model.Localization.GetLocalizedString("perDiem.tripsteps.step.title"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For mileage, the button shows only on the last step and only when the company settings
        /// allow multi-step mileage. For per-diem, it shows on the step just before the arrival.
        /// Example: with three per-diem steps, only index 1 shows it.
        /// </summary>
        public bool ShouldShowAddButton(int index, bool isMileage)
        {
            if (isMileage)
            {
                // Reads the static current view model, not the injected model.
                return ViewModel.Current.User.CompanyConfigurationSettings.HasMultiStepMileage() && index == PerdiemOrMileageTripSteps.Count - 1;
            }
            else
                return index == PerdiemOrMileageTripSteps.Count - 2;
        }

        /// <summary>
        /// With exactly three steps the middle one is Destination. Any other count gives middle
        /// steps the Step label. Example: four steps are labelled Departure, Step, Step, Arrival.
        /// One step is Departure and two are Departure and Arrival.
        /// </summary>
        public void CreatePerdiemTripStepsFromPerdiemExpenses()
        {
            PerdiemOrMileageTripSteps.Clear();
            for (int i = 0; i < TripSteps.Count; i++)
            {
                var perdiemTripStep = new PerdiemOrMileageTripStep();
                perdiemTripStep.TripStep = TripSteps[i];
                if (i == 0)
                {
                    perdiemTripStep.TripStepPosition = TripStepPostionEnum.Departure;
                    perdiemTripStep.Title = model.Localization.GetLocalizedString("generic.field.departure");
                }
                else if (i == TripSteps.Count - 1)
                {
                    perdiemTripStep.TripStepPosition = TripStepPostionEnum.Arrival;
                    perdiemTripStep.Title = model.Localization.GetLocalizedString("perDiem.tripsteps.arrival.title");
                }
                else if (i < TripSteps.Count && TripSteps.Count == 3)
                {
                    perdiemTripStep.TripStepPosition = TripStepPostionEnum.Destination;
                    perdiemTripStep.Title = model.Localization.GetLocalizedString("perDiem.tripsteps.destination.title");
                }
                else
                {
                    perdiemTripStep.TripStepPosition = TripStepPostionEnum.Step;
                    perdiemTripStep.Title = model.Localization.GetLocalizedString("perDiem.tripsteps.step.title");
                }
                PerdiemOrMileageTripSteps.Add(perdiemTripStep);
            }
        }

        /// <summary>
        /// Returns false with the index of the first step that lacks address data or a date.
        /// Returns false with -1 when all are filled but out of time order. Returns true with -1
        /// otherwise, including for an empty list.
        /// </summary>
        public Tuple<bool, int> CheckTripSteps()
        {
            if (!TripSteps.IsNullOrEmpty())
            {
                // Each step is paired with its index. DefaultIfEmpty turns "no failing step" into
                // -1.
                int errorStepPosition = (
                    (from t in TripSteps.Select((t, i) => new { t, i })
                     where !(t != null && t.t.GoogleMapsData != null) || t.t.TripDateTime.Equals(DateTime.MinValue)
                     select t.i))
                .DefaultIfEmpty(DefaultErrorIndex)
                .FirstOrDefault();

                if (errorStepPosition > DefaultErrorIndex)
                    return new Tuple<bool, int>(false, errorStepPosition);

                // Each date is read as wall time at its step's offset, so real instants are
                // compared. Equal instants count as ordered here, unlike IsTripStepDateTimeValid,
                // which needs strictly later times. Example: 10:00 at +2 (08:00 UTC) comes before
                // 09:30 at +0. DateTimeOffset throws when an offset is not whole minutes or is
                // beyond 14 hours.
                bool isSortedSteps = TripSteps.IsSortedList((t1, t2) =>
                {
                    var dt1 = new DateTimeOffset(new DateTime(t1.TripDateTime.Ticks, DateTimeKind.Unspecified), TimeSpan.FromHours(t1.GoogleMapsData.TimeZone));
                    var dt2 = new DateTimeOffset(new DateTime(t2.TripDateTime.Ticks, DateTimeKind.Unspecified), TimeSpan.FromHours(t2.GoogleMapsData.TimeZone));
                    return DateTimeOffset.Compare(dt1, dt2) <= 0;
                });

                if (!isSortedSteps)
                    return new Tuple<bool, int>(false, DefaultErrorIndex);
            }
            return new Tuple<bool, int>(true, DefaultErrorIndex);
        }

        public void TryUpdateStep(DateTime selectedDate, int position)
        {
            // MinValue stands for "no date", so it is never written. Positions past the end are
            // ignored.
            if (selectedDate > DateTime.MinValue && position < PerdiemOrMileageTripSteps.Count && PerdiemOrMileageTripSteps[position].TripStep != null)
            {
                PerdiemOrMileageTripSteps[position].TripStep.TripDateTime = selectedDate;
                // On a three-step trip, setting the departure also fills an unset destination one
                // minute later, so the pair starts in order.
                if (position == 0 && PerdiemOrMileageTripSteps.Count == 3 && DateTime.Compare(PerdiemOrMileageTripSteps[1].TripStep.TripDateTime, DateTime.MinValue) == 0)
                {
                    PerdiemOrMileageTripSteps[1].TripStep.TripDateTime = selectedDate.AddMinutes(1);
                }
            }
        }

        public bool IsTripStepDateTimeValid(int position, DateTime tripStepDateTime)
        {
            // Returns true when there is no previous step or either step lacks a date or address
            // data, so a step that cannot be compared is never blocked here.
            if (position < PerdiemOrMileageTripSteps.Count && position > 0 && PerdiemOrMileageTripSteps[position - 1].TripStep != null && PerdiemOrMileageTripSteps[position - 1].TripStep.GoogleMapsData != null && DateTime.Compare(PerdiemOrMileageTripSteps[position - 1].TripStep.TripDateTime, DateTime.MinValue) > 0 && PerdiemOrMileageTripSteps[position].TripStep != null && PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData != null)
            {
                DateTime currentDate = PerdiemOrMileageTripSteps[position - 1].TripStep.TripDateTime;
                double currentTimeZone = PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.TimeZone;
                double previousTimeZone = PerdiemOrMileageTripSteps[position - 1].TripStep.GoogleMapsData.TimeZone;

                // Both times are moved to UTC before comparing, so a step must be strictly later
                // than the one before it. Equal instants fail. Example: previous 10:00 at +1 is
                // 09:00 UTC, and 10:30 at +2 is 08:30 UTC, which is rejected.
                return DateTime.Compare(tripStepDateTime.AddHours(-currentTimeZone), currentDate.AddHours(-previousTimeZone)) > 0;
            }
            return true;
        }

        /// <summary>
        /// The departure can never be deleted, and neither can the per-diem arrival, while the last
        /// mileage step can. At least three steps must exist. Example: with four per-diem steps,
        /// only positions 1 and 2 qualify.
        /// </summary>
        public bool CanDeleteStep(int? position)
        {
            if (position != null && position > 0 && position < (IsMileageContext ? PerdiemOrMileageTripSteps.Count : (PerdiemOrMileageTripSteps.Count - 1)))
            {
                return PerdiemOrMileageTripSteps.Count > 2;
            }
            return false;
        }

        /// <summary>
        /// Only the upper bound is checked, so callers should test CanDeleteStep first. Example:
        /// deleting from four per-diem steps leaves one Step, which becomes Destination.
        /// </summary>
        public void TryDeleteStep(int position, bool isMileageContext)
        {
            // Once the count drops below this, any remaining Step is relabelled Destination,
            // matching the single-middle-step rule used when steps are built.
            int minimumNbOfSteps = isMileageContext ? 3 : 4;
            if (position < PerdiemOrMileageTripSteps.Count)
            {
                PerdiemOrMileageTripSteps.RemoveAt(position);
                if (PerdiemOrMileageTripSteps.Count < minimumNbOfSteps)
                {
                    foreach (var tripStep in PerdiemOrMileageTripSteps)
                        if (tripStep.TripStepPosition.Equals(TripStepPostionEnum.Step))
                        {
                            tripStep.TripStepPosition = TripStepPostionEnum.Destination;
                            tripStep.Title = model.Localization.GetLocalizedString("perDiem.tripsteps.destination.title");
                        }
                }
            }
        }

        /// <summary>
        /// Mileage needs every existing step to have an address and the device to be online.
        /// Per-diem can always add.
        /// </summary>
        public bool CanAddNewStep(bool isMileageContext = false, bool isOnline = true)
        {
            if (isMileageContext)
            {
                return CheckSteps() && isOnline;
            }
            else
            {
                return true;
            }
        }

        public void TryAddNewStep(int indexPosition)
        {
            // The new step starts with an empty TripStep and the Step label. Example: adding after
            // index 1 of Departure, Destination, Arrival gives four steps, and the Destination
            // becomes a Step.
            var step = new PerdiemOrMileageTripStep(model.Localization.GetLocalizedString("perDiem.tripsteps.step.title"),
                                          TripStepPostionEnum.Step,
                                          new TripStep());
            // Mileage steps are appended at the end and indexPosition is ignored. Per-diem inserts
            // right after the given index.
            if (IsMileageContext)
            {
                PerdiemOrMileageTripSteps.Add(step);
            }
            else
            {
                PerdiemOrMileageTripSteps.Insert(indexPosition + 1, step);
            }

            // With more than one middle step, a former Destination becomes a plain Step.
            if (PerdiemOrMileageTripSteps.Count > 3)
            {
                foreach (var tripStep in PerdiemOrMileageTripSteps)
                {
                    if (tripStep.TripStepPosition.Equals(TripStepPostionEnum.Destination))
                    {
                        tripStep.TripStepPosition = TripStepPostionEnum.Step;
                        tripStep.Title = model.Localization.GetLocalizedString("perDiem.tripsteps.step.title");
                    }
                }
            }
        }

        /// <summary>
        /// Fills the country code and name from the user's own country, creating address data if
        /// missing. City and address are not changed.
        /// </summary>
        public void SetDefaultCountry(int position)
        {
            int i = position;
            string countryCode = model.User.GetLocalCountry();
            UpdateTripStepGoogleMapData(i, countryName: model.GetUserCountryName(),
                countryCode: countryCode);
        }

        /// <summary>
        /// The selected object is attached by reference, not copied.
        /// </summary>
        public void TryUpdateStep(GoogleMapsData selectedAddress, int position, bool isMileageContext)
        {
            if (selectedAddress != null && position < PerdiemOrMileageTripSteps.Count &&
                PerdiemOrMileageTripSteps[position].TripStep != null)
            {
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData = selectedAddress;
                if (position == 0)
                {
                    if (!isMileageContext)
                    {
                        // For per-diem, picking the departure makes the arrival the same place,
                        // titled with its address. Both steps now share one object, so a later
                        // field update on either also changes the other.
                        PerdiemOrMileageTripSteps[PerdiemOrMileageTripSteps.Count - 1].Title =
                            $"{model.Localization.GetLocalizedString("perDiem.tripsteps.arrival.title")} ({selectedAddress.FullAddress})";
                        PerdiemOrMileageTripSteps[PerdiemOrMileageTripSteps.Count - 1].TripStep.GoogleMapsData =
                            selectedAddress;
                    }
                    else
                    {
                        // For mileage only the last title changes, and its address is left alone.
                        PerdiemOrMileageTripSteps[PerdiemOrMileageTripSteps.Count - 1].Title =
                            model.Localization.GetLocalizedString("perDiem.tripsteps.destination.title");
                    }
                }

                // The shared pending selection is cleared so the same address is not applied to
                // another step.
                ViewModel.SelectedAddress = null;
            }
        }

        /// <summary>
        /// Creates empty address data on first use. A null argument leaves that field unchanged, so
        /// callers can update single fields. The position is not range-checked.
        /// </summary>
        public void UpdateTripStepGoogleMapData(int position, string city = null, string countryName = null, string countryCode = null, string address = null)
        {
            if (PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData == null)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData = new GoogleMapsData(null, string.Empty);
            if (city != null)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.City = city;
            if (countryName != null)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.CountryName = countryName;
            if (countryCode != null)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.CountryCode = countryCode;
            if (address != null)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.Address = address;
        }

        /// <summary>
        /// Rebuilds the address from the city and country already entered. Example: city Lyon and
        /// country France give "Lyon,France".
        /// </summary>
        public void SetOfflineAddress(int position)
        {
            GoogleMapsData currentGoogleMapData = PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData;
            string city = currentGoogleMapData.City;
            string countryName = currentGoogleMapData.CountryName;
            string countryCode = PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData.CountryCode;
            // The offline address is "city,country", or empty when there is no city, so the steps
            // check still rejects a step without a city.
            string address = string.IsNullOrWhiteSpace(city) ? string.Empty : city + "," + countryName;
            // A new object replaces the old one, so a step that shared its data with another after
            // TryUpdateStep stops sharing it.
            GoogleMapsData googleMapsData = new GoogleMapsData(countryCode, address, city: city, countryName: countryName);
            // The bounds check comes after the element is already read, so an out-of-range
            // position fails at the first read.
            if (position >= 0 && position < PerdiemOrMileageTripSteps.Count)
                PerdiemOrMileageTripSteps[position].TripStep.GoogleMapsData = googleMapsData;
        }
    }
}
