/*
 * Lets an object report whether it counts as a per diem.
 */
namespace NoteDeFraisPortable.Model.Service
{
	public interface IWithIsPerdiem
	{
		bool IsPerdiem();
	}
}
