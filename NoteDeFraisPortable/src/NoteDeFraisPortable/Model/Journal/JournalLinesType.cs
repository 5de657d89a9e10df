/*
 * Kinds of journal line, numbered from 1, so the default zero value matches no named member.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Journal
{
	public enum JournalLinesType
	{
		[EnumMember]Invoice = 1,
		[EnumMember] Advance = 2,
		[EnumMember] Subscription = 3,
		[EnumMember] Balance = 4

	}
}
