/*
 * Activity-feed event built from a stored event, its actor and its owner, with a localized
 * one-line description computed at construction. GetDescription picks a localization key and
 * arguments from the event type, the actor's kind, delegation, mission type and card type. It may
 * also swap the actor's name for a fixed name when Details matches a known automatic sentence.
 * State color and style for clients are derived from the event type.
 */
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExtendedEvent : EventWithDetails
  {
    /// <summary>
    /// Copy constructor that copies all members of the given event as they are, Description
    /// included.
    /// </summary>
    internal ExtendedEvent(ExtendedEvent extendedEvent)
    {
      this.MemberwiseUpdateUsing(extendedEvent);
    }

    /// <summary>
    /// Mandatory for Newtonsoft Deserialization
    /// </summary>
    [JsonConstructor]
    public ExtendedEvent()
    {
    }

    /// <summary>
    /// Description is computed after EventType, User, UserType, Details, Owner and the other fields
    /// above are assigned, because GetDescription reads them; a null eventdetails leaves Details
    /// null.
    /// </summary>
    public ExtendedEvent(Event action, UserResult user, UserResult owner, bool ownerHasAccountant, LocContext locContext, EventDetails eventdetails = null, MissionType? missionType = null, CardType? cardType = null) : base()
    {
      Id = action.Id;
      EventDate = action.EventDate;
      Element_Id = action.Element_Id;
      ElementType = action.ElementType;
      EventType = action.EventType;
      User_Id = action.User_Id;
      Company_Id = action.Company_Id;
      IsNotified = action.IsNotified;
      UserType = action.UserType;
      User = user;
      Details = eventdetails?.Details;
      OnBehalfOf = action.OnBehalfOf;
      Owner = owner;
      Description = GetDescription(locContext, ownerHasAccountant, missionType, cardType);
      IsVisible = action.IsVisible;
    }

    /// <summary>
    /// Checks run in order and the first match wins: a booking validation when the owner has no
    /// accountant, then a backend external actor shown as support, then a partner actor shown as
    /// accountant, then the per-user cases. Keys are "event." plus the event type name with its
    /// first letter lowered, so MissionCreated gives "event.missionCreated".
    /// </summary>
    public string GetDescription(LocContext locContext, bool ownerHasAccountant, MissionType? missionType = null, CardType? cardType = null)
    {
      string eventTypeStr = EventType.ToString();
      string additionalText = string.Empty;
      eventTypeStr = eventTypeStr.Substring(0, 1).ToLowerInvariant() + eventTypeStr.Substring(1);
      if (!ownerHasAccountant && EventType == EventType.BookingValidated)
      {
        return GetLocalizedString(locContext, "auto.missionStateUpdated.validated");
      }
      else if (User.IsExternalUserFromBackend())
        return GetLocalizedString(locContext, "event." + eventTypeStr, GetLocalizedString(locContext, "event.support"), additionalText);
      else if (UserType == ValidatorUserType.PartnerUser || User.IsExternalUserFromPartner())
        return GetLocalizedString(locContext, "event." + eventTypeStr, GetLocalizedString(locContext, "event.accountant"), additionalText);
      else
      {
        // Delegation adds an "on behalf of" phrase built from the owner's HTML-sanitized name,
        // passed as the extra argument of most keys below.
        if (HasDelegation())
          additionalText = GetLocalizedString(locContext, "event.onBehalfOf", Owner.FullName.SanitizeHtmlInput());
        var userFullName = User.FullName.SanitizeHtmlInput();

        // When Details holds "Bratera", the actor is replaced by "Bratera" if Details equals the
        // automatic sentence in any accepted language.
        if (Details != null && Details.Contains("Bratera"))
        {
          // Advance missions look up the auto.advance.* sentences and all other missions the
          // auto.missionStateUpdated.* ones; export and mission-order events use their own fixed
          // keys.
          var id = ((missionType != null) && (MissionType)missionType! == MissionType.Advance) ? "auto.advance." : "auto.missionStateUpdated.";

          switch (EventType)
          {
            case EventType.MissionCreated:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, id + "created");
              break;
            case EventType.MissionValidated:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, id + "validated");
              break;
            case EventType.MissionSubmitted:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, id + "submitted");
              break;
            case EventType.MissionClosed:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, id + "closed");
              break;
            case EventType.Export:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, "auto.export");
              break;
            case EventType.MissionOrderCreated:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, "auto.missionOrder.created");
              break;
            case EventType.MissionOrderValidated:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, "auto.missionOrder.validated");
              break;
            case EventType.MissionOrderSubmitted:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, "auto.missionOrder.submitted");
              break;
            case EventType.MissionOrderClosed:
              userFullName = ChangeUserFullNameIfNeeded(userFullName, locContext, "auto.missionOrder.closed");
              break;
          }
        }

        // Advance missions use the event.advance.* keys, so the card, API and Teams branches below
        // are reached only for other missions.
        if (missionType != null && missionType! == MissionType.Advance)
        {
          if (EventType == EventType.AdvanceValidated || EventType == EventType.AdvanceClosed)
          {
            // Advance validation and closing are always attributed to "Bratera".
            userFullName = "Bratera";
          }

          return GetLocalizedString(locContext, "event.advance." + eventTypeStr, userFullName, additionalText);
        }
        else if (cardType != null)
        {
          if (EventType == EventType.CardCreated)
          {
            GetLocalizedString(locContext, "event." + eventTypeStr, userFullName);
          }

          // cardText is passed as the third argument; one card type selects the budget text and
          // every other type selects the virtual-card text.
          var cardText = GetLocalizedString(locContext, CardType.Swan.Equals(cardType) ? "generic.budget.text" : "generic.virtualCard.text");
          var eventKey = "event." + eventTypeStr;

          // Disabling a card of that budget type uses the dedicated disableBudget key instead of
          // the event-type key.
          if (EventType == EventType.CardDisabled && CardType.Swan.Equals(cardType))
          {
            eventKey = "event.disableBudget";
          }

          return GetLocalizedString(locContext, eventKey, userFullName, additionalText, cardText);
        }
        else if (UserType == ValidatorUserType.APIUser)
        {
          // A form-to-sign event done through the API is described with the export key.
          if (EventType == EventType.FormToSign)
          {
            eventTypeStr = EventType.Export.ToString();
            eventTypeStr = eventTypeStr.Substring(0, 1).ToLowerInvariant() + eventTypeStr.Substring(1);
          }
          
          // API actions name no user; the actor and channel arguments come from the api.byAdmin
          // and api.viaPublicApi texts.
          return GetLocalizedString(locContext, "event." + eventTypeStr, GetLocalizedString(locContext, "api.byAdmin"), GetLocalizedString(locContext, "api.viaPublicApi"));
        }
        else if (UserType == ValidatorUserType.MicrosoftTeamsUser)
        {
          eventTypeStr = eventTypeStr.Substring(0, 1).ToLowerInvariant() + eventTypeStr.Substring(1);
          // Teams actions pass the channel text in place of the delegation phrase.
          return GetLocalizedString(locContext, "event." + eventTypeStr, userFullName, GetLocalizedString(locContext, "api.viaMicrosoftTeams"));
        }
        else
          return GetLocalizedString(locContext, "event." + eventTypeStr, userFullName, additionalText);
      }
    }

    /// <summary>
    /// Compares Details with the key's sentence rendered in every accepted language, ignoring case.
    /// Any match replaces the name with the fixed name; otherwise the given name is returned
    /// unchanged.
    /// </summary>
    private string ChangeUserFullNameIfNeeded(string userFullName, LocContext locContext, string sentenseLocalizationKey)
    {
      foreach (var lang in BaseLocalizedResourceManager.AcceptedLanguages)
      {
        if (Details.Equals(GetLocalizedString(new LocContext(locContext, lang), sentenseLocalizationKey),
          System.StringComparison.CurrentCultureIgnoreCase))
          userFullName = "Bratera";
      }
      return userFullName;
    }
    protected static string GetLocalizedString(LocContext locContext, string key, params object[] args)
    {
      // A localization manager is fetched for the given context on each call, and args fill the
      // key's placeholders.
      return LocalizationManager.GetLocalizationManager(locContext).GetLocalizedString(key, args);
    }

    /// <summary>
    /// Without a current view model the legacy mobile color is used; otherwise the
    /// platform-specific color for the event type is used.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public object StateColor => ViewModel.Current == null ? StateStyle.GetStateColorForOldMobile(EventType) : ViewModel.Current.GetPlatformSpecificStateColor(EventType);
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public StateStyle StateStyle => StateStyle.GetStateStyle(EventType);

    [DataMember]
    public UserResult User { get; set; }
    [DataMember]
    public UserResult Owner { get; set; }
    [DataMember]
    public string Description { get; set; }
  }
}
