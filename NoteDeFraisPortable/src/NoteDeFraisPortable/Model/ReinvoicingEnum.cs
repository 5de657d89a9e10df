using Bratera.Service.Common;
using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary> ReinvoicingEnum </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum ReinvoicingEnum
    {
        #region Properties
        /// <summary> CustomerReinvoicing </summary>
        [EnumMember]
        CustomerReinvoicing = 0,

        /// <summary> EmployeeReinvoicing </summary>
        [EnumMember]
        EmployeeReinvoicing,

        /// <summary> ForbidReinvoicing </summary>
        [EnumMember]
        ForbidReinvoicing

        #endregion Properties
    }
}
