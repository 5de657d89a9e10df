/*
 * One user's name, email and total spend; FullName joins the first and last names with a single
 * space.
 */
using System;

namespace Bratera.Service.Common.Model.Growth
{
    public class UserSpend
    {
        public Guid Id { get; set; }

        public string FullName => FirstName + " " + LastName;

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Mail { get; set; }

        public decimal TotalSpend { get; set; }
    }
}
