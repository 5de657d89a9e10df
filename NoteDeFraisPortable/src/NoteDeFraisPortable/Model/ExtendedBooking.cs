/*
 * Booking enriched with its owner's identity and with display helpers for client views: state
 * color and style, localized state and dates, and an expense-type icon. The booking's own fields
 * are copied in first, and owner fields are added only when an owner is supplied.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExtendedBooking : Booking
  {
    public ExtendedBooking()
    {
    }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public Guid? OwnerId { get; set; }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string OwnerFirstName { get; set; }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string OwnerLastName { get; set; }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string OwnerFullName { get { return OwnerFirstName == null || OwnerLastName == null ? GetFullNameFromEmail(OwnerMail) : OwnerFirstName + " " + OwnerLastName; } }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string OwnerMail { get; set; }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string OwnerPayId { get; set; }
    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    public string MissionOrderName { get; set; }

    public ExtendedBooking(Booking booking, UserAndLogin owner) : base()
    {
      // Copies the source booking's members onto this instance; the owner fields assigned
      // afterwards stay null when owner is null.
      this.MemberwiseUpdateUsing(booking);
      if (owner != null)
      {
        OwnerId = owner.Id;
        OwnerFirstName = ((UpdateSettingsInputWithoutConfiguration)owner).FirstName;
        OwnerLastName = ((UpdateSettingsInputWithoutConfiguration)owner).LastName;
        OwnerMail = owner.Mail;
        OwnerPayId = owner.PayId;
      }
    }

    private static string GetFullNameFromEmail(string mail)
    {
      // A mail with no '@' comes back whole.
      return mail?.Split('@')[0];
    }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public object StateColor => StateStyle.GetStateColorForOldMobile(State);
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public StateStyle StateStyle => StateStyle.GetStateStyle(State);
    public string StateStr => ViewModel.GetBookingStateStr(State);
    /// <summary>
    /// Both date strings use the current view model's user culture, so ViewModel.Current and its
    /// User must be set when they are read.
    /// </summary>
    public string StartDateStr => ViewModelHelpers.ToLocalizedShortDateString(StartDate, ViewModel.Current.User.GetCulture());
    public string EndDateStr => ViewModelHelpers.ToLocalizedShortDateString(EndDate, ViewModel.Current.User.GetCulture());
    public string ExpenseTypeIconStr => ViewModel.GetExpenseTypeIconStr(ExpenseType);
  }
}
