/*
 * Custom field value extended with tags, a read-only flag and the users it is assigned to. The
 * users' mails and pay ids are exposed as comma-joined export and import columns. Instances are
 * built by copying a plain value, optionally with its user assignments, or by merging a drop-down
 * value with its user-project details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Integrations.Imports;


namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExtendedCustomFieldValue : CustomFieldValue, IReadOnly
  {
    public ExtendedCustomFieldValue() : base()
    {
    }

    /// <summary>
    /// A call with a single argument binds here rather than to the next overload, whose list
    /// parameter is optional.
    /// </summary>
    public ExtendedCustomFieldValue(CustomFieldValue customFieldValue) : base()
    {
      this.MemberwiseUpdateUsing(customFieldValue);
    }

    public ExtendedCustomFieldValue(CustomFieldValue customFieldValue, List<Tuple<UserProjectInDb,UserAndLogin>> affectedUsersAndUsersProjects = null) : base()
    {
      this.MemberwiseUpdateUsing(customFieldValue);
      AffectedUsersAndUsersProjects = affectedUsersAndUsersProjects;
    }

    public ExtendedCustomFieldValue(Tuple<CustomFieldValue, UserProjectInDb, UserAndLogin, UserAndLogin> dropDownValueWithDetails, bool mergeWithUserProjects) : base()
    {
      // Fills this instance from the tuple through the MergeDropDownValueWithUsersProjects
      // extension, passing mergeWithUserProjects through unchanged.
      this.MergeDropDownValueWithUsersProjects(dropDownValueWithDetails, mergeWithUserProjects);
    }

    [DataMember(EmitDefaultValue = false, IsRequired = false)]
    [ColumnSettings(ImportColumnType.StringArray, false, false, ",", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.Tags", new[] { "Groups" }, DescriptionKey = "GenExport.CustomFieldValue.Groups.Description")]
    [ExportableProperty("Integration.Object.Tags", 8)]
    public List<Tag> Tags { get; set; }

    [DataMember(IsRequired = false)]
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Pairs of user project and user; AffectedUsersMails and AffectedUsersPayIds read only the
    /// user half of each pair.
    /// </summary>
    public List<Tuple<UserProjectInDb, UserAndLogin>> AffectedUsersAndUsersProjects { get; set; }

    [ColumnSettings(ImportColumnType.StringArray, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Project.AffectedUsersMails", new[] { "AffectedUsersMails" }, DescriptionKey = "GenExport.Project.AffectedUsersMails.Description")]
    [ExportableProperty("Integration.Project.AffectedUsersMails", 9)]
    public string AffectedUsersMails
    {
      get
      {
        // A null or empty list gives null, while a non-empty list whose entries all lack a mail
        // gives an empty string.
        if (AffectedUsersAndUsersProjects.IsNullOrEmpty())
          return null;

        var mails = AffectedUsersAndUsersProjects.Select(u => u?.Item2?.Mail).Where(m => !string.IsNullOrWhiteSpace(m));
        return string.Join(",", mails);
      }
    }

    [ColumnSettings(ImportColumnType.StringArray, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Project.AffectedUsersPayIds", new[] { "AffectedUsersPayIds" }, DescriptionKey = "GenExport.Project.AffectedUsersPayIds.Description")]
    [ExportableProperty("Integration.Project.AffectedUsersPayIds", 10)]
    public string AffectedUsersPayIds
    {
      get
      {
        // As with mails, a null or empty list gives null rather than an empty string.
        if (AffectedUsersAndUsersProjects.IsNullOrEmpty())
          return null;

        // Uses the same filtering as for mails: null pairs or users and blank pay ids are dropped
        // before joining with commas.
        var payIds = AffectedUsersAndUsersProjects.Select(u => u?.Item2?.PayId).Where(p => !string.IsNullOrWhiteSpace(p));
        return string.Join(",", payIds);
      }
    }
  }
}
