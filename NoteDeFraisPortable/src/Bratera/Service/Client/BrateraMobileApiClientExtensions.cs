/*
 * Extension methods on IBrateraMobileApiClient for the files attached to an invoice: each builds a
 * relative "v1/invoices/{invoiceId}/attachedFiles" URL and hands it to one of the client's
 * CallGET, CallPOST or CallDELETE helpers. The URLs are formatted with the invariant culture, so a
 * bool renders as "True" or "False" and an enum as its member name. A null nullable argument is
 * formatted as an empty string, so userFunction = null gives "userFunction=" with no value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

#pragma warning disable 1591



namespace Bratera.Service.Client
{
  public static class BrateraMobileApiClientExtensions
  {
    public static Task<Stream> GetInvoiceAttachedFileV1(
      this IBrateraMobileApiClient client, 
      Guid invoiceId, 
      Guid fileId)
    {
      // Returns the raw file content as a stream rather than a deserialized response.
      return client.CallGETStreamSafe(
        string.Format(CultureInfo.InvariantCulture, "v1/invoices/{0}/attachedFiles/{1}?isCallerMobile=true", invoiceId, fileId));
    }

    /// <summary>
    /// Uploads the stream as the request body with a three-minute timeout. For example, isEncrypted
    /// = true and photoSource = null give "isEncrypted=True&amp;photoSource=&amp;...".
    /// </summary>
    public static Task<NoteDeFraisPortable.WebService.AddAttachedFileResponse> AddInvoiceAttachedFileV1(
      this IBrateraMobileApiClient client, 
      Guid invoiceId, 
      Stream fileContent, 
      string fileName, 
      PhotoSource? photoSource, 
      bool isEncrypted,
      string softwareVersionName = null,
      UserFunction? userFunction = null)
    {
      // fileName is escaped before it is put into the query string.
      return client.CallPOSTSafe<NoteDeFraisPortable.WebService.AddAttachedFileResponse, Stream>(
        string.Format(CultureInfo.InvariantCulture,
          "v1/invoices/{0}/attachedFiles?isEncrypted={1}&photoSource={2}&fileName={3}&softwareVersionName={4}&userFunction={5}",
          invoiceId, isEncrypted, photoSource, fileName == null ? null : Uri.EscapeDataString(fileName), softwareVersionName, userFunction),
        fileContent,
        TimeSpan.FromMinutes(3));
    }

    public static Task<NoteDeFraisPortable.WebService.GetAttachedFilesMetadataResponse> GetInvoiceAttachedFilesV1(
      this IBrateraMobileApiClient client,
      Guid invoiceId, 
      bool filterOnAttachedFilesWithSourceMobile = false)
    {
      // A value from RandomEncryptedNumberGenerator is placed in the "i" parameter on every call.
      // filterOnAttachedFilesWithSourceMobile defaults to false and is always sent.
      return client.CallGETSafe<NoteDeFraisPortable.WebService.GetAttachedFilesMetadataResponse>(
        string.Format(CultureInfo.InvariantCulture,
          "v1/invoices/{0}/attachedFiles?i={1}&filterOnAttachedFilesWithSourceMobile={2}&isCallerMobile=true",
          invoiceId, RandomNumberGeneratorExtensions.RandomEncryptedNumberGenerator(), filterOnAttachedFilesWithSourceMobile));
    }

    public static Task<DeleteAttachedFileResponse> DeleteInvoiceAttachedFileV1(
      this IBrateraMobileApiClient client, 
      Guid invoiceId, 
      Guid fileId,
      UserFunction? userFunction = null)
    {
      // userFunction is the only optional parameter, and it is sent empty when null.
      return client.CallDELETESafe<DeleteAttachedFileResponse>(
        string.Format(CultureInfo.InvariantCulture, "v1/invoices/{0}/attachedFiles/{1}?userFunction={2}", invoiceId, fileId, userFunction));
    }

  }
}
