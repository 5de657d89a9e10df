/*
 * Decides whether a user's payment identifiers match a set of tags, and picks tag ids to assign
 * from group names and a payment id. GetPayIdsDict turns an object's six PayId properties into a
 * type-to-value dictionary. MergePayIdsDict folds many such dictionaries into per-type sets, and
 * the dictionary overload of IsMatched checks any user value against the set for its type. The
 * list overload builds that merged set from the tags' definitions before delegating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;

namespace Bratera.Helpers
{
	public static class TagsHelpers
	{
		/// <summary>
		/// An empty tag list matches everyone. If any tag has a null DefinitionStr and either no
		/// exclusion list is given or some such tag falls outside it, the result is a match without
		/// reading pay ids. Otherwise a non-empty userPayIds is needed.
		/// </summary>
		public static bool IsMatched(Dictionary<PayIdType, string> userPayIds, List<Tag> tagsToMatch, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag = null)
		{
			if (tagsToMatch.IsNullOrEmpty())
				return true;

			//Categories, which are tags of type Group
			var groupsToMatch = tagsToMatch.Where(t => t.DefinitionStr == null).ToList();

			//if there are only simple tags, no need to compute group
			if (!groupsToMatch.IsNullOrEmpty() && (groupsExceptUserGroupsBasedOnSimpleTag.IsNullOrEmpty() || !groupsToMatch.Except(groupsExceptUserGroupsBasedOnSimpleTag).IsNullOrEmpty()))
				return true;

			//TagsUserDefinitionStr contains the payId of the card account, if the AssignNonMatchedTags is source of the movement
            if (userPayIds.IsNullOrEmpty())
                return false;

			var tagsDefinitionsDic = MergePayIdsDict(tagsToMatch.Select(t => t.GetTagDefinitions()));
			return IsMatched(userPayIds, tagsDefinitionsDic);

		}

        /// <summary>
        /// Returns true on the first user entry whose type exists in the dictionary and whose value
        /// is in that type's set.
        /// </summary>
        public static bool IsMatched(Dictionary<PayIdType, string> userPayIds, Dictionary<PayIdType, HashSet<string>> tagsDefinitionsDic)
		{
			foreach (var kvp in userPayIds)
			{
				var cardDef = kvp.Key;
				var payId = kvp.Value;
				if (tagsDefinitionsDic.ContainsKey(cardDef) && tagsDefinitionsDic[cardDef].Contains(payId))
					return true;
			}
			return false;
		}

		public static Dictionary<PayIdType, HashSet<String>> MergePayIdsDict(IEnumerable<Dictionary<PayIdType, string>> paydIdsDicts)
		{
			var dicOfMergedPayIds = new Dictionary<PayIdType, HashSet<string>>();

			if (paydIdsDicts.IsNullOrEmpty())
				return dicOfMergedPayIds;

			foreach (var paydIdsDict in paydIdsDicts)
			{
				if (paydIdsDict.IsNullOrEmpty())
					continue;
				foreach (var kvp in paydIdsDict)
				{
					// Sets use OrdinalIgnoreCase, so "AB12" and "ab12" under one type merge into
					// one entry.
					if (!dicOfMergedPayIds.ContainsKey(kvp.Key))
						dicOfMergedPayIds.Add(kvp.Key, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
					dicOfMergedPayIds[kvp.Key].Add(kvp.Value);
				}
			}

			return dicOfMergedPayIds;
		}

		public static Dictionary<PayIdType, string> GetPayIdsDict(this IWithPayIds objectWithPayIds)
		{
			if (objectWithPayIds == null)
				return null;
			var dicOfPayIds = new Dictionary<PayIdType, string>();
			var payIdsArray = new[]
			{
				objectWithPayIds.PayId,
				objectWithPayIds.PayId2,
				objectWithPayIds.PayId3,
				objectWithPayIds.PayId4,
				objectWithPayIds.PayId5,
				objectWithPayIds.PayId6,
			};
			// With i = 1 the name is "PayId", and with i = 3 it is "PayId3". Enum.Parse throws if
			// PayIdType lacks a member with that exact name. Empty values add no entry.
			for (int i = 1; i <= 6; i++)
			{
				var columnNameStr = "PayId";
				if (i > 1)
					columnNameStr += i;
				var tagDef = (PayIdType)Enum.Parse(typeof(PayIdType), columnNameStr);
				var payId = payIdsArray[i - 1];
				if (!string.IsNullOrEmpty(payId))
					dicOfPayIds.Add(tagDef, payId);
			}
			return dicOfPayIds;
		}

		/// <summary>
		/// Returns non-simple tags whose name is in groups, plus tags whose PayId definition equals
		/// payId2 ignoring case. Duplicates are kept.
		/// </summary>
		public static IEnumerable<Guid> GetExistingTagsIdsToAssign(List<Tag> allTagsInCompany, string payId2, IEnumerable<string> groups)
        {
            var tagsIdsByNameIfInGroups = allTagsInCompany
                .Where(t => !groups.IsNullOrEmpty()
                         && groups.Contains(t.Name, StringComparer.OrdinalIgnoreCase) && t.TagType != TagTypeEnum.SimpleTag)
                 ?.Select(tag => tag.Id);

            var tagsIdsBypayId2 = allTagsInCompany
                .Where(tag => !tag.GetTagDefinitions().IsNullOrEmpty()
                           && tag.GetTagDefinitions().TryGetValue(PayIdType.PayId, out var tagPayId)
                           && !string.IsNullOrWhiteSpace(tagPayId)
                           && !payId2.IsNullOrEmpty() && tagPayId.Equals(payId2, StringComparison.OrdinalIgnoreCase))
                ?.Select(t => t.Id);

            if (!tagsIdsBypayId2.IsNullOrEmpty())
            {
                tagsIdsByNameIfInGroups = tagsIdsByNameIfInGroups.IsNullOrEmpty() ? tagsIdsBypayId2 : tagsIdsByNameIfInGroups.Concat(tagsIdsBypayId2);

            }

            return tagsIdsByNameIfInGroups;
        }
	}
}
