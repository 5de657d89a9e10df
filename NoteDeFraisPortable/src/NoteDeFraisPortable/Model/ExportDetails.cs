/*
 * Carries the number of invoices and missions involved in an export, serialized both as a data
 * contract and through Json.NET.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExportDetails
  {
    /// <summary>
    /// Json.NET builds instances through this empty constructor, then fills both counts through
    /// their setters.
    /// </summary>
    [JsonConstructor]
    public ExportDetails()
    {
    }
    public ExportDetails(int invoicesCount, int missionsCount)
    {
      InvoicesCount = invoicesCount;
      MissionsCount = missionsCount;
    }
    [DataMember]
    public int InvoicesCount { get; set; }
    [DataMember]
    public int MissionsCount { get; set; }
  }
}
