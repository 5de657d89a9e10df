/*
 * Adapts an IViewModel to IAttachedFilesManager for one item type T, forwarding each attachment
 * call with T as the generic argument so the view model can pick the matching store. Attachment
 * counts are not kept on the instance but written to static counters on ViewModel, so every
 * manager with the same T shares and overwrites the same count.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Bratera.Service;

namespace NoteDeFraisPortable.Helpers
{
	public class AttachedFilesManager<T> : IAttachedFilesManager where T : class, new()
	{
		private readonly IViewModel model;

		public AttachedFilesManager(IViewModel model)
		{
			this.model = model;
		}

		public Task<BaseResponse> GetAttachedFile(Guid objectId, string objectType, Guid fileId, string fileNameWithExtension, bool objectIsNewItem = false)
		{
			return model.GetAttachedFile<T>(objectId, fileId, fileNameWithExtension, objectIsNewItem);
		}

		public bool IsNewItem(Guid objectId)
		{
			return model.IsNewItem<T>(objectId);
		}

		public void SetAttachedFilesCount(int attachedFilesCount)
		{
			// Only Invoice, Vehicle, Mission and VirtualCard have a counter; for any other T the
			// count is silently dropped.
			if (typeof(T) == typeof(Invoice))
			{
                ViewModel.InvoiceAttachedFilesCount = attachedFilesCount;
			}
            else if (typeof(T) == typeof(Vehicle))
            {
                ViewModel.VehicleAttachedFilesCount = attachedFilesCount;
            }
            else if (typeof(T) == typeof(Mission))
            {
                ViewModel.MissionAttachedFilesCount = attachedFilesCount;
            }
            else if (typeof(T) == typeof(VirtualCard))
            {
                ViewModel.VirtualCardAttachedFilesCount = attachedFilesCount;
            }
        }

		public Task<DeleteAttachedFileResponse> DeleteAttachedFile(Guid objectId, Guid fileId, bool objectIsNewItem)
		{
			return model.DeleteAttachedFile<T>(objectId, fileId, objectIsNewItem);
		}

		public Task<AddAttachedFileResponse> AddAttachedFile(Guid objectId, Stream attachedFile, string fileName, PhotoSource? attachedFileSource, bool objectIsNewItem = false)
		{
			// The flag placed before objectIsNewItem is fixed to false for every add made through
			// this manager.
			return model.AddAttachedFile<T>(objectId, attachedFile, fileName, attachedFileSource, false, objectIsNewItem);
		}

		public async Task<Dictionary<AttachedFileUploadRequest, long>> GetAttachedFilesFromQueueAndSetCount(Guid objectId)
		{
			var attachedFilesFromQueue = await model.GetInvoiceAttachedFilesSizeByName(objectId);
			// A null dictionary from the model counts as zero files; the dictionary itself, null
			// or not, is returned unchanged.
			this.SetAttachedFilesCount(attachedFilesFromQueue?.Count ?? 0);

			return attachedFilesFromQueue;
		}
	}
}
