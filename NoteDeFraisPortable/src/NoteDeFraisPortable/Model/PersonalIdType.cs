using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{

    /// <summary> PersonalIdType </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum PersonalIdType
    {
        #region Properties

        /// <summary> Email </summary>
        [EnumMember]
        Email = 1,

        /// <summary> CellPhone </summary>
        [EnumMember]
        CellPhone = 2,

        /// <summary> Card </summary>
        [EnumMember]
        Card = 3,

        /// <summary> Current company subsidiary Id </summary>
        [EnumMember]
        CurrentCompanySubsidiaryId = 4,

        /// <summary> Freelancer email </summary>
        [EnumMember]
        Freelancer = 5
        #endregion Properties

    }
}
