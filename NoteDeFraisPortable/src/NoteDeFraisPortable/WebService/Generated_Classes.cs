/*
 * Defines the data contracts exchanged with the web service: small value types, partner activation
 * and signup messages, password and mail responses, comment messages, and the sync request and
 * response pair. Each response type extends a shared base response holding a result code and a
 * user message. Most response types pair a parameterless constructor marked for the JSON
 * deserializer with a constructor that fills every field. SyncInput gathers local changes through
 * chainable Add methods and reports whether it holds anything to send. SyncInput and SyncResult
 * both turn their collection sizes into a log line cut into chunks of 125.
 */
namespace NoteDeFraisPortable.WebService
{
  /// <summary>
  /// The wire name and namespace come from this attribute, not from the class name, so renaming the
  /// class leaves the contract intact. Members carry no explicit Name, so renaming a property does
  /// change its wire name.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="Merchant", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class Merchant
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Code { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string City { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Country { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Id { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Name { get; set; }
    
    /// <summary>
    /// Needed by deserializers that build the object first and assign properties afterward; every
    /// field starts null.
    /// </summary>
    public Merchant()
    {
    }
    
    /// <summary>
    /// All five parameters are strings, so passing them in the wrong order compiles silently and
    /// stores values in the wrong fields.
    /// </summary>
    public Merchant(string code, string city, string country, string id, string name)
    {
      this.Code = code;
      this.City = city;
      this.Country = country;
      this.Id = id;
      this.Name = name;
    }
  }
  
  /// <summary>
  /// Value is a decimal, so amounts keep exact base-10 digits (for example 12.30) with no binary
  /// rounding; Currency is stored as given, with no validation.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="TransactionAmount", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class TransactionAmount
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Currency { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public decimal Value { get; set; }
    
    public TransactionAmount()
    {
    }
    
    /// <summary>
    /// The parameter order (value, then currency) is the reverse of the property order, which
    /// matters when changing call sites.
    /// </summary>
    public TransactionAmount(decimal value, string currency)
    {
      this.Currency = currency;
      this.Value = value;
    }
  }
  
  /// <summary>
  /// Both members are required, so DataContractSerializer throws a SerializationException when
  /// either one is missing from the payload. There is no parameterless constructor, so Json.NET has
  /// to bind the JSON properties to this constructor's parameters by name.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="PartnerActivationRequest", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class PartnerActivationRequest
  {
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public string Login { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
    public string ActivationCode { get; set; }
    
    public PartnerActivationRequest(string login, string activationCode)
    {
      this.Login = login;
      this.ActivationCode = activationCode;
    }
  }
  
  /// <summary>
  /// Holds three plain strings, the password included, and moves as a single JSON string through
  /// the two static helpers below.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="PartnerEdocLegalStorageConfig", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class PartnerEdocLegalStorageConfig
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Countries { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Login { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Password { get; set; }
    
    public PartnerEdocLegalStorageConfig()
    {
    }
    
    public PartnerEdocLegalStorageConfig(string countries, string login, string password)
    {
      this.Countries = countries;
      this.Login = login;
      this.Password = password;
    }
    
    /// <summary>
    /// Parses a string produced by GetLegalStorageConfigStr. Both helpers use
    /// SerializationType.Json, so changing the format in one without the other breaks the round
    /// trip.
    /// </summary>
    public static PartnerEdocLegalStorageConfig GetLegalStorageConfig(string legalStorageInputStr)
    {
      return NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<PartnerEdocLegalStorageConfig>(legalStorageInputStr, NoteDeFraisPortable.Helpers.SerializationType.Json);
    }
    
    /// <summary>
    /// Produces the JSON text that GetLegalStorageConfig reads back.
    /// </summary>
    public static string GetLegalStorageConfigStr(PartnerEdocLegalStorageConfig legalStorageInput)
    {
      return NoteDeFraisPortable.Helpers.SerializationHelpers.ToSerializedString(legalStorageInput, NoteDeFraisPortable.Helpers.SerializationType.Json, false);
    }
  }
  
  /// <summary>
  /// This type has no parameterless constructor, unlike the other response types here, so it is
  /// always built through the constructor below.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="PartnerSignupResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class PartnerSignupResponse : Bratera.Service.BaseResponse
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Bratera.Service.Common.PartnerLoginResult LoginResult { get; set; }
    
    /// <summary>
    /// details is optional and goes straight to the base response; LoginResult is stored as given,
    /// even when null.
    /// </summary>
    public PartnerSignupResponse(Bratera.Service.ResultCodeEnum code, string message, Bratera.Service.Common.PartnerLoginResult loginResult, string details = null)
      : base(code, message, details)
    {
      this.LoginResult = loginResult;
    }
  }
  
  [System.Runtime.Serialization.DataContractAttribute(Name="ResendValidationMailResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ResendValidationMailResponse : Bratera.Service.BaseResponse
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string UserMail { get; set; }
    
    /// <summary>
    /// The attribute makes Json.NET use this empty constructor and then set the properties, instead
    /// of trying to bind the parameterized constructor.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute()]
    public ResendValidationMailResponse()
    {
    }
    
    /// <summary>
    /// The base response always receives null details here; only code, message and the mail address
    /// get set.
    /// </summary>
    public ResendValidationMailResponse(Bratera.Service.ResultCodeEnum code, string message, string userMail)
      : base(code, message, null)
    {
      this.UserMail = userMail;
    }
  }
  
  [System.Runtime.Serialization.DataContractAttribute(Name="ResetUserPasswordResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ResetUserPasswordResponse : Bratera.Service.BaseResponse
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string UserMail { get; set; }
    
    /// <summary>
    /// Same pattern as ResendValidationMailResponse: an empty constructor for Json.NET and a
    /// filling constructor that passes null details.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute()]
    public ResetUserPasswordResponse()
    {
    }
    
    public ResetUserPasswordResponse(Bratera.Service.ResultCodeEnum code, string message, string userMail)
      : base(code, message, null)
    {
      this.UserMail = userMail;
    }
  }
  
  /// <summary>
  /// There is no constructor, so an unset MissionId stays Guid.Empty and an unset Visibility takes
  /// the enum's zero value.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="SendCommentInput", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SendCommentInput
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Guid MissionId { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Comment { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public NoteDeFraisPortable.Model.CommentVisibility Visibility { get; set; }
  }
  
  [System.Runtime.Serialization.DataContractAttribute(Name="SendCommentResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SendCommentResponse : Bratera.Service.BaseResponse
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public NoteDeFraisPortable.Model.Mission Mission { get; set; }
    
    [Newtonsoft.Json.JsonConstructorAttribute()]
    public SendCommentResponse()
    {
    }
    
    /// <summary>
    /// mission defaults to null, so callers can build a response with only a code and a message.
    /// </summary>
    public SendCommentResponse(Bratera.Service.ResultCodeEnum code, string message, NoteDeFraisPortable.Model.Mission mission = null)
      : base(code, message, null)
    {
      this.Mission = mission;
    }
  }
  
  [System.Runtime.Serialization.DataContractAttribute(Name="SignupResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SignupResponse : Bratera.Service.BaseResponse
  {
    
    /// <summary>
    /// UserId has no EmitDefaultValue=false, so it is written even when null, whereas LoginId below
    /// is left out of the output when null.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Nullable<System.Guid> UserId { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<System.Guid> LoginId { get; set; }
    
    /// <summary>
    /// The constructor is private and therefore reachable only through the deserializer, which
    /// honours the attribute on non-public constructors.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute()]
    private SignupResponse()
    {
    }
    
    public SignupResponse(Bratera.Service.ResultCodeEnum code, string message, System.Nullable<System.Guid> userId = null, System.Nullable<System.Guid> loginId = null)
      : base(code, message, null)
    {
      this.UserId = userId;
      this.LoginId = loginId;
    }
    
    /// <summary>
    /// Copies only ResultCode and UserMessage; whatever else the base response holds stays at its
    /// default on the new object. This constructor calls the base parameterless constructor
    /// implicitly, and a null baseResponse throws NullReferenceException at the first copy.
    /// </summary>
    public SignupResponse(Bratera.Service.BaseResponse baseResponse, System.Nullable<System.Guid> userId = null, System.Nullable<System.Guid> loginId = null)
    {
      this.ResultCode = baseResponse.ResultCode;
      this.UserMessage = baseResponse.UserMessage;
      this.UserId = userId;
      this.LoginId = loginId;
    }
  }
  
  [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionCompensationResponse", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SubscriptionCompensationResponse : Bratera.Service.BaseResponse
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public decimal CompensationValue { get; set; }
    
    /// <summary>
    /// Private so that only Json.NET can create an empty instance; code creates instances through
    /// the filling constructor.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute()]
    private SubscriptionCompensationResponse()
    {
    }
    
    public SubscriptionCompensationResponse(Bratera.Service.ResultCodeEnum code, string message, decimal compensationValue)
      : base(code, message, null)
    {
      this.CompensationValue = compensationValue;
    }
  }
  
  /// <summary>
  /// Request body for a sync. It carries local changes as lists of wrapper objects, together with
  /// the version and configuration values the exchange needs.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="SyncInput", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SyncInput : NoteDeFraisPortable.Model.IMobileLoggable
  {
    
    /// <summary>
    /// These constants form an ascending scale from 1 to 10. CurrentMobileSyncInputVersion equals
    /// the highest of them, so an input built with the default constructor meets every minimum
    /// listed.
    /// </summary>
    public const int MinimumVersionForTVA = 1;
    
    public const int MinimumVersionForFK = 2;
    
    public const int MinimumVersionForToReimburse = 3;
    
    public const int MinimumVersionForConfigSync = 4;
    
    public const int MinimumVersionForProjectAndCoworkers = 5;
    
    public const int MinimumVersionForValueToReimburse = 6;
    
    public const int MinimumVersionForFileType = 7;
    
    public const int MinimumVersionForMielageCoworkers = 9;
    
    public const int MinimumVersionForCategoryExtraData = 10;
    
    public const int CurrentMobileSyncInputVersion = 10;
    
    /// <summary>
    /// Set to CurrentMobileSyncInputVersion by the default constructor; the one-argument
    /// constructor can replace it with any value, null included.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Nullable<int> SyncInputVersion { get; set; }
    
    /// <summary>
    /// Omitted from the output when null, because EmitDefaultValue is false.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<System.Guid> LastKnownCompanyId { get; set; }
    
    /// <summary>
    /// Stamped in UTC when the object is constructed, not when it is sent, so an instance held for
    /// a while carries an older time.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Nullable<System.DateTime> UtcNow { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncInvoice> Invoices { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncMission> Missions { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncPaymentInstrument> PaymentInstruments { get; set; }
    
    /// <summary>
    /// IsRequired=false is also the DataMember default, so these later members bind the same way as
    /// the first three lists.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<SyncVehicle> Vehicles { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<SyncVehicleAssignment> VehiclesAssignments { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContact> Contacts { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany> ContactCompanies { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncInvoiceTransaction> InvoiceTransactions { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public System.Collections.Generic.List<SyncTransaction> Transactions { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public bool HasMoreData { get; set; }
    
    /// <summary>
    /// The default constructor never sets MileageConfig or CompanyConfig, so both stay null unless
    /// a caller assigns them.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public string MileageConfig { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public string CompanyConfig { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public bool IsFromSplitInvoiceByCategories { get; set; }
    
    /// <summary>
    /// Chaining to this() runs the default constructor first, so the lists and UtcNow are
    /// initialized before the version is replaced. For example, new SyncInput(3) gives version 3
    /// with empty lists, and new SyncInput(null) gives a null version.
    /// </summary>
    public SyncInput(System.Nullable<int> syncInputVersion)
      : this()
    {
      this.SyncInputVersion = syncInputVersion;
    }
    
    /// <summary>
    /// Every list starts empty rather than null, so AnyUserItems, AnyCompanyItems and Any all
    /// return false on a fresh instance. The strings stay null and the flags stay false.
    /// </summary>
    public SyncInput()
    {
      this.SyncInputVersion = CurrentMobileSyncInputVersion;
      this.Invoices = new System.Collections.Generic.List<SyncInvoice>();
      this.Missions = new System.Collections.Generic.List<SyncMission>();
      this.PaymentInstruments = new System.Collections.Generic.List<SyncPaymentInstrument>();
      this.Vehicles = new System.Collections.Generic.List<SyncVehicle>();
      this.VehiclesAssignments = new System.Collections.Generic.List<SyncVehicleAssignment>();
      this.Contacts = new System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContact>();
      this.ContactCompanies = new System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany>();
      this.InvoiceTransactions = new System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncInvoiceTransaction>();
      this.Transactions = new System.Collections.Generic.List<SyncTransaction>();
      this.UtcNow = System.DateTime.UtcNow;
    }
    
    /// <summary>
    /// The null check handles instances whose list was set to null, for example by
    /// DataContractSerializer, which does not run constructors and leaves absent members null.
    /// Returning this allows chaining, as in input.AddMission(m, t).AddInvoice(i, t). Duplicates
    /// are not filtered, so adding the same mission twice yields two entries.
    /// </summary>
    public SyncInput AddMission(NoteDeFraisPortable.Model.Mission mission, ChangeType type)
    {
      if (this.Missions == null)
      {
        this.Missions = new System.Collections.Generic.List<SyncMission>();
      }
      this.Missions.Add(new SyncMission(mission, type));
      return this;
    }
    
    public SyncInput AddInvoice(NoteDeFraisPortable.Model.Invoice invoice, ChangeType type)
    {
      if (this.Invoices == null)
      {
        this.Invoices = new System.Collections.Generic.List<SyncInvoice>();
      }
      // The three trailing SyncInvoice arguments are always passed as null from here.
      this.Invoices.Add(new SyncInvoice(invoice, type, null, null, null));
      return this;
    }
    
    /// <summary>
    /// Same lazy-create, append and return-this pattern as AddMission.
    /// </summary>
    public SyncInput AddVehicle(NoteDeFraisPortable.Model.Vehicle vehicle, ChangeType type)
    {
      if (this.Vehicles == null)
      {
        this.Vehicles = new System.Collections.Generic.List<SyncVehicle>();
      }
      this.Vehicles.Add(new SyncVehicle(vehicle, type));
      return this;
    }
    
    /// <summary>
    /// Same pattern, appending to VehiclesAssignments.
    /// </summary>
    public SyncInput AddVehicleAssignment(NoteDeFraisPortable.Model.VehicleAssignment vehicleAssignement, ChangeType type)
    {
      if (this.VehiclesAssignments == null)
      {
        this.VehiclesAssignments = new System.Collections.Generic.List<SyncVehicleAssignment>();
      }
      this.VehiclesAssignments.Add(new SyncVehicleAssignment(vehicleAssignement, type));
      return this;
    }
    
    /// <summary>
    /// Same pattern for payment instruments.
    /// </summary>
    public SyncInput AddPaymentInstrument(NoteDeFraisPortable.Model.PaymentInstrument paymentInstrument, ChangeType type)
    {
      if (this.PaymentInstruments == null)
      {
        this.PaymentInstruments = new System.Collections.Generic.List<SyncPaymentInstrument>();
      }
      this.PaymentInstruments.Add(new SyncPaymentInstrument(paymentInstrument, type));
      return this;
    }
    
    /// <summary>
    /// Contacts and ContactCompanies are counted by AnyCompanyItems, not by AnyUserItems.
    /// </summary>
    public SyncInput AddContact(NoteDeFraisPortable.Model.Contact contact, ChangeType type)
    {
      if (this.Contacts == null)
      {
        this.Contacts = new System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContact>();
      }
      this.Contacts.Add(new NoteDeFraisPortable.Model.SyncObject.SyncContact(contact, type));
      return this;
    }
    
    public SyncInput AddContactCompany(NoteDeFraisPortable.Model.ContactCompany contactCompany, ChangeType type)
    {
      if (this.ContactCompanies == null)
      {
        this.ContactCompanies = new System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany>();
      }
      this.ContactCompanies.Add(new NoteDeFraisPortable.Model.SyncObject.SyncContactCompany(contactCompany, type));
      return this;
    }
    
    /// <summary>
    /// Returns true as soon as one of the listed collections is non-null and non-empty, checking
    /// them left to right and stopping at the first hit. Contacts and ContactCompanies are
    /// deliberately absent here. For example, with a single contact and nothing else, this returns
    /// false while AnyCompanyItems and Any return true.
    /// </summary>
    public bool AnyUserItems()
    {
      return (this.Missions != null && System.Linq.Enumerable.Any(this.Missions))
        || (this.Invoices != null && System.Linq.Enumerable.Any(this.Invoices))
        || (this.PaymentInstruments != null && System.Linq.Enumerable.Any(this.PaymentInstruments))
        || (this.Vehicles != null && System.Linq.Enumerable.Any(this.Vehicles))
        || (this.InvoiceTransactions != null && System.Linq.Enumerable.Any(this.InvoiceTransactions))
        || (this.Transactions != null && System.Linq.Enumerable.Any(this.Transactions))
        || (this.VehiclesAssignments != null && System.Linq.Enumerable.Any(this.VehiclesAssignments));
    }
    
    /// <summary>
    /// Combines both checks; because of the short circuit, the company lists are examined only when
    /// no user list has entries.
    /// </summary>
    public bool Any()
    {
      return this.AnyUserItems() || this.AnyCompanyItems();
    }
    
    public bool AnyCompanyItems()
    {
      return (this.Contacts != null && System.Linq.Enumerable.Any(this.Contacts))
        || (this.ContactCompanies != null && System.Linq.Enumerable.Any(this.ContactCompanies));
    }
    
    /// <summary>
    /// Builds one count entry per collection with Logger.GetLoggableCount, joins them with "-" and
    /// hands the result to SplitToChunks with a size of 125. The configuration strings and flags
    /// are not part of the log.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> GetChunkedLogs()
    {
      var counts = new System.Collections.Generic.List<string>
      {
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncInvoice>(this.Invoices, "Invoices"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncMission>(this.Missions, "Missions"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncVehicle>(this.Vehicles, "Vehicles"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncVehicleAssignment>(this.VehiclesAssignments, "VehiclesAssignments"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncPaymentInstrument>(this.PaymentInstruments, "PaymentInstruments"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncContact>(this.Contacts, "Contacts"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany>(this.ContactCompanies, "ContactCompanies"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncTransaction>(this.Transactions, "Transactions"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncInvoiceTransaction>(this.InvoiceTransactions, "InvoiceTransactions")
      };
      string log = string.Join("-", counts);
      return Bratera.Foundations.DotNetExtensions.StringExtensions.SplitToChunks(log, 125);
    }
  }
  
  /// <summary>
  /// Describes the result of one operation on one element: the change type, the element's type and
  /// its id as a string, plus an error message and a flag marking the error as custom.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="OperationResult", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class OperationResult
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public ChangeType ChangeType { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string ErrorMessage { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public NoteDeFraisPortable.Model.ElementType ElementType { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string ElementIdStr { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public bool IsCustomError { get; set; }
  }
  
  /// <summary>
  /// Response body for a sync. It holds the per-operation results, the server's element lists,
  /// configuration strings and session flags.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute(Name="SyncResult", Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class SyncResult : ISyncInputOnlySyncResult, NoteDeFraisPortable.Model.IMobileLoggable
  {
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public SyncType SyncType { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<OperationResult> OperationsResult { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncInvoice> Invoices { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncMission> Missions { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncCategory> Categories { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncVehicle> Vehicles { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncVirtualCard> VirtualCards { get; set; }
    
    /// <summary>
    /// On the wire this member is named VehicleAssignment, while SyncInput uses
    /// VehiclesAssignments, so the same kind of data goes out and comes back under different member
    /// names.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Collections.Generic.List<SyncVehicleAssignment> VehicleAssignment { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncProject> Projects { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncUserProject> UserProjects { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<SyncPaymentInstrument> PaymentInstruments { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncRule> Rules { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContact> Contacts { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany> ContactCompanies { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncCustomField> CustomFields { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncCustomFieldValue> CustomFieldValues { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string LastSyncVersion { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public bool HasMoreData { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public string MileageConfigStr { get; set; }
    
    /// <summary>
    /// EmitDefaultValue=false drops this string from the output when it is null, and the same
    /// applies to UserPerDiemConfigStr and VirtualPaymentConfigStr.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public string PerDiemConfigStr { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public string UserPerDiemConfigStr { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public string VirtualPaymentConfigStr { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
    public string CompanyConfigStr { get; set; }
    
    /// <summary>
    /// Nullable flags that are omitted when null, so "not sent" stays distinct from an explicit
    /// false.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<bool> AppDeprecated { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<bool> CanUseApp { get; set; }
    
    /// <summary>
    /// With EmitDefaultValue=false, a false value is never written, so the receiver sees false only
    /// through the initializer or the type default.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public bool ShouldForceLogout { get; set; } = false;
    
    /// <summary>
    /// Omitted when null, like the other optional Guid members.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<System.Guid> Company_Id { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncTag> Tags { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncTagAssignment> TagAssignments { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Collections.Generic.List<SyncTransaction> Transactions { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncInvoiceTransaction> InvoiceTransactions { get; set; }
    
    /// <summary>
    /// Keyed by PayIdType, so there is at most one string per kind of id.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute()]
    public System.Collections.Generic.Dictionary<NoteDeFraisPortable.Model.PayIdType, string> UserPayIds { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public string FieldsPositionsStr { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Collections.Generic.List<NoteDeFraisPortable.Model.SyncObject.SyncIkRatesAssignments> IkRatesAssignments { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Nullable<System.Guid> CompanyDefaultMileageConfigIkRatesId { get; set; }
    
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public System.Collections.Generic.List<SyncAbsence> Absences { get; set; }
    
    /// <summary>
    /// A single string that is logged only when it is non-empty.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
    public string TablesToTruncate { get; set; }
    
    /// <summary>
    /// Works like SyncInput.GetChunkedLogs over a wider set of collections; UserPayIds is counted
    /// as a sequence of key/value pairs. A null collection is passed to GetLoggableCount unchanged.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> GetChunkedLogs()
    {
      var counts = new System.Collections.Generic.List<string>
      {
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<OperationResult>(this.OperationsResult, "OperationsResult"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncInvoice>(this.Invoices, "Invoices"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncMission>(this.Missions, "Missions"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncCategory>(this.Categories, "Categories"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncVehicle>(this.Vehicles, "Vehicles"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncVirtualCard>(this.VirtualCards, "VirtualCards"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncVehicleAssignment>(this.VehicleAssignment, "VehicleAssignment"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncProject>(this.Projects, "Projects"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncUserProject>(this.UserProjects, "UserProjects"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncPaymentInstrument>(this.PaymentInstruments, "PaymentInstruments"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncRule>(this.Rules, "Rules"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncContact>(this.Contacts, "Contacts"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncContactCompany>(this.ContactCompanies, "ContactCompanies"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncCustomField>(this.CustomFields, "CustomFields"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncCustomFieldValue>(this.CustomFieldValues, "CustomFieldValues"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncTagAssignment>(this.TagAssignments, "TagAssignments"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncTag>(this.Tags, "Tags"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncTransaction>(this.Transactions, "Transactions"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncInvoiceTransaction>(this.InvoiceTransactions, "InvoiceTransactions"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<System.Collections.Generic.KeyValuePair<NoteDeFraisPortable.Model.PayIdType, string>>(this.UserPayIds, "UserPayIds"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<NoteDeFraisPortable.Model.SyncObject.SyncIkRatesAssignments>(this.IkRatesAssignments, "IkRatesAssignments"),
        NoteDeFraisPortable.Mobile.Utils.Logger.GetLoggableCount<SyncAbsence>(this.Absences, "Absences")
      };
      // The raw value is appended as "TablesToTruncate:" followed by the text, so a long value
      // adds to the joined length and can spread across several 125-sized chunks.
      if (!string.IsNullOrEmpty(this.TablesToTruncate))
      {
        counts.Add("TablesToTruncate" + ":" + this.TablesToTruncate);
      }
      return Bratera.Foundations.DotNetExtensions.StringExtensions.SplitToChunks(string.Join("-", counts), 125);
    }
  }
}
