/*
 * A plain set of lead details: identity, contact, company and preference fields. It has no
 * serialization attributes and no logic, only a field-by-field constructor.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public class Lead
    {
        public string Id { get; set; }

        public string User_id { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }
        /// <summary>
        /// CompanySize, Size and NumberOfEmployees are separate members, and nothing here keeps
        /// them in step.
        /// </summary>
        public CompanySizeEnum? CompanySize
        {
            get;
            set;
        }

        public int? Size { get; set; }
        
        public int? NumberOfEmployees { get; set; }

        public string Country { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// Typed as object, so it can hold a value of any shape.
        /// </summary>
        public object PotentialUsers { get; set; }

        public string CouponCode { get; set; }
       
        public string CompanyEffectif { get; set; }

        public string Department { get; set; }

        public string Function { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool? HasAcceptEmailingDE { get; set; }

        public Lead()
        {

        }

        /// <summary>
        /// Only id, user_id, email, name and couponCode are required. The rest default to null.
        /// CompanySize and NumberOfEmployees are not set here at all, so they stay null unless
        /// assigned afterwards.
        /// </summary>
        public Lead(string id, string user_id, string email, string name, string couponCode, string companyName = null, int? size = null,
            string country = null, string phone = null, object potentialUsers = null, string companyEffectif = null,string department =null,
            string function = null, string firstName = null, string lastName = null, bool? hasAcceptEmailingDE = null)
        {
            this.Id = id;
            this.User_id = user_id;
            this.Email = email;
            this.Name = name;
            this.CouponCode = couponCode;
            this.CompanyName = companyName;
            this.Size = size;
            this.Country = country;
            this.Phone = phone;
            this.PotentialUsers = potentialUsers;
            this.CompanyEffectif = companyEffectif;
            this.Department = department;
            this.Function = function;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.HasAcceptEmailingDE = hasAcceptEmailingDE;
        }
    }
}
