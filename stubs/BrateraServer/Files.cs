// Stand-in for the product's server storage of receipts and attached files: a receipt picture is kept under its
// expense's id (image/add, image/, image/delete), an attached file under a new file id with its metadata (file/add,
// attachedFile/add, vehicle/addFile, files/, attachedFiles/, vehicle/files/, attachedFile/, attachedFile/delete). The
// bytes live in the state directory's files/ (a picture the data file gives, in its Content), the metadata as Items
// ("Image", "AttachedFile").
// Nothing is recognised or converted: a PDF asked for as a preview picture comes back as it was sent.
using System;
using System.Linq;
using System.Text;
using Bratera.Service;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    /// <summary>What the server keeps of a receipt picture besides its bytes: what AddImage said of it.</summary>
    public sealed class ImageData
    {
        public Guid ImageId;
        public string FileType;
        public string ImageName;
        public Guid? MissionId;
        public string PhotoSource;
        /// <summary>The bytes of a picture the data file gives (none in files/).</summary>
        public byte[] Content;
    }

    public sealed partial class Server
    {
        /// <summary>AddImage: the picture as the body; the client reads "True" or "False".</summary>
        [Endpoint("image/add")]
        private object AddImage(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            if (!Guid.TryParse(call["imageId"], out var imageId) || call.Body.Length == 0)
                return Bool(false);
            var held = Store.Find("Image", imageId.ToString());
            if (held != null && held.CompanyId != user.CompanyId)
                return Bool(false);
            KeepImage(user, imageId, call.Body, new ImageData
            {
                ImageId = imageId,
                FileType = NullIfEmpty(call["fileType"]),
                ImageName = NullIfEmpty(call["imageName"]),
                MissionId = Guid.TryParse(call["missionId"], out var missionId) ? missionId : (Guid?)null,
                PhotoSource = NullIfEmpty(call["photoSource"])
            });
            return Bool(true);
        }

        /// <summary>GetImage: the picture's bytes; not found when the server holds none.</summary>
        [Endpoint("image")]
        [Endpoint("image/worm")]
        private object GetImage(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var held = Store.Find("Image", call["imageId"] ?? string.Empty);
            var bytes = held == null || held.Deleted || held.CompanyId != user.CompanyId ? null : Store.ReadFile(ImageFile(held.Id)) ?? held.As<ImageData>().Content;
            return bytes == null ? Answer.NotFound() : Answer.Bytes(bytes, ContentTypeOf(held.As<ImageData>().FileType));
        }

        /// <summary>DeleteImage: "True" when the picture was held and is dropped.</summary>
        [Endpoint("image/delete")]
        private object DeleteImage(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var held = Store.Find("Image", call["imageId"] ?? string.Empty);
            if (held == null || held.Deleted || held.CompanyId != user.CompanyId)
                return Bool(false);
            Store.Put("Image", held.Id, held.CompanyId, held.UserId, null, deleted: true);
            Store.DeleteFile(ImageFile(held.Id));
            return Bool(true);
        }

        /// <summary>AddInvoiceAttachedFile (invoiceId), AddAttachedFile (elementId) and AddVehicleAttachedFile (vehicleId): the file as the body.</summary>
        [Endpoint("file/add")]
        [Endpoint("attachedFile/add")]
        [Endpoint("vehicle/addFile")]
        private object AddAttachedFile(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<AddAttachedFileResponse>(ResultCodeEnum.NotAllowed, "No live session.");
            if (!Guid.TryParse(call["invoiceId"] ?? call["elementId"] ?? call["vehicleId"], out var elementId))
                return Fail<AddAttachedFileResponse>(ResultCodeEnum.InvalidArgument, "No element to attach the file to.");
            if (call.Body.Length == 0)
                return Fail<AddAttachedFileResponse>(ResultCodeEnum.InvalidArgument, "The file is empty.");
            var name = NullIfEmpty(call["fileName"]) ?? "file";
            var file = new BlobMetadata(elementId + "/" + Guid.NewGuid(), name, call.Body.Length,
                Enum.TryParse<PhotoSource>(call["photoSource"], true, out var source) ? source : (PhotoSource?)null, null);
            Store.SaveFile(AttachedFile(file.FileId), call.Body);
            Store.Put("AttachedFile", file.FileId.ToString(), user.CompanyId, user.Id, file);
            return new AddAttachedFileResponse(ResultCodeEnum.Success, string.Empty, file.FileId);
        }

        /// <summary>GetInvoiceAttachedFiles (invoiceId), GetAttachedFiles (elementId) and GetVehicleAttachedFiles (vehicleId): the files' metadata.</summary>
        [Endpoint("files")]
        [Endpoint("attachedFiles")]
        [Endpoint("vehicle/files")]
        private object GetAttachedFiles(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<GetAttachedFilesMetadataResponse>(ResultCodeEnum.NotAllowed, "No live session.");
            if (!Guid.TryParse(call["invoiceId"] ?? call["elementId"] ?? call["vehicleId"], out var elementId))
                return Fail<GetAttachedFilesMetadataResponse>(ResultCodeEnum.InvalidArgument, "No element given.");
            var files = Store.Items
                .Where(item => item.Kind == "AttachedFile" && !item.Deleted && item.CompanyId == user.CompanyId)
                .Select(item => item.As<BlobMetadata>())
                .Where(file => file.ObjectId == elementId)
                .ToList();
            return new GetAttachedFilesMetadataResponse(ResultCodeEnum.Success, string.Empty, files);
        }

        /// <summary>GetAttachedFile: the file's bytes; not found when the server holds none.</summary>
        [Endpoint("attachedFile")]
        private object GetAttachedFile(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var file = HeldFile(call, user);
            var bytes = file == null ? null : Store.ReadFile(AttachedFile(file.FileId));
            return bytes == null ? Answer.NotFound() : Answer.Bytes(bytes, ContentTypeOf(file.Extension));
        }

        /// <summary>DeleteAttachedFile (sent as DELETE).</summary>
        [Endpoint("attachedFile/delete")]
        private object DeleteAttachedFile(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<DeleteAttachedFileResponse>(ResultCodeEnum.NotAllowed, "No live session.");
            var file = HeldFile(call, user);
            if (file == null)
                return Fail<DeleteAttachedFileResponse>(ResultCodeEnum.NotFound, "No such file.");
            var held = Store.Find("AttachedFile", file.FileId.ToString());
            Store.Put("AttachedFile", held.Id, held.CompanyId, held.UserId, null, deleted: true);
            Store.DeleteFile(AttachedFile(file.FileId));
            return new DeleteAttachedFileResponse(ResultCodeEnum.Success, $"File {file.Name} deleted.");
        }

        /// <summary>Keeps (or replaces) the receipt picture of that id.</summary>
        private void KeepImage(Account user, Guid imageId, byte[] bytes, ImageData data)
        {
            Store.SaveFile(ImageFile(imageId.ToString()), bytes);
            Store.Put("Image", imageId.ToString(), user.CompanyId, user.Id, data);
        }

        /// <summary>The live attached file given by elementId and fileId, of the user's company.</summary>
        private BlobMetadata HeldFile(Call call, Account user)
        {
            var held = Store.Find("AttachedFile", call["fileId"] ?? string.Empty);
            if (held == null || held.Deleted || held.CompanyId != user.CompanyId)
                return null;
            var file = held.As<BlobMetadata>();
            return Guid.TryParse(call["elementId"] ?? call["invoiceId"], out var elementId) && file.ObjectId == elementId ? file : null;
        }

        private static string ImageFile(string imageId) => "image-" + imageId.ToLowerInvariant();

        private static string AttachedFile(Guid fileId) => "file-" + fileId.ToString();

        private static Answer Bool(bool value) => Answer.Bytes(Encoding.UTF8.GetBytes(value ? "True" : "False"), "text/plain");

        private static string NullIfEmpty(string value) => string.IsNullOrWhiteSpace(value) ? null : value;

        private static string ContentTypeOf(string fileType)
        {
            switch ((fileType ?? string.Empty).Trim('.').ToLowerInvariant())
            {
                case "pdf": return "application/pdf";
                case "png": return "image/png";
                case "jpg":
                case "jpeg": return "image/jpeg";
                default: return "application/octet-stream";
            }
        }
    }
}
