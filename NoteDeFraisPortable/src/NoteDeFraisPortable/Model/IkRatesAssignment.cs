/*
 * Holds one assignment of a rates schedule to a company and vehicle type over an optional date
 * range, mapped to SQLite columns and exposed for data-contract serialization. The mileage
 * configurations are kept only as a serialized string in MileageConfigurationsStr.
 * SetMileageConfigurations writes that string as JSON, and GetMileageConfigurations parses it back
 * through a shared helper, optionally filtered by currency and configuration source. Only
 * StartDate, EndDate and Label raise this class's PropertyChanged event; the other properties are
 * plain auto-properties and change without notification.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
  /// <summary>
  /// Represents an indemnities schedule instance
  /// </summary>
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class IkRatesAssignment : ABindableWithSyncState, IWithLastChangedBy, System.ComponentModel.INotifyPropertyChanged
  {
    private DateTime? _startDate;
    private DateTime? _endtDate;
    private string _label;

    [Column("IKRates_Id")]
    [DataMember]
    public Guid IKRates_Id { get; set; }

    [Column("StartDate")]
    [DataMember]
    public DateTime? StartDate
    {
      get
      {
        return _startDate;
      }
      set
      {
        _startDate = value;
        // The event fires on every assignment, even when the new value equals the old one,
        // including the assignments made inside the constructors.
        NotifyPropertyChanged(nameof(StartDate));
      }
    }

    [Column("EndDate")]
    [DataMember]
    public DateTime? EndDate
    {
      get
      {
        return _endtDate;
      }
      set
      {
        _endtDate = value;
        NotifyPropertyChanged(nameof(EndDate));
      }
    }

    [Column("Label")]
    [DataMember]
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
        NotifyPropertyChanged(nameof(Label));
      }
    }

    [Column("InternalVehicleType")]
    [DataMember]
    public InternalVehicleType InternalVehicleType { get; set; }

    [Column("MileageConfigurationsStr")]
    [DataMember]
    public string MileageConfigurationsStr { get; set; }

    [Column("Company_Id")]
    [DataMember]
    public Guid Company_Id { get; set; }

    public IkRatesAssignment()
    {

    }

    public IkRatesAssignment(Guid id, Guid ikRateId, DateTime? startDate, DateTime? endDate, string label,
      InternalVehicleType internalVehicleType, string mileageConfigurationsStr, Guid companyId)
    {
      Id = id;
      IKRates_Id = ikRateId;
      StartDate = startDate;
      EndDate = endDate;
      Label = label;
      InternalVehicleType = internalVehicleType;
      Company_Id = companyId;
      MileageConfigurationsStr = mileageConfigurationsStr;
    }

    public List<Bratera.Service.Common.Model.Mileages.MileagesConfiguration> GetMileageConfigurations(string currency = null, Bratera.Service.Common.Model.Mileages.MileageConfigSourceEnum? mileageConfigSource = null)
    {
      // Parsing is handed to the helper on every call, and nothing is cached on this instance.
      // Null currency or source are passed through unchanged.
      return Bratera.Service.Common.Model.MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr, currency, mileageConfigSource);
    }

    public IkRatesAssignment(string label, DateTime? startDate, DateTime? endDate)
    {
      this.Label = label;
      this.StartDate = startDate;
      this.EndDate = endDate;
      // This constructor fills only the label and dates and fixes the vehicle type to BIKE.
      // IKRates_Id and Company_Id keep Guid.Empty, and MileageConfigurationsStr stays null until
      // it is set.
      this.InternalVehicleType = InternalVehicleType.BIKE;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      // Subscribers are checked first because invoking an event with none attached throws
      // NullReferenceException.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Serialize the mileage configuration and store it in the Database
    /// </summary>
    /// <returns>Serialized mileage configuration</returns>
    public string SetMileageConfigurations(List<Bratera.Service.Common.Model.Mileages.MileagesConfiguration> mileagesConfiguration)
    {
      // The assignment expression yields the stored value, so the caller gets exactly the string
      // now held in MileageConfigurationsStr. That auto-property raises no change notification.
      return MileageConfigurationsStr = SerializationHelpers.ToSerializedString(mileagesConfiguration, SerializationType.Json, false);
    }
  }
}
