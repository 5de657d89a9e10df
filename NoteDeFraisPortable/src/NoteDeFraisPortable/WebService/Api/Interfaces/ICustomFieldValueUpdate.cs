/*
 * Internal update for a custom field value. Tags to add and tags to remove come as two separate
 * string lists, alongside the value fields and an optional use type.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

internal interface ICustomFieldValueUpdate
{
	string Name { get; set; }
	string Value { get; set; }
	bool IsActive { get; set; }
	DateTime? StartDate { get; set; }
	DateTime? EndDate { get; set; }
	DropDownUseType? CustomFieldValueUseType { get; set; }

	List<string> TagsToAssign { get; set; }
	List<string> TagsToUnassign { get; set; }
}
