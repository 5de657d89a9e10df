/*
 * Bit flags for payment roles; All is 7, the three single bits 1, 2 and 4 combined.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
	[Flags]
	public enum PaymentRolesEnum
	{
		None = 0,
		CanInitiatePayments = 1,
		CanManageMemberships = 2,
		CanViewAccount = 4,
		All = 7,
	}
}
