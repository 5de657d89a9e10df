/*
 * Attribute that marks a property as an export column. It carries the column's localization key,
 * column order, nesting flag, target platforms, an optional replacement header and an optional
 * company-setting condition, and resolves the display header from the key when asked.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExportablePropertyAttribute : Attribute
  {
    /// <summary>
    /// Fixed to the EN manager, so ColumnNameToDisplay is always the English text for
    /// ColumnNameKey, whatever the current user's language.
    /// </summary>
    private readonly LocalizationManager localizationManager = LocalizationManager.GetLocalizationManager("EN");
    [DataMember]
    public string ColumnNameKey { get; set; }
    /// <summary>
    /// Defaults to true and has no DataMember, so it is left out of the serialized contract.
    /// </summary>
    public bool IsImportable { get; set; } = true;
    [DataMember]
    public int Order { get; set; }
    [DataMember]
    public bool IsNestedClass { get; set; }
    [DataMember]
    public PlatformTypes PlatformType { get; set; }
    [DataMember]
    public string OverriddenName { get; set; }
    [DataMember]
    public string CompanySettingCondition { get; set; }


    public ExportablePropertyAttribute()
    {
    }
    /// <summary>
    /// Optional arguments left unset give order 0, not nested, both Backend and Web platforms, and
    /// no company-setting condition.
    /// </summary>
    public ExportablePropertyAttribute(string columnName, int order = 0, bool isNestedClass = false, PlatformTypes platform = PlatformTypes.Backend | PlatformTypes.Web, string companySettingCondition = null)
    {
      ColumnNameKey = columnName;
      Order = order;
      IsNestedClass = isNestedClass;
      PlatformType = platform;
      CompanySettingCondition = companySettingCondition;
    }

    /// <summary>
    /// Same as above, for callers naming the arguments groupKey, order and platforms.
    /// </summary>
    public ExportablePropertyAttribute(string groupKey, int order, PlatformTypes platforms)
      : this(groupKey, order, false, platforms)
    {
    }

    public string ColumnNameToDisplay
    {
      get { return localizationManager.GetLocalizedString(ColumnNameKey); }
    }
    }
}
