/*
 * Twelve long counters exposed by a company, one per data set such as categories, contacts, rules,
 * tags and vehicles. Each set carries its own sync version rather than sharing one.
 */
namespace NoteDeFraisPortable.Model
{
    public interface ICompanySyncVersion
    {
        long CategoriesSyncVersion { get; set; }
        long CompanyConfigSyncVersion { get; set; }
        long ContactCompaniesSyncVersion { get; set; }
        long ContactsSyncVersion { get; set; }
        long CustomFieldsSyncVersion { get; set; }
        long CustomFieldValuesSyncVersion { get; set; }
        long RulesSyncVersion { get; set; }
        long TagAssignmentSyncVersion { get; set; }
        long TagsSyncVersion { get; set; }
        long FieldsPositionsSyncVersion { get; set; }
        long IkRatesAssignmentsSyncVersion { get; set; }
        
        long VehiclesSyncVersion { get; set; }
    }
}
