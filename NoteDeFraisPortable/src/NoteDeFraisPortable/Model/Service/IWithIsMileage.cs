/*
 * Lets an object report whether it counts as mileage.
 */
namespace NoteDeFraisPortable.Model.Service
{

	public interface IWithIsMileage
	{
		bool IsMileage();
	}
}
