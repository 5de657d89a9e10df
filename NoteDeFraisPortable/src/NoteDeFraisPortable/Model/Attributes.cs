/*
 * Declares attributes that annotate model members. The filter attribute holds filter metadata:
 * target, field type, operators, dropdown, enum values, element type and list view. It is also a
 * data contract, so its settings can be serialized with the model. The other two attributes are
 * markers that carry no data.
 */
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.AdvancedFilters;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class FilterablePropertyAttribute : Attribute
  {
    /// <summary>
    /// Only filterTarget is required. Omitted arguments default to a String field on an Invoice
    /// element, with no dropdown, no extra list view, a non-flag enum, and null operators,
    /// placeholder, name and enum values.
    /// </summary>
    public FilterablePropertyAttribute(FilterTarget filterTarget, FieldType fieldType = FieldType.String,
      string columnNameKey = null, ElementType elementType = ElementType.Invoice, CustomFilterOperator[] fieldOperators = null, string placeholder = null, string fieldName = null, string[] enumValues = null, 
      DropdownFieldName dropdownFieldName = DropdownFieldName.None, bool enumIsBitField = false, FiltersListView filtersListView = FiltersListView.None)
    {
      FilterTarget = filterTarget;
      ColumnNameKey = columnNameKey;
      FieldType = fieldType;
      FieldOperators = fieldOperators;
      Placeholder = placeholder;
      EnumValues = enumValues;
      ElementType = elementType;
      DropdownFieldName = dropdownFieldName;
      FieldName = fieldName;
      // The enumIsBitField argument is stored under the name IsFlag.
      IsFlag = enumIsBitField;
      // The filtersListView argument is exposed as ExtraFiltersViews.
      ExtraFiltersViews = filtersListView;
    }

    [DataMember]
    public FilterTarget FilterTarget { get; set; }

    [DataMember]
    public string ColumnNameKey { get; set; }

    [DataMember]
    public FieldType FieldType { get; set; }

    [DataMember]
    public CustomFilterOperator[] FieldOperators { get; set; }

    [DataMember]
    public DropdownFieldName DropdownFieldName { get; set; }

    [DataMember]
    public string FieldName { get; set; }

    [DataMember]
    public string Placeholder { get; set; }

    [DataMember]
    public string[] EnumValues { get; set; }

    [DataMember]
    public ElementType ElementType { get; set; }

    [DataMember]
    public bool IsFlag { get; set; }

    [DataMember]
    public FiltersListView ExtraFiltersViews { get; set; }
  }

  public class NotPersistedAttribute : Attribute
  {
    public NotPersistedAttribute()
    {

    }
  }

  public class UniqueIdentifier : Attribute
  {
    public UniqueIdentifier()
    {

    }
  }
}
