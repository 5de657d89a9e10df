/*
 * Provides a fixed set of lowercase category keys through ICategoriesProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Bratera.Common.Categories;

namespace NoteDeFraisPortable.Model
{
	public class PrimitiveCategoriesProvider : ICategoriesProvider
	{
		private static readonly List<string> PrimitiveCategoriesForService = new List<string>
		{
			"food",
			"cafe",
			"restaurant",
			"bar",
			"train",
			"bus",
			"metro",
			"taxi",
			"flight",
			"toll",
			"car",
			"rentalcar",
			"parking",
			"hotel",
			"lodging",
			"phone",
			"entertainment",
			"movies",
			"bowling",
			"concert",
			"services",
			"equipment",
			"supplies",
			"misc",
			"fuel",
			"fueldiesel",
			"water",
			"gas",
			"net",
			"power",
			"rent",
			"books",
			"conference",
			"admin",
			"post",
			"fuelgpl",
			"travelbookingfee",
			"perdiem",
			"flatrate",
			"health",
			"boat",
			"bank",
			"bike",
		};
		/// <summary>
		/// Returns the shared static list itself, typed as read-only.
		/// </summary>
		public IReadOnlyList<string> GetAllCategories()
		{
			return PrimitiveCategoriesForService;
		}
		/// <summary>
		/// The input is lowercased before a linear lookup, so "Hotel" matches "hotel". Null is
		/// rejected without throwing.
		/// </summary>
		public bool IsKnownCategory(string category)
		{
			return category != null && PrimitiveCategoriesForService.Contains(category.ToLowerInvariant());
		}
	}
}
