/*
 * Workflow failure reasons, with Unknown at zero as the fallback.
 */
namespace NoteDeFraisPortable
{
	public enum WorkflowExceptionType
	{
		Unknown = 0,
		InvalidValidatorsInput = 1,
	}
}
