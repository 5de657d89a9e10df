/*
 * Three plain enums with explicit values and no data contract attributes. ExpenseState skips 1, 6
 * and 7, so casting any of those integers gives an undefined state.
 */
namespace NoteDeFraisPortable.WebService.Api.Enums;


public enum ExpenseState
{
	Active = 0,
	Submitted = 2,
	Rejected = 3,
	Validated = 4,
	Closed = 5,
	PreSubmitted = 8
}

public enum TransactionState
{
	Pending = 0,
	Validated = 10,
	Failed = 20
}

public enum BankingResellerCallSourceEnum
{
	ManageCompaniesBankingReseller = 1,
	ManageCompaniesUsersBankingReseller = 2,
	ManagePaymentInstrumentsBankingReseller = 3,
	AddTransactionsBankingReseller = 4
}
