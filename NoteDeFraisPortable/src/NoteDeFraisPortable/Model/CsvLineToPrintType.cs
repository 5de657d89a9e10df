/*
 * Names every kind of line a CSV export can write, and tags each kind with attributes for other
 * code to read: a display label, the TypeToGroupBy groupings it applies under and, on three kinds,
 * a positional list of caches to load. Newtonsoft's StringEnumConverter makes the member name, not
 * the number, the JSON form. Apart from Legacy, the grouping attribute takes one of a few shapes:
 * empty, the nine-flag user set, the fifteen-flag mission set, or a single flag on the
 * mission-order and transaction-with-fees kinds. Every number is written out and all of them
 * differ, so declaration order carries no meaning and a new member needs an unused number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// StringEnumConverter writes each member by its name, not its number, so saved settings hold
	/// names like "UserLine". Renaming a member stops older saved text from reading back into it,
	/// even if the number stays the same.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter))]
	public enum CsvLineToPrintType
	{
		/// <summary>
		/// Zero is the value a field of this type holds before anything is assigned. It is also
		/// what an unset value reads as. It carries no display label or grouping attribute, so code
		/// that lists members by their attributes gets nothing for it.
		/// </summary>
		Legacy = 0,
		/// <summary>
		/// An empty LineToPrintGrouping names no TypeToGroupBy flag, so it lists no grouping for
		/// this kind. Most members use this empty form.
		/// </summary>
		[EnumStringToDisplay ("Invoice line")]
		[LineToPrintGrouping ()]
		InvoiceLine = 1,
		/// <summary>
		/// The numbers 1 to 3 form the invoice-level block. This claim line sits between the plain
		/// invoice line and the HT line and also has an empty grouping.
		/// </summary>
		[EnumStringToDisplay ("Vat claim line")]
		[LineToPrintGrouping ()]
		InvoiceVATClaimLine = 2,
		/// <summary>
		/// Closes the 1 to 3 run. The next member jumps to 10, so no member uses the numbers 4 to
		/// 9.
		/// </summary>
		[EnumStringToDisplay ("HT line")]
		[LineToPrintGrouping ()]
		InvoiceHTLine = 3,
		/// <summary>
		/// The user grouping set. These nine TypeToGroupBy flags are combined with a bitwise OR, so
		/// the kind applies to any one of these groupings. The same set is repeated on every user
		/// kind. Changing one copy without the others makes otherwise similar user lines available
		/// under different groupings.
		/// </summary>
		[EnumStringToDisplay ("User line")]
		[LineToPrintGrouping (
			TypeToGroupBy.UsersWithInvoices 
			| TypeToGroupBy.AllUsers 
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices 
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories 
			| TypeToGroupBy.CostAccountInUser 
			| TypeToGroupBy.AllUsersAndCoworkers 
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		UserLine = 10,
		/// <summary>
		/// Shares the user grouping set with UserLine. The two are told apart only by their label
		/// and number.
		/// </summary>
		[EnumStringToDisplay("User line / analytical")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices 
			| TypeToGroupBy.AllUsers 
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices 
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories 
			| TypeToGroupBy.CostAccountInUser 
			| TypeToGroupBy.AllUsersAndCoworkers 
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		SecondUserLine = 11,
		/// <summary>
		/// Takes 20. Its neighbour 21 is InvoiceVATLine, which is declared much further down, so
		/// look for a free slot by number, not by position.
		/// </summary>
		[EnumStringToDisplay ("Project line")]
		[LineToPrintGrouping ()]
		ProjectLine = 20,
		/// <summary>
		/// MissionLine opens the 30 block. Like MissionExtraLines, it lists no grouping, unlike the
		/// category-in-mission kinds that carry the mission set.
		/// </summary>
		[EnumStringToDisplay ("Mission line")]
		[LineToPrintGrouping ()]
		MissionLine = 30,
		/// <summary>
		/// The member name is plural while the label is singular. The JSON text is the plural name,
		/// so keep it as written.
		/// </summary>
		[EnumStringToDisplay ("Mission extra line")]
		[LineToPrintGrouping ()]
		MissionExtraLines = 31,
		/// <summary>
		/// 40 and 41 pair an HT base with a tax base, both split per VAT rate. Neither lists a
		/// grouping.
		/// </summary>
		[EnumStringToDisplay ("Base HT line / Vat rate")]
		[LineToPrintGrouping ()]
		BaseHTPerRate = 40,
		/// <summary>
		/// Second member of the 40 block. Only the label says "Tax base" where 40 says "Base HT".
		/// </summary>
		[EnumStringToDisplay ("Tax base line / Vat rate")]
		[LineToPrintGrouping ()]
		BasePerRate = 41,
		/// <summary>
		/// The 50 block holds four total-VAT splits: by rate (50), by rate and claim rate (51), by
		/// VAT account (52) and by cost account (53). Members 237 and 246 extend the same family
		/// much further down.
		/// </summary>
		[EnumStringToDisplay ("Total vat line / Vat rate")]
		[LineToPrintGrouping ()]
		TotalVatPerRate = 50,
		/// <summary>
		/// Adds the claim rate to the split of 50. Member 237 goes further and adds the VAT account
		/// to this pair.
		/// </summary>
		[EnumStringToDisplay ("Total vat line / Vat rate and vat claim rate")]
		[LineToPrintGrouping ()]
		TotalVatPerRateAndClaimRate = 51,
		/// <summary>
		/// Total VAT split by VAT account. Its grouping is empty, like the rest of the 50 block.
		/// </summary>
		[EnumStringToDisplay ("Total vat line / Vat account")]
		[LineToPrintGrouping ()]
		TotalVatPerVatAccount = 52,
		/// <summary>
		/// Last of the 50 block, split by cost account. Member 245 splits totals by category
		/// instead and, unlike this one, carries the mission set.
		/// </summary>
		[EnumStringToDisplay ("Total vat line / Cost account")]
		[LineToPrintGrouping ()]
		TotalVatPerCostAccount = 53,
		/// <summary>
		/// 60 to 62 are TTC-per-rate lines in a plain, an analytic and a second analytic form, all
		/// with an empty grouping.
		/// </summary>
		[EnumStringToDisplay ("TTC line / Vat rate")]
		[LineToPrintGrouping ()]
		TTCPerRate = 60,
		/// <summary>
		/// Analytic form of the TTC-per-rate line at 60.
		/// </summary>
		[EnumStringToDisplay ("TTC line / Vat rate / Analytic")]
		[LineToPrintGrouping ()]
		TTCPerRateAnalytic = 61,
		/// <summary>
		/// Second analytic form. It closes the 60 block, and the next member jumps to 70.
		/// </summary>
		[EnumStringToDisplay ("TTC line / Vat rate / Second Analytic")]
		[LineToPrintGrouping ()]
		TTCPerRateSecondAnalytic = 62,
		/// <summary>
		/// Stands alone at 70. The later mission header, label and date kinds at 210 and 228 to 232
		/// are separate members with their own numbers.
		/// </summary>
		[EnumStringToDisplay ("Mission header line")]
		[LineToPrintGrouping ()]
		MissionHeaderLine = 70,
		/// <summary>
		/// 80 starts the guest and category TTC block. Only this guest variant keeps an empty
		/// grouping, while 81 to 83 list the mission set.
		/// </summary>
		[EnumStringToDisplay ("TTC line / Vat rate and guest")]
		[LineToPrintGrouping ()]
		TTCPerRateGuest = 80,
		/// <summary>
		/// The mission grouping set. These fifteen flags are OR-ed so the line applies under any of
		/// these per-mission groupings. The identical list is repeated on every category and
		/// analytic kind. Keep the copies in step when a mission grouping is added.
		/// </summary>
		[EnumStringToDisplay ("TTC line / Category / Vat rate")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		TTCPerCategoryPerRate = 81,
		/// <summary>
		/// Same grouping set as TTCPerCategoryPerRate. Only the label and number separate the
		/// analytic variant.
		/// </summary>
		[EnumStringToDisplay ("Analytic TTC line / Category / Vat rate")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		AnalyticTTCPerCategoryPerRate = 82,
		/// <summary>
		/// Third member of 81 to 83, with the same fifteen-flag set. A mission grouping added to
		/// the others has to be added here as well.
		/// </summary>
		[EnumStringToDisplay ("Second TTC line / Category / Vat rate")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		SecondTTCPerCategoryPerRate = 83,
		/// <summary>
		/// 90 and 91 are per-mission claim and VAT lines. Despite the mission wording in the
		/// labels, both list no grouping.
		/// </summary>
		[EnumStringToDisplay ("Vat claim line / Mission")]
		[LineToPrintGrouping ()]
		MissionVATClaimLine = 90,
		/// <summary>
		/// Plain VAT counterpart of the claim line at 90. Its grouping is also empty.
		/// </summary>
		[EnumStringToDisplay ("Vat line / Mission")]
		[LineToPrintGrouping ()]
		MissionVATLine = 91,
		/// <summary>
		/// The 100 block mixes a claim header, an invoice header and two invoice footers. All four
		/// leave the grouping empty.
		/// </summary>
		[EnumStringToDisplay ("Vat claim header line")]
		[LineToPrintGrouping ()]
		InvoiceClaimHeaderLine = 100,
		/// <summary>
		/// Invoice header at 101. The separate file-level header kinds start at 219.
		/// </summary>
		[EnumStringToDisplay ("Invoice header line")]
		[LineToPrintGrouping ()]
		InvoiceHeaderLine = 101,
		/// <summary>
		/// First invoice footer. File-level footers are the separate members 220, 234 and 266.
		/// </summary>
		[EnumStringToDisplay ("Invoice footer line")]
		[LineToPrintGrouping ()]
		InvoiceFooterLine = 102,
		/// <summary>
		/// Second invoice footer. It closes the 100 block at 103.
		/// </summary>
		[EnumStringToDisplay ("Second invoice footer line")]
		[LineToPrintGrouping ()]
		SecondInvoiceFooterLine = 103,
		/// <summary>
		/// Stands alone at 110. By its label it belongs to the total-VAT family of the 50 block,
		/// split by claim rate only.
		/// </summary>
		[EnumStringToDisplay ("Total vat / vat claim rate")]
		[LineToPrintGrouping ()]
		TotalVatPerClaimRate = 110,
		/// <summary>
		/// Stands at 120. The missing spaces around the equals sign do not change the value.
		/// </summary>
		[EnumStringToDisplay ("Invoice TTC line")]
		[LineToPrintGrouping ()]
		InvoiceTTCLine=120,
		/// <summary>
		/// 130 to 132 split VAT by rate into a claim line, a plain line and a value line, all
		/// ungrouped.
		/// </summary>
		[EnumStringToDisplay ("Vat claim line / Vat rate")]
		[LineToPrintGrouping ()]
		VatClaimPerRate = 130,
		/// <summary>
		/// Middle member of the 130 block. Its label starts in lower case, and that text is shown
		/// as written.
		/// </summary>
		[EnumStringToDisplay ("vat line / Vat rate")]
		[LineToPrintGrouping ()]
		VatPerRate = 131,
		/// <summary>
		/// Value line per rate at 132. It closes the 130 block.
		/// </summary>
		[EnumStringToDisplay ("Vat value line / Vat rate")]
		[LineToPrintGrouping ()]
		VatValuePerRate = 132,
		/// <summary>
		/// At 140, the highest value declared so far. The next member, InvoiceVATLine, steps back
		/// to 21.
		/// </summary>
		[EnumStringToDisplay ("Custom fields line")]
		[LineToPrintGrouping ()]
		CustomFieldsLine = 140,
		/// <summary>
		/// The displayed label comes from EnumStringToDisplay. The JSON text still uses the member
		/// name, so label edits do not affect saved data.
		/// </summary>
		[EnumStringToDisplay ("Vat line")]
		[LineToPrintGrouping ()]
		InvoiceVATLine = 21,
		/// <summary>
		/// Numbering resumes at 150 after the 21 above. This intra-community line has an empty
		/// grouping.
		/// </summary>
		[EnumStringToDisplay ("Intra-community vat line")]
		[LineToPrintGrouping ()]
		IntraCommunityVATLine = 150,
		/// <summary>
		/// 160 and 161 both carry the mission set, so a category-in-mission line is offered under
		/// the same groupings as the per-category TTC lines at 81 to 83.
		/// </summary>
		[EnumStringToDisplay ("Category in mission line")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		CategoryInMissionLine = 160,
		/// <summary>
		/// The member name speaks of lines after grouping by category, while the label says
		/// analytic details per category. Both describe value 161, and only the name reaches JSON.
		/// </summary>
		[EnumStringToDisplay ("Analytic details line / Category")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		AnalyticDetailsLinesAfterGroupedByCategory = 161,
		/// <summary>
		/// HT base with analytic details at 170, ungrouped. The JSON text is this exact member
		/// name, so keep its capitalisation.
		/// </summary>
		[EnumStringToDisplay ("Base HT line with analytic details")]
		[LineToPrintGrouping ()]
		BaseHTLineWiThAnalyticLine = 170,
		/// <summary>
		/// 180 to 182 are the first, second and third analytic-by-category lines in a mission, each
		/// with the full mission set.
		/// </summary>
		[EnumStringToDisplay ("Analytic line / Category")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		AnalyticLineByCategoryInMission = 180,
		/// <summary>
		/// Second analytic-by-category line. Its flag list must stay identical to the ones at 180
		/// and 182.
		/// </summary>
		[EnumStringToDisplay ("Second Analytic line / Category")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		SecondAnalyticLineByCategoryInMission = 181,
		/// <summary>
		/// Third analytic-by-category line, closing the 180 block. Member 239 is a cost-account
		/// variant with the same set.
		/// </summary>
		[EnumStringToDisplay ("Third Analytic line / Category")]
		[LineToPrintGrouping (TypeToGroupBy.InvoicesTypesInMission 
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		ThirdAnalyticLineByCategoryInMission = 182,
		/// <summary>
		/// 190 to 192 cover the per-diem and tip kinds, all ungrouped. SecondPerdiemLine later
		/// takes 269.
		/// </summary>
		[EnumStringToDisplay ("Perdiem line")]
		[LineToPrintGrouping ()]
		PerdiemLine = 190,
		/// <summary>
		/// Tips extra line at 191. TipsLine itself sits at 212, not next to it.
		/// </summary>
		[EnumStringToDisplay ("Tips extra line")]
		[LineToPrintGrouping ()]
		TipsExtraLine = 191,
		/// <summary>
		/// Special tips line at 192. It closes the 190 block.
		/// </summary>
		[EnumStringToDisplay ("Special tips line")]
		[LineToPrintGrouping ()]
		SpecialTipsLine = 192,
		/// <summary>
		/// Mileage line at 200. From 210 onward every number up to 281 is used, one after another.
		/// </summary>
		[EnumStringToDisplay("Mileage line")]
		[LineToPrintGrouping()]
		InvoiceMileageLine = 200,
		/// <summary>
		/// Opens the run at 210, which continues without gaps to 281. The next unused number at the
		/// end of that run is 282.
		/// </summary>
		[EnumStringToDisplay("First header added to the mission line")]
		[LineToPrintGrouping()]
		MissionFirstAddedHeaderLine = 210,
		/// <summary>
		/// Splits TTC by guest alone. TTCPerRateGuest at 80 also splits by rate, and 265 and 268
		/// add analytic parts.
		/// </summary>
		[EnumStringToDisplay("TTC line / Guest")]
		[LineToPrintGrouping()]
		TTCPerGuest = 211,
		/// <summary>
		/// Tips line at 212, apart from the tip kinds at 191 and 192. Its grouping is empty.
		/// </summary>
		[EnumStringToDisplay("Tips line")]
		[LineToPrintGrouping()]
		TipsLine = 212,
		/// <summary>
		/// Uses the user grouping set rather than the mission one, although its label speaks of a
		/// claim line.
		/// </summary>
		[EnumStringToDisplay("Vat claim line / User")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		UserVATClaimLine = 213,
		/// <summary>
		/// HT line per mission. Other HT kinds sit at 3 for the invoice and at 238 for when a VAT
		/// claim line exists.
		/// </summary>
		[EnumStringToDisplay("HT line / mission")]
		[LineToPrintGrouping()]
		MissionHTLine = 214,
		/// <summary>
		/// Line for the pro-payment instrument, ungrouped. The mission set has separate pro-payment
		/// groupings, but this kind does not list them.
		/// </summary>
		[EnumStringToDisplay("Pro-payment instrument line")]
		[LineToPrintGrouping()]
		ProPaymentInstrumentLine = 215,
		/// <summary>
		/// Line for amounts that are not reimbursable, with an empty grouping.
		/// </summary>
		[EnumStringToDisplay("Not reimbursable line")]
		[LineToPrintGrouping()]
		NotReimbursableLine = 216,
		/// <summary>
		/// Flat-rate complement line for an invoice, with an empty grouping.
		/// </summary>
		[EnumStringToDisplay("Invoice flat rate in a complement line")]
		[LineToPrintGrouping()]
		InvoiceFlatRateComplement = 217,
		/// <summary>
		/// Uses the mission grouping set, like the other per-category kinds.
		/// </summary>
		[EnumStringToDisplay("Vat claim lin / Category")]
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		InvoiceVATClaimLineByCategory = 218,
		/// <summary>
		/// File header and footer kinds carry no grouping flags.
		/// </summary>
		[EnumStringToDisplay("File header line")]
		[LineToPrintGrouping()]
		FileHeaderLine = 219,
		/// <summary>
		/// Main file footer at 220. Further file footers are the separate members 234 and 266.
		/// </summary>
		[EnumStringToDisplay("File footer line")]
		[LineToPrintGrouping()]
		FileFooterLine = 220,
		/// <summary>
		/// Advance line at 221. LinkedAdvanceLine at 272 is a separate member.
		/// </summary>
		[EnumStringToDisplay("Advance line")]
		[LineToPrintGrouping()]
		AdvanceLine = 221,
		/// <summary>
		/// Carries the mission set. Its per-rate-and-vat-code variant at 253 has an empty grouping,
		/// so the two are offered under different groupings.
		/// </summary>
		[EnumStringToDisplay("Invoice line / Category")]
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		InvoiceLineByCategory = 222,
		/// <summary>
		/// Analytic line per mission, ungrouped, unlike the analytic-by-category lines at 180 to
		/// 182.
		/// </summary>
		[EnumStringToDisplay("Analytic line / Mission")]
		[LineToPrintGrouping()]
		MissionAnalyticLine = 223,
		/// <summary>
		/// Empty grouping, so this kind is not tied to any listed TypeToGroupBy value.
		/// </summary>
		[EnumStringToDisplay("Group line")]
		[LineToPrintGrouping()]
		GroupLine = 224,
		/// <summary>
		/// User header with the user set. Its per-rate-and-vat-code variant at 252 lists no
		/// grouping.
		/// </summary>
		[EnumStringToDisplay("User header line")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		UserHeaderLine = 225,
		/// <summary>
		/// Project external id line with the mission set. Its variant at 251 is ungrouped.
		/// </summary>
		[EnumStringToDisplay("Invoice project external id Line")]
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		InvoiceProjectExternalIdLine = 226,
		/// <summary>
		/// Uses the user set although its label begins with "Invoice line". Its variant at 250 is
		/// ungrouped.
		/// </summary>
		[EnumStringToDisplay("Invoice line / User")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		UserInvoiceLine = 227,
		/// <summary>
		/// First mission label line at 228. The second one is at 232.
		/// </summary>
		[EnumStringToDisplay("Mission label line")]
		[LineToPrintGrouping()]
		MissionLabelLine = 228,
		/// <summary>
		/// Category line with the mission set. Member 247 is its per-rate-and-vat-code variant with
		/// an empty grouping.
		/// </summary>
		[EnumStringToDisplay("Category line")]
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		CategoryInvoiceLine = 229,
		/// <summary>
		/// 230 and 231 are the first and second document date lines for a mission, both ungrouped.
		/// </summary>
		[EnumStringToDisplay("Mission first document date line")]
		[LineToPrintGrouping()]
		MissionFirstDocumentDateLine = 230,
		/// <summary>
		/// Second document date line, paired with 230.
		/// </summary>
		[EnumStringToDisplay("Mission second document date line")]
		[LineToPrintGrouping()]
		MissionSecondDocumentDateLine = 231,
		/// <summary>
		/// Second mission label line, paired with 228 and also ungrouped.
		/// </summary>
		[EnumStringToDisplay("Second mission label line")]
		[LineToPrintGrouping()]
		SecondMissionLabelLine = 232,
		/// <summary>
		/// Second user header with the user set. Member 248 is its ungrouped variant.
		/// </summary>
		[EnumStringToDisplay("Second user header line")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		SecondUserHeaderLine = 233,
		/// <summary>
		/// Follows the same empty-grouping rule as the other file-level lines.
		/// </summary>
		[EnumStringToDisplay("Second file footer line")]
		[LineToPrintGrouping()]
		SecondFileFooterLine = 234,
		/// <summary>
		/// The numbered file headers follow this naming: FileHeaderLine 219, this one at 235, third
		/// to sixth at 241 to 244, and seventh to ninth at 273 to 275.
		/// </summary>
		[EnumStringToDisplay("File header second line")]
		[LineToPrintGrouping()]
		FileHeaderSecondLine = 235,
		/// <summary>
		/// Per-category user line with the user set. Its guest, project and vat-rate refinements
		/// follow at 257 and from 259 to 261.
		/// </summary>
		[EnumStringToDisplay("User line / Category")]
		[LineToPrintGrouping(
			TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		UserLineByCategory = 236,
		/// <summary>
		/// The attribute order here is reversed relative to the members above. Attribute order has
		/// no effect, since each attribute is looked up by its type.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Total vat line / Vat rate and claim rate and vat account")]
		TotalVatPerRateAndClaimRateAndVatAccount = 237,
		/// <summary>
		/// HT line that applies when a VAT claim line exists, ungrouped, next to the claim-rate
		/// totals at 237.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("HT line if vat claim line")]
		InvoiceHTIfVATClaimLine = 238,
		/// <summary>
		/// Mission grouping set again, with the label after the grouping.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		[EnumStringToDisplay("Second analytic line / Cost account and mission")]
		SecondAnalyticLineByCostAccountInMission = 239,
		/// <summary>
		/// Single-purpose kind with an empty grouping. Its member name is also its JSON text, so
		/// keep it as written.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Special line for Elvoria")]
		SpecialLineForElvoria = 240,
		/// <summary>
		/// File header third line. 241 to 244 continue the header numbering started at 219 and 235.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("File header third line")]
		FileHeaderThirdLine = 241,
		/// <summary>
		/// File header fourth line, ungrouped like every file header.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("File header fourth line")]
		FileHeaderFourthLine = 242,
		/// <summary>
		/// File header fifth line.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("File header fifth line")]
		FileHeaderFifthLine = 243,
		/// <summary>
		/// File header sixth line. The next header, the seventh, sits at 273.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("File header sixth line")]
		FileHeaderSixthLine = 244,
		/// <summary>
		/// Mission grouping set. This is one of the few per-rate total kinds that carries
		/// groupings.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		[EnumStringToDisplay("Total vat line / Category and vat rate")]
		TotalVatByCategoryPerRate = 245,
		/// <summary>
		/// Opens the rate-and-vat-code family that runs from 246 to 254, every one of them
		/// ungrouped.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Toal vat line / Vat rate and vat code")]
		TotalVatPerRateAndVatCode = 246,
		/// <summary>
		/// From here the rate-and-vat-code variants use an empty grouping. This holds even where
		/// the base kind, such as CategoryInvoiceLine or UserLine, lists groupings.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Category Invoice Line / Vat rate and vat code")]
		CategoryInvoiceLinePerRateAndVatCode = 247,
		/// <summary>
		/// Variant of SecondUserHeaderLine (233), which carries the user set while this one carries
		/// none.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Second User Header Line / Vat rate and vat code")]
		SecondUserHeaderLinePerRateAndVatCode = 248,
		/// <summary>
		/// Variant of UserLine (10) split by rate and vat code, with an empty grouping.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("User Line / Vat rate and vat code")]
		UserLinePerRateAndVatCode = 249,
		/// <summary>
		/// Variant of UserInvoiceLine (227), ungrouped.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("User Invoice line / Vat rate and vat code")]
		UserInvoiceLinePerRateAndVatCode = 250,
		/// <summary>
		/// Variant of InvoiceProjectExternalIdLine (226). The base kind lists the mission set, but
		/// this one lists none.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Invoice ProjectExtrenalId line / Vat rate and vat code")]
		InvoiceProjectExternalIdLinePerRateAndVatCode = 251,
		/// <summary>
		/// Variant of UserHeaderLine (225), ungrouped.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("User Header line / Vat rate and vat code")]
		UserHeaderLinePerRateAndVatCode = 252,
		/// <summary>
		/// Variant of InvoiceLineByCategory (222), split by category, rate and vat code. The double
		/// space in the label is shown as written.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Invoice  line / Category, Vat rate and vat code")]
		InvoiceLineByCategoryPerRateAndVatCode = 253,
		/// <summary>
		/// Variant of CategoryInMissionLine (160). It closes the 246 to 254 family.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Category In Mission vat line / Vat rate and vat code")]
		CategoryInMissionLinePerRateAndVatCode = 254,
		/// <summary>
		/// Project line keyed by an extra data value, ungrouped.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Invoice Project line / ExtraData Value")]
		InvoiceProjectExtraDataLine = 255,
		/// <summary>
		/// User grouping set. The per-guest, per-category, per-project and per-vat-rate user kinds
		/// below all repeat it.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User Line / Guest")]
		UserLinePerGuest = 256,
		/// <summary>
		/// Per-category and per-guest user line with the user set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User line / Category / Guest")]
		UserLineByCategoryByGuest = 257,
		/// <summary>
		/// User line split by VAT rate, with the user set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User line / VatRate")]
		UserLinePerVatRate = 258,
		/// <summary>
		/// Per-category and per-project user line with the user set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User line / Catgeory / Project")]
		UserLineByCategoryByProject = 259,
		/// <summary>
		/// Analytical form of 259. The label differs only by its trailing "/ Analytical", and both
		/// carry the same user set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User line / Catgeory / Project / Analytical")]
		AnalyticalUserLineByCategoryByProject = 260,
		/// <summary>
		/// Per-category and per-vat-rate user line with the user set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("User line / Category / VatRate")]
		UserLineByCategoryByVatRate = 261,
		/// <summary>
		/// Carries the user grouping set although its label starts with "Invoice line".
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.UsersWithInvoices
			| TypeToGroupBy.AllUsers
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories
			| TypeToGroupBy.CostAccountInUser
			| TypeToGroupBy.AllUsersAndCoworkers
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay("Invoice line / Category / VatRate")]
		InvoiceLineByUserByCategoryByVatRate = 262,
		/// <summary>
		/// User line split by VAT account. It is the last member to carry the user set.
		/// </summary>
		[LineToPrintGrouping (TypeToGroupBy.UsersWithInvoices 
			| TypeToGroupBy.AllUsers 
			| TypeToGroupBy.AllUsersAndProjectsWithInvoices 
			| TypeToGroupBy.CostAccountsAndProjectInUser
			| TypeToGroupBy.UsersWithCategories 
			| TypeToGroupBy.CostAccountInUser 
			| TypeToGroupBy.AllUsersAndCoworkers 
			| TypeToGroupBy.ProjectsInUserAndCostAccount
			| TypeToGroupBy.UsersWithTransactions)]
		[EnumStringToDisplay ("User line / VatAccount")]
		UserLinePerVatAccount = 263,
		/// <summary>
		/// The label names only the VAT account, while the member name also names project and cost.
		/// Display and JSON therefore show different detail. The grouping is empty.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Base HT line / Vat account")]
		BaseHTPerProjectPerCostAndVatAccount = 264,
		/// <summary>
		/// Analytic TTC line per guest. It has an empty grouping, unlike the analytic per-category
		/// TTC at 82.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Analytic TTC line / Guest")]
		TTCPerGuestAnalytique = 265,
		/// <summary>
		/// Per-category file footer. Splitting by category does not bring in the mission set here.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("File footer Line / Category")]
		FileFooterLineByCategory = 266,
		/// <summary>
		/// Line per vehicle, ungrouped.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Line by Vehicle")]
		VehicleLine = 267,
		/// <summary>
		/// Per-guest TTC with an analytic line, ungrouped, next to 265.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("TTC line / Guest With analytic line")]
		TTCPerGuestWithAnalytiqueLine = 268,
		/// <summary>
		/// Second per-diem line, paired with PerdiemLine at 190.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Second Perdiem line")]
		SecondPerdiemLine = 269,
		/// <summary>
		/// Extra lines per invoice, ungrouped. The per-mission counterpart is MissionExtraLines at
		/// 31.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Invoice Extra Lines")]
		InvoiceExtraLines = 270,
		/// <summary>
		/// The label reads as a per-file total. Like the other totals, it lists no grouping.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Total invoices vat line / Vat rate")]
		TotalVatPerRateInFile = 271,
		/// <summary>
		/// Advance line linked to something else, separate from the plain AdvanceLine at 221.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("Linked Advance Line")]
		LinkedAdvanceLine = 272,
		/// <summary>
		/// File header seventh line. 273 to 275 continue the headers after the sixth at 244.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("File header seventh line")]
		FileHeaderSeventhLine = 273,
		/// <summary>
		/// File header eighth line.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("File header eighth line")]
		FileHeaderEighthLine = 274,
		/// <summary>
		/// File header ninth line, the last file header kind.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay ("File header ninth line")]
		FileHeaderNinthLine = 275,
		/// <summary>
		/// Mission grouping set on a kind that splits by coworker.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.InvoicesTypesInMission
			| TypeToGroupBy.InvoicesTypesAndCostAccountsInMission
			| TypeToGroupBy.InvoicesTypesAndCategoriesInMission
			| TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission
			| TypeToGroupBy.MissionWithProPaymentAndCostAccount
			| TypeToGroupBy.MissionWithProPaymentAndCategory
			| TypeToGroupBy.CategoriesInMission
			| TypeToGroupBy.CostAccountsInMission
			| TypeToGroupBy.CostAccountsAndReimbursementStateInMission
			| TypeToGroupBy.MonthYearCostAccountProjectInMission
			| TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission
			| TypeToGroupBy.ProjectsWithCostAccount
			| TypeToGroupBy.ReimbursementStateInMission
			| TypeToGroupBy.ProjectsWithCostAccountInMission
			| TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission)]
		[EnumStringToDisplay ("line per category per internal guests and user")]
		TTCPerCategoryPerCoworker = 276,
		/// <summary>
		/// The ExportCachesToGet flags are positional. Each true or false is matched to a
		/// constructor parameter by its place, not its name. Adding, removing or reordering a
		/// parameter shifts every flag in all three uses, so they must be edited together. Here the
		/// first two positions and two near the end are set.
		/// </summary>
		[LineToPrintGrouping(TypeToGroupBy.MissionsWithInvoices)]
		[EnumStringToDisplay("All invoices and bookings linked to the mission order")]
		[ExportCachesToGet(true, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true, true, false, false, false)]
		InvoicesAndBookingsOfMissionOrder = 277,
		/// <summary>
		/// Plain transaction lines give an empty grouping. Only the with-fees variants below name
		/// AllTransactions and request caches.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Transaction line")]
		TransactionLine = 278,
		/// <summary>
		/// Second plain transaction line. It has no grouping and no cache list, while its with-fees
		/// counterpart at 281 has both.
		/// </summary>
		[LineToPrintGrouping()]
		[EnumStringToDisplay("Transaction second line")]
		TransactionSecondLine = 279,
		/// <summary>
		/// Same positional flag list as above: the first two positions are on, plus one position
		/// about two thirds of the way through. Count carefully when changing it, because a flag
		/// one place off silently asks for a different cache.
		/// </summary>
		[ExportCachesToGet(true, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false)]
		[LineToPrintGrouping(TypeToGroupBy.AllTransactions)]
		[EnumStringToDisplay("Transaction with fees line")]
		TransactionWithFeesLine = 280,
		/// <summary>
		/// Same positional flag list: the first two positions are on, plus one next to the end.
		/// This differs from the first transaction-with-fees kind only in that last flag, so the
		/// two lines load different extra data.
		/// </summary>
		[ExportCachesToGet(true, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true, false)]
		[LineToPrintGrouping(TypeToGroupBy.AllTransactions)]
		[EnumStringToDisplay("Transaction with fees second line")]
		TransactionWithFeesSecondLine = 281
	}
}
