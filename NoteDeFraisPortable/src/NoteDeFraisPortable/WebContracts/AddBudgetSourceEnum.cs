/*
 * Places a budget request can start from, such as web or mobile menus, email or notifications.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	public enum AddBudgetSourceEnum
	{
		[EnumMember] Unknown = 0,
		/// <summary>
		/// Members after Unknown take implicit values counting up by one, so WebCardsMenu is 1 and
		/// VirtualCardManagement is 14; inserting a member mid-list renumbers those after it.
		/// </summary>
		[EnumMember] WebCardsMenu,
		[EnumMember] MobileCardsMenu,
		[EnumMember] WebBudgetMenu,
		[EnumMember] MobileBudgetMenu,
		[EnumMember] Email,
		[EnumMember] MobileNotification,
		[EnumMember] MobileInvoiceFloatingActionButton,
		[EnumMember] AdminWebForm,
		[EnumMember] AddVirtualCard,
		[EnumMember] BrateraCards,
		[EnumMember] FromVirtualCardsListView,
		[EnumMember] ProfilEmptyState,
		[EnumMember] RefundedTransactionOpen,
		[EnumMember] VirtualCardManagement,
	}
}
