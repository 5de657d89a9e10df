/*
 * An insurance claim stored as a SQLite.Net row through Column attributes and exchanged as a data
 * contract. The parameterless constructor gives each claim a new Id and sets Date and CreationDate
 * to the current UTC time. The full constructor chains to it and then overwrites Date. The owner,
 * vehicle and mission names have no Column attribute and are filled by SetDetails. The count
 * methods expose the int column as an int?.
 */
using System;
using NoteDeFraisPortable.Model.Service;
using SQLite.Net.Attributes;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class InsuranceClaim : IWithId, IPersistentObject, IWithUserId, IWithCompanyId, IWithAttachedFiles, IWithCreationDate
	{
		public InsuranceClaim()
		{
			Id = Guid.NewGuid();
			Date = DateTime.UtcNow;
			CreationDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Copies only display names. It does not check that the objects match User_Id, Vehicle_Id
		/// or MissionOrder_Id. A null argument throws NullReferenceException.
		/// </summary>
		public void SetDetails(UserAndLogin owner, Vehicle vehicle, Mission mission)
		{
			OwnerEmail = owner.Mail;
			OwnerFullName = owner.FullName;
			VehicleName = vehicle.Name;
			MissionOrderName = mission.Name;
		}

		public InsuranceClaim(
			string title,
			Guid missionOrder_Id,
			Guid vehicle_Id, 
			Guid user_Id, 
			Guid company_Id, 
			DateTime date, 
			string description, 
			InsuranceClaimStateEnum state = InsuranceClaimStateEnum.Draft, 
			int attachedFilesCount = 0,
			bool isDeleted = false) : this()
		{
			Title = title;
			MissionOrder_Id = missionOrder_Id;
			Vehicle_Id = vehicle_Id;
			User_Id = user_Id;
			Company_Id = company_Id;
			Date = date;
			State = state;
			AttachedFilesCount = attachedFilesCount;
			// A null description is stored as an empty string; a null title is kept as null.
			Description = description ?? string.Empty;
			IsDeleted = isDeleted;
		}

		[Column("Id"), DataMember] public Guid Id { get; set; }
		[Column("Title"), DataMember] public string Title { get; set; }
		[Column("MissionOrder_Id"), DataMember] public Guid MissionOrder_Id { get; set; }
		[Column("Vehicle_Id"), DataMember] public Guid Vehicle_Id { get; set; }
		[Column("Date"), DataMember] public DateTime Date { get; set; }
		[Column("State"), DataMember] public InsuranceClaimStateEnum State { get; set; }
		[Column("AttachedFilesCount"), DataMember] public int AttachedFilesCount { get; set; }
		[Column("Description"), DataMember] public string Description { get; set; }
		[Column("User_Id"), DataMember] public Guid User_Id { get; set; }
		[Column("Company_Id"), DataMember] public Guid Company_Id { get; set; }
		[Column("IsDeleted"), DataMember] public bool IsDeleted { get; set; }
		[Column("CreationDate"), DataMember] public DateTime CreationDate { get; set; }
		[Column("SubmitDate"), DataMember] public DateTime? SubmitDate { get; set; }
		[Column("InsuranceEmail"), DataMember] public string InsuranceEmail { get; set; }
		[Column("InsurancePolicyNumber"), DataMember] public string InsurancePolicyNumber { get; set; }

		[NotPersistedAttribute]
		[DataMember]
		public string OwnerFullName { get; set; }

		[NotPersistedAttribute]
		[DataMember]
		public string OwnerEmail { get; set; }

		[NotPersistedAttribute]
		[DataMember]
		public string VehicleName { get; set; }

		[NotPersistedAttribute]
		[DataMember]
		public string MissionOrderName { get; set; }


		public int? GetAttachedFilesCount() => AttachedFilesCount;
		/// <summary>
		/// A null count is stored as 0.
		/// </summary>
		public void SetAttachedFilesCount(int? attachedFilesCount) => AttachedFilesCount = attachedFilesCount.GetValueOrDefault();
		/// <summary>
		/// Attachment events for a claim use the claim's own Id.
		/// </summary>
		public Guid GetElementIdForAttachementEvent() => Id;
	}
}
