/*
 * Lists article and pronoun forms with explicit values 0 to 6; Definite, at 0, is what an unset
 * field holds.
 */
using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Members serialize by name under the shared data contract namespace.
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum ArticleTypeEnum
    {
        [EnumMember]
        Definite = 0,

        [EnumMember]
        Indefinite = 1,

        [EnumMember]
        NegateIndefinite = 2,

        [EnumMember]
        MyPossessivPronoun = 3,

        [EnumMember]
        DemonstrativPronoun = 4,

        [EnumMember]
        HisPossessivPronoun = 5,

        [EnumMember]
        ReferToSubject = 6,
    }
}
