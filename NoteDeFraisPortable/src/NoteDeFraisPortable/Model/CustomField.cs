/*
 * Describes a company-defined field: its label, input type, validation bounds, default value,
 * mandatory flags, and where it applies across entity types, use types, categories, projects and a
 * parent field. Lists and maps are kept as serialized strings in the Categories_Id and
 * FormPositionsStr columns and are decoded on demand with FromSerializedString and
 * ToSerializedString. The Requires methods map FieldType to the kind of input control a form
 * needs, and the use-type checks treat a missing CustomFieldUseType as applying to every use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    //VIDEO
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CustomField : ABindableWithSyncState, IWithId, IPersistentObject, IWithCompanyId 
	{
        /// <summary>
        /// Holds the list from the latest GetCategoriesId call. It is rebuilt on every call and
        /// cleared by SetCategoriesId.
        /// </summary>
        [IgnoreDataMember]
	    private List<Guid> _categoriesId = null;

        #region AttributedProperties

        /// <summary>
        /// HELP[VideoFieldCreation3]
        /// </summary>
        [Column("FieldName")]
	    [DataMember]
        public string FieldName { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation3]
        /// </summary>
        [Column("DisplayLabel")]
		[DataMember]
        public string DisplayLabel { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("Tooltip")]
		[DataMember]
        public string Tooltip { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation3]
        /// </summary>
        [Column("FieldType")]
		[DataMember]
		public FieldTypeEnum FieldType { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("EntityType")]
		[DataMember]
		public EntityTypeEnum EntityType { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("CustomFieldUseType")]
		[DataMember] 
		public CustomFieldUseTypeEnum? CustomFieldUseType { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation8]
        /// </summary>
        [Column("CustomFieldType")]
		[DataMember]
        public CustomFieldType? CustomFieldType { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("MaxLength")]
		[DataMember]
        public int? MaxLength { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("MinValue")]
        [DataMember]
        public string MinValue { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("MaxValue")]
		[DataMember]
        public string MaxValue { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation8]
        /// </summary>
        [Column("DefaultValue")]
		[DataMember]
		public string DefaultValue { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation3]
        /// </summary>
        [Column("IsMandatory")]
		[DataMember]
		public bool IsMandatory { get; set; } 

        /// <summary>
        /// HELP[VideoFieldCreation3]
        /// </summary>
        [Column("IsActive")]
		[DataMember]
		public bool IsActive { get; set; }

        [DataMember]
        public Guid Company_Id { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation4] 
        /// </summary>
        [Column("Categories_Id")]
		[DataMember]
		public string Categories_Id { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation4]
        /// </summary>
        [Column("Projects_Id")]
        [DataMember]
        public string Projects_Id { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("PaymentField")]
		[DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string PaymentField { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation5]
        /// </summary>
        [Column("PayId2")]
		[DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string PayId2 { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation9]
        /// </summary>
        [Column("FormPositionsStr")]
		[DataMember]
		public string FormPositionsStr { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation2]
        /// </summary>
        [Column("CustomFieldParent_Id")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? CustomFieldParent_Id { get; set; }

        [Column("Project_Id")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? Project_Id { get; set; }
        
        [Column("ExternalId")]
	    [DataMember]
		public string ExternalId { get; set; }

        [Column("FullNameStructure")]
	    [DataMember]
		public string FullNameStructure { get; set; }

        [Column("AlwaysMandatory")]
        [DataMember]
        public bool AlwaysMandatory { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation6]
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string DisplayLabelFR { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation6]
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string DisplayLabelEN { get; set; }

        /// <summary>
        /// HELP[VideoFieldCreation7]
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
	    public string FieldLocalizationStr { get; set; }

        #endregion

        /// <summary>
        /// Parses Categories_Id again on each call and returns a new list. A null or empty string
        /// yields null rather than an empty list, so callers must check for null.
        /// </summary>
        public List<Guid> GetCategoriesId()
        {
            if (!string.IsNullOrEmpty(Categories_Id))
            {
                _categoriesId = Categories_Id.FromSerializedString<List<Guid>>();
            }
            else
            {
                _categoriesId = null;
            }

            return _categoriesId;
        }

        /// <summary>
        /// Stores the serialized text as given without parsing it; it is decoded only on the next
        /// GetCategoriesId call.
        /// </summary>
        public void SetCategoriesId(string categoriesIdStr)
        {
            Categories_Id = categoriesIdStr;
            _categoriesId = null;
        }

		/// <summary>
		/// Whitespace-only text counts as having no positions and returns null. Each call
		/// deserializes a new dictionary, so changes to it are lost unless they are passed back
		/// through SetFormPositions.
		/// </summary>
		public Dictionary<FormTypeEnum, int> GetFormPositions()
		{
            if (!string.IsNullOrWhiteSpace(FormPositionsStr))
			{
                return FormPositionsStr.FromSerializedString<Dictionary<FormTypeEnum, int>>();
			}

			return null;
		}

		/// <summary>
		/// Replaces FormPositionsStr as a whole with the serialized map; there is no update for a
		/// single form.
		/// </summary>
		public void SetFormPositions(Dictionary<FormTypeEnum, int> formPositions)
		{
			this.FormPositionsStr = formPositions.ToSerializedString();
		}

		/// <summary>
		/// A missing form type and absent positions both give 0, and TryGetValue also resets
		/// position to 0 on a miss. For example, when positions are stored for only one form type,
		/// asking for any other returns 0, which looks the same as a stored 0.
		/// </summary>
		public int GetPosition(FormTypeEnum formType)
		{
			var formPositions = GetFormPositions();
			int position = 0;

			if (formPositions != null)
			{
				formPositions.TryGetValue(formType, out position);
			}

			return position;
		}


		/// <summary>
		/// Text, numeric and decimal inputs all use a text box.
		/// </summary>
		public bool RequiresATextBox()
		{
			return FieldType == FieldTypeEnum.TextInput || FieldType == FieldTypeEnum.NumericInput || FieldType == FieldTypeEnum.DecimalInput;
		}

        public bool RequiresACheckBox()
        {
            return FieldType == FieldTypeEnum.CheckBox;
        }

        public bool RequiresADate()
        {
            return FieldType == FieldTypeEnum.DateInput;
        }

        /// <summary>
        /// Drop-down and mission-order fields are both shown as a selection spinner.
        /// </summary>
        public bool RequiresASpinner()
        {
            return FieldType == FieldTypeEnum.DropDown || FieldType == FieldTypeEnum.MissionOrder;
        }

        /// <summary>
        /// With no use type the field applies everywhere, so the result is true. Otherwise it is
        /// true when the flags include Invoice or include Fk; for example, a value with only the Fk
        /// flag passes.
        /// </summary>
        public bool IsInvoiceOrMileageUseType()
		{           
            return !this.CustomFieldUseType.HasValue || this.CustomFieldUseType.Value.HasFlag(CustomFieldUseTypeEnum.Invoice) ||
                    this.CustomFieldUseType.Value.HasFlag(CustomFieldUseTypeEnum.Fk)  ;
        }

        /// <summary>
        /// Follows the same rule for any flag. HasFlag requires every bit of useType, so passing a
        /// combination such as Invoice | Fk demands both.
        /// </summary>
        public bool IsForUseType(CustomFieldUseTypeEnum useType)
        {
            return !this.CustomFieldUseType.HasValue || this.CustomFieldUseType.Value.HasFlag(useType);
        }
    }
}
