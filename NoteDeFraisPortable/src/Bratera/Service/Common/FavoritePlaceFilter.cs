/*
 * Filters favourite places by company, which the constructor requires, and optionally by user.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FavoritePlaceFilter
    {
        public FavoritePlaceFilter(Guid company_id, Guid? user_Id = null)
        {
            // Defaults to null when no user id is passed.
            User_Id = user_Id;
            CompanyId = company_id;
        }

        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        /// <summary>
        /// Non-nullable, unlike User_Id, so the constructor always sets a company value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid CompanyId { get; set; }
    }
}
