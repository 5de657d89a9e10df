/*
 * Lists business activity categories alphabetically; implicit values follow that order, from
 * AdministrativeServices 0 to Transportation 17, so inserting a member renumbers the rest.
 */
namespace Bratera.Service.Common.Model.Payment
{
    public enum SwanBusinessActivity
    {
        AdministrativeServices,
        Agriculture,
        Arts,
        BusinessAndRetail,
        Construction,
        Education,
        ElectricalDistributionAndWaterSupply,
        FinancialAndInsuranceOperations,
        Health,
        Housekeeping,
        InformationAndCommunication,
        LodgingAndFoodServices,
        ManufacturingAndMining,
        Other,
        PublicAdministration,
        RealEstate,
        ScientificActivities,
        Transportation
    }
}
