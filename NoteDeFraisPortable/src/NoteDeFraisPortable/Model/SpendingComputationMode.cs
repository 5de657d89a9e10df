using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Mission price calculation mode
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum SpendingComputationMode
    {
        #region Properties
        /// <summary>
        /// Automatic SpendingMode
        /// </summary>
        [EnumMember]
        Automatic,
       
        /// <summary>
        /// AlwaysDefined SpendingMode
        /// </summary>
        [EnumMember]
        AlwaysDefined
        #endregion
    }
}
