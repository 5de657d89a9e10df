/*
 * Stores a tag together with its owning user, adding User_Id to Tag and converting from SimpleTag
 * and back to a plain Tag.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TagInDb : Tag
	{
		public TagInDb(string name, string description, Guid? userId, Guid partnerOrCompanyId, string definitionStr, bool isActive, TagTypeEnum? tagType,
			TagUseTypeEnum? useType = null, TagUserTypeEnums? usedBy = null, TagVisibleToEnums? visibleTo = null)
			: base(name, description, definitionStr, isActive, tagType, useType, usedBy, visibleTo)
		{
			// The owner fields are set after the base constructor has filled the tag's own fields.
			User_Id = userId;
			PartnerOrCompany_Id = partnerOrCompanyId;
		}

		/// <summary>
		/// Copies only the listed fields; Id, User_Id, DefinitionStr and the sync fields keep
		/// whatever Tag's parameterless constructor leaves.
		/// </summary>
		public TagInDb(SimpleTag simpleTag)
        {
			Name = simpleTag.Name;
			Description = simpleTag.Description;
			CreationDate = simpleTag.CreationDate;
			IsActive = simpleTag.IsActive;
			TagType = simpleTag.TagType;
			PartnerOrCompany_Id = simpleTag.PartnerOrCompany_Id;
			UseType = simpleTag.UseType;
			UsedBy = simpleTag.UsedBy;
			VisibleTo = simpleTag.VisibleTo;
		}

		public TagInDb()
        {

        }

		public Tag ToTag()
		{
			// Builds a separate Tag from the shared fields; User_Id is dropped, so the result no
			// longer records the owning user.
			Tag tag = new Tag() { Id = this.Id, Name = this.Name, Description = this.Description, CreationDate = this.CreationDate, IsActive = this.IsActive, DefinitionStr = this.DefinitionStr, CreationVersion = this.CreationVersion, SyncState = this.SyncState, SyncVersion = this.SyncVersion, PartnerOrCompany_Id = this.PartnerOrCompany_Id, TagType = this.TagType, UseType = this.UseType, UsedBy = this.UsedBy, VisibleTo = this.VisibleTo };
			return tag;
		}

		[DataMember]
		public Guid? User_Id
		{
			get;
			set;
		}

	}
}
