/*
 * Asynchronous attached-file contract keyed by the owning object's Guid. It fetches, adds and
 * deletes files, keeps a file count, and returns queued upload requests, each paired with a long.
 * Add, get and delete take a new-item flag that IsNewItem can supply.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace NoteDeFraisPortable.Helpers
{
	public interface IAttachedFilesManager
	{
		bool IsNewItem(Guid objectId);

		Task<BaseResponse> GetAttachedFile(Guid objectId, string objectType, Guid fileId, string fileNameWithExtension, bool objectIsNewItem = false);

		void SetAttachedFilesCount(int attachedFilesCount);

		Task<DeleteAttachedFileResponse> DeleteAttachedFile(Guid objectId, Guid fileId, bool objectIsNewItem);

		Task<AddAttachedFileResponse> AddAttachedFile(Guid objectId, Stream attachedFile, string fileName, PhotoSource? attachedFileSource, bool objectIsNewItem = false);

		Task<Dictionary<AttachedFileUploadRequest, long>> GetAttachedFilesFromQueueAndSetCount(Guid objectId);
	}
}
