using Bratera.Foundations.Globalization;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary> Universal total taxable</summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum UniversalTotalTaxable
    {

        #region Properties

        ///<summary> Universal total taxable value TTC </summary>
        [EnumMember]
        [LocalizedString(LocalizedString.UniversalTotalTaxable_TTC)]
        TTC = 0,

        ///<summary> Universal total taxable value HT </summary>
        [EnumMember]
        [LocalizedString(LocalizedString.UniversalTotalTaxable_HT)]
        HT,

        /// <summary> Universal total taxable value VAT </summary>
        [EnumMember]
        [LocalizedString(LocalizedString.UniversalTotalTaxable_VAT)]
        VAT
        #endregion


    }
}
