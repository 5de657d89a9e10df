/*
 * Builds the import settings for a complete full synchronization.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.ModelExtensions
{
    public static class ImportOperationTypeExtensions { 
        /// <summary>
        /// Returns a new list on each call, so callers may modify it. It pairs five import file
        /// types, from Users to CompanyIKFavoritePlaces, each with FullSync, in this fixed order.
        /// </summary>
        public static List<Integrations.ImportSetting> GetAllImportSettingsAsFullSync()
        {
            return new List<Integrations.ImportSetting>
            {
                new Integrations.ImportSetting(ImportFileType.Users, ImportOperationType.FullSync),
                new Integrations.ImportSetting(ImportFileType.UserProjects, ImportOperationType.FullSync),
                new Integrations.ImportSetting(ImportFileType.CustomFieldsAndCustomFieldValues, ImportOperationType.FullSync),
                new Integrations.ImportSetting(ImportFileType.UserCustomFieldValue, ImportOperationType.FullSync),
                new Integrations.ImportSetting(ImportFileType.CompanyIKFavoritePlaces, ImportOperationType.FullSync)
            };
        }
    }
}
