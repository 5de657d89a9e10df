/*
 * Reads and writes a nullable attached-file count and gives the id used for attachment events.
 */
using System;

namespace NoteDeFraisPortable.Model.Service
{
	public interface IWithAttachedFiles
	{
		int? GetAttachedFilesCount();

		void SetAttachedFilesCount(int? attachedFilesCount);

		Guid GetElementIdForAttachementEvent();
	}
}
