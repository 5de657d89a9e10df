/*
 * Reasons a tag assignment fails, with Unknown at zero.
 */
namespace NoteDeFraisPortable
{
	public enum TagAssignmentExceptionType
	{
		Unknown = 0,
		RestrictionTagAccess = 1,
		UserRole = 2,
	}
}
