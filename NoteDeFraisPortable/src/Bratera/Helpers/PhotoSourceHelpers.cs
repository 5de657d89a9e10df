/*
 * Adds an extension telling whether a PhotoSource is one of three mobile sources.
 */
using NoteDeFraisPortable.Model;

namespace Bratera.Helpers
{
	public static class PhotoSourceHelpers
	{
		/// <summary>
		/// Only MobileCamera, MobileGallery and MobileFolder give true; any other value gives
		/// false.
		/// </summary>
		public static bool IsPhotoSourceMobile(this PhotoSource photoSource) =>
			photoSource switch
			{
				PhotoSource.MobileCamera => true,
				PhotoSource.MobileGallery => true,
				_ => photoSource == PhotoSource.MobileFolder
			};
	}
}
