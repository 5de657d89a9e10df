using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model.Mileage;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable;

namespace Bratera.Service.Common.Model.Mileages
{
   /// <summary>
   /// Detailed mileage allowance expenses.
   /// </summary>
   public class MileageExpenses
   {
      //needed for deserialization
      [JsonConstructor]
      public MileageExpenses()
      { }

      /// <summary>
      /// The calculated distance
      /// </summary>
      [DataMember]
      [JsonConverter(typeof(DecimalConverter))]
      public decimal? AutoComputedDistance { get; set; }

      
      /// <summary>
      /// Departure formatted address . /!\ Could be used to get the deprecated DepartureId 
      /// </summary>
      [DataMember]
      public string DepartureFullAddress { get; set; }

      /// <summary>
      /// Arrival formatted address . /!\ Could be used to get the deprecated ArrivalId 
      /// </summary>
      [DataMember]
      public string ArrivalFullAddress { get; set; }

      /// <summary>
      /// The distance
      /// </summary>
      [DataMember]
      public decimal Distance { get; set; }

      /// <summary>
      /// The distance in miles (compute by google)
      /// </summary>
      [DataMember]
      public decimal? MilesDistance { get; set; }

      /// <summary>
      /// The Work Home Distance (only for commute expense type)
      /// </summary>
      [DataMember(IsRequired = false, EmitDefaultValue = false)]
      public decimal? WorkHomeDistance { get; set; }

      /// <summary>
      /// The Work Home Distance in miles (compute by google)
      /// </summary>
      [DataMember(IsRequired = false, EmitDefaultValue = false)]
      public decimal? MilesWorkHomeDistance { get; set; }

      /// <summary>
      /// The calculation method used to compute the correct distance
      /// </summary>
      [DataMember]
      public CalculationMethod CalculationMethod
      {
         get; set;
      }

      /// <summary>
      /// The period's date
      /// </summary>
      [DataMember]
      public DateTime? StartPeriod { get; set; }


      /// <summary>
      /// Departure city name
      /// </summary>
      [DataMember]
      public string DepartureCity { get; set; }

      /// <summary>
      /// Departure country name
      /// </summary>
      [DataMember]
      public string DepartCountry { get; set; }

      [DataMember]
      public FavoriteTypeEnum? DepartureFavoriteType { get; set; }

      /// <summary>
      /// The type in case of adding from the Expense Quick Access widget
      /// </summary>
      [DataMember]
      public FavoriteTypeEnum? ArrivalFavoriteType { get; set; }
      /// <summary>
      /// Number of times travelled on this travel
      /// </summary>
      [DataMember]
      public int Occurence { get; set; }

      /// <summary>
      /// All the trips
      /// </summary>
      [DataMember]
      public List<GoogleMapsData> TripSteps { get; set; }

      /// <summary>
      /// If the provided mileage is going to be reimbursed.
      /// </summary>
      [DataMember(IsRequired = false, EmitDefaultValue = false)]
      public bool? ToReimburse { get; set; }

      /// <summary>
      /// The rate applied to this Mileage
      /// </summary>
      [DataMember]
      public decimal? Rate { get; set; }

      /// <summary>
      /// The already reimbursed value (optional)
      /// </summary>
      [DataMember]
      public decimal? SumValueAlreadyReimbursed { get; set; }

      /// <summary>
      /// The value to reimburse (optional)
      /// </summary>
      [DataMember]
      public decimal? SumValueToReimburse { get; set; }

      /// <summary>
      /// The vehicle's name
      /// </summary>
      [DataMember]
      public string VehicleName { get; set; }

      /// <summary>
      /// The AdministrativePower of the vehicle (in CV) (used only with the MileageExpenses)
      /// </summary>
      [DataMember]
      public int? VehicleAdministrativePower { get; set; }

      /// <summary>
      /// Current year driven kilometrage in other application (needed to calculate the mileage allowance)
      /// </summary>
      [DataMember]
      public decimal? CurrentYearKmsOutsideBratera { get; set; }

      /// <summary>
      /// Previous year driven kilometrage in other application (needed to calculate the mileage allowance)
      /// </summary>
      [DataMember]
      public decimal? PreviousYearKmsOutsideBratera { get; set; }

      /// <summary>
      /// Distance already travelled for this mileage (optional)
      /// </summary>
      [DataMember]
      public decimal? DistanceAlreadyTravelled { get; set; }

      /// <summary>
      /// The rate value of the used mileage table
      /// </summary>
      [DataMember]
      public decimal? MileageTableRateValue { get; set; }

      /// <summary>
      /// The constant value of the used mileage table
      /// </summary>
      [DataMember]
      public decimal? MileageTableConstantValue { get; set; }

      /// <summary>
      /// The way to indicate where the mileage configuration come from
      /// </summary>
      [DataMember]
      public MileageConfigSourceEnum? MileageConfigSource { get; set; }

      /// <summary>
      /// The computing Mileage Equation can be a MileageExpenseRateValueSlide.
      /// The computing Mileage Equation need this, for the table responsible for the reimbursment, the rate
      /// </summary>
      [DataMember]
      public string ComputeMileageEquation { get; set; }

      [DataMember]
      public List<decimal> UsedRates { get; set; }

      /// <summary>
      /// The date which which will serve as the date from which the compensation will be computed (in favor of LastComputedDate when the value is not null)
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public DateTime? StartDate { get; set; }

      /// <summary>
      /// Indicates that the mileage is already compensated
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool? IsCompensated { get; set; }

      /// <summary>
      /// Indicates that the mileage is compensated by trip.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool? IsByTrip { get; set; }

      /// <summary>
      /// The ik rate assignment GUID used to compute this mileage. This is used to display the used mileage
      /// assignment to the front-end or in statistics server-side.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public Guid? IkRateAssignmentId { get; set; }

      /// <summary>
      /// The date of the last Ik rate assignment used to compute this mileage. This is the last handled
      /// ik rate assignment end date and serve as start date for the next compensation if set.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public DateTime? LastComputedDate { get; set; }

      /// <summary>
      /// The increase allowed for Electric Vehicles.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public int? ElectricCarIncrease { get; set; }

      /// <summary>
      /// This field is used to make equation between before and after updates of this object.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public MissionOrderDetails MissionOrderDetails { get; set; }

      /// <summary>
      /// This field is used to get the details about the computed equation.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public MileageEquationDetails MileageEquationDetails { get; set; }

      /// <summary>
      /// This field is used to informe the current user's rateType of mileage.
      /// It could be rateType for 2 wheels rate or 4 wheels rate.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public RateType? RateType { get; set; }

      /// <summary>
      /// This field is to get the rate per kilometres for g2g vehicles.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public decimal? BikeMobilityValue { get; set; }

      /// <summary>
      /// This field is to get the cost of bike mobylity value in currency.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public decimal? BikeMobilityValueInCurrency { get; set; }

      /// <summary>
      /// The value displayed in departure city conbined with the country
      /// </summary>
      [IgnoreDataMember]
      public string CountryAndCity
      {
         get
         {
            var userLanguage = ViewModel.Current != null ? ViewModel.Current.User.Language : "FR".ToLowerInvariant();
            return this.GetCountryAndCity(userLanguage);
         }
      }

      /// <summary>
      /// Builds "City, Country", leaving out blank parts; for example "Lyon" with country code FR
      /// gives "Lyon, &lt;country name&gt;".
      /// </summary>
      public string GetCountryAndCity(string userLanguage)
      {
         var result = new List<string>();
         if (!string.IsNullOrWhiteSpace(this.DepartureCity))
            result.Add(this.DepartureCity);
         // Without a ViewModel the name comes from CountriesManager's dictionary, otherwise from
         // the loaded country list; an unknown code throws in both paths.
         if (!string.IsNullOrWhiteSpace(this.DepartCountry))
            result.Add(ViewModel.Current == null ?
               CountriesManager.Current[userLanguage.ToLowerInvariant()].AllCountriesAsDic[this.DepartCountry] :
               ViewModel.Current.Countries.First(c => c.Code == this.DepartCountry).Name);
         return string.Join(", ", result.ToArray());
      }

      /// <summary>
      /// Shifts StartPeriod by the offset in hours, 2 by default, after first converting a Local
      /// value to UTC; for example 10:00 UTC with offset 1 gives 11:00.
      /// </summary>
      public DateTime? GetStartPeriod(double? dateUtcOffset)
      {
         // Only a null argument is replaced with the default 2; an offset of 0 is kept, and the
         // later "?? 2" checks can never apply.
         dateUtcOffset = dateUtcOffset ?? 2;
         return this.StartPeriod == null ? null : (this.StartPeriod?.Kind == DateTimeKind.Local ?
                  this.StartPeriod?.ToUniversalTime().AddHours(dateUtcOffset ?? 2) :
                  this.StartPeriod?.AddHours(dateUtcOffset ?? 2));
      }
   }
}
