/*
 * Defines the vocabulary of advanced filters as four enums: the data type of a filterable field,
 * which dropdown list supplies a field's choices, the comparison operator applied, and whether a
 * filter is meant for the web side, the backend or both.
 */
namespace NoteDeFraisPortable.WebService.AdvancedFilters
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public enum FieldType
    {
        [EnumMember]
        Enum,
        [EnumMember]
        DateTime,
        [EnumMember]
        String,
        [EnumMember]
        Number,
        [EnumMember]
        UniqueIdentifier,
        [EnumMember]
        Json,
		[EnumMember]
		Bool,
		[EnumMember]
		List
	}

    public enum DropdownFieldName
    {
        [EnumMember]
        None,
        [EnumMember]
        UserState,
        [EnumMember]
        UserType,
        [EnumMember]
        LocalCurrency,
        [EnumMember]
        LocalCountry,
        [EnumMember]
        UserTag,
        [EnumMember]
        PaymentInstrument,
        [EnumMember]
        MissionName,
        [EnumMember]
        CategoryName,
        [EnumMember]
        InvoiceSource,
        [EnumMember]
        Project,
        [EnumMember]
        UserName,
        [EnumMember]
        MissionState,
        [EnumMember]
        Employee,
        [EnumMember]
        CustomFields
    }

    /// <summary>
    /// Members have no explicit values, so each takes its position counted from zero (Contains = 0,
    /// Equal = 3, IsFalse = 21), and inserting or reordering members shifts every later number.
    /// </summary>
    public enum CustomFilterOperator
    {
        //string operators
        Contains,
        NotContains,
        StartWith,
        //comparison operators
        Equal,
        NotEqual,
        IN,
        NotIN,
        UpperOrEqual,
        LowerOrEqual,
        Lower,
        Upper,
        EndWith,
		Is,
		IsNot,
		//number
		MoreThan,
		Exactly,
		LessThan,
		//date
		After,
		On,
		Before,
		//bool
		IsTrue,
		IsFalse
	}

    /// <summary>
    /// All is explicitly 0, so it is also the value an unassigned FilterTarget field holds.
    /// </summary>
    public enum FilterTarget
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Web = 1,
        [EnumMember]
        Backend = 2
    }
}
