/*
 * Lets an object report whether it counts as an advance.
 */
namespace NoteDeFraisPortable.Model.Service
{

	public interface IWithIsAdvance
	{
		bool IsAdvance();
	}
}
