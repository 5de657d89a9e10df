
/*
 * Kinds of extra data element, numbered implicitly from SimpleKey at 0.
 */
namespace Bratera.Service.Common
{
	public enum ExtraDataElementType
	{
		SimpleKey,
		VehicleType,
		ProjectRef
	}
}
