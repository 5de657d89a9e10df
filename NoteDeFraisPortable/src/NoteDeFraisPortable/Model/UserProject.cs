/*
 * Ties a project to a user as a stored and serialized row, adding the project reference, element
 * type, extra data and linked company to the shared project columns. It can reduce a derived
 * instance to a plain UserProject and reads mileage settings from the legacy string column.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Utils;
using SQLite.Net.Attributes;
using NoteDeFraisPortable.Model.Integrations;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.Model.DB;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserProject : BaseProject, IWithMileageConfiguration, IWithWritableMileageConfiguration, IWithExtraData
    {
        [DataMember]
        [SQLite.Net.Attributes.Column("Project_Id")]
        public Guid Project_Id { get; set; }

        [Column("ElementType")]
        [DataMember]
        public ElementType ElementType { get; set; }

        [Column("ExtraData")]
        [DataMember]
        public string ExtraData { get; set; }


        [Column("Company_Id")]
        [DataMember] //Id of company linked with UserProject.
        public Guid? Company_Id { get; set; }


        /// <summary>
        /// Returns the same instance when its runtime type is exactly UserProject; otherwise builds
        /// a new UserProject from the listed base and own properties, dropping any subclass-only
        /// data. A null argument throws at GetType. Changes to the result reach the caller's object
        /// only in the first case.
        /// </summary>
        public static UserProject GetUserProjectAsExactType(UserProject project)
        {
            // Read-only state is not copied.
            var userProject = project.GetType() != typeof(UserProject)
                ? new UserProject()
                {
                    SyncVersion = project.SyncVersion,
                    CreationVersion = project.CreationVersion,
                    Id = project.Id,
                    SyncState = project.SyncState,
                    StartDate = project.StartDate,
                    EndDate = project.EndDate,
                    HasBillable = project.HasBillable,
                    Project_Id = project.Project_Id,
                    IsActive = project.IsActive,
                    MileageConfigurationsStr = project.MileageConfigurationsStr,
                    Address = project.Address,
                    City = project.City,
                    ZipCode = project.ZipCode,
                    ElementType = project.ElementType,
                    Company_Id = project.Company_Id,
                    IKRates_Id = project.IKRates_Id,
                    ExtraData = project.ExtraData,

                }
                : project;
            return userProject;
        }

        /// <summary>
        /// Parses MileageConfigurationsStr through the shared helper; IKRates_Id is not consulted
        /// here.
        /// </summary>
        public List<MileagesConfiguration> GetMileageConfigurations()
        {
            return MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr);
        }
    }
}
