using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum PersonType
    {
        /// <summary>
        /// Kind of person record; Inv and Bkg are both data-collector input persons.
        /// </summary>
        [EnumMember]
        General = 0, // online only
        [EnumMember]
        Ndf = 1, // ndf (previously NdfGeneral) or india
        [EnumMember]
        Inv = 2, // data collector's input person
        [EnumMember]
        Bkg = 3 // data collector's input person
    }
}
