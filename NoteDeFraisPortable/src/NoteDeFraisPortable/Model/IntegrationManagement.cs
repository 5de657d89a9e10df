/*
 * Enums for accounting integrations: which date is used for accounting, how an integration run
 * treats errors and existing data, connection status, and the integration target.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum IntegrationAccountingDate
    {
        [EnumMember]
        ExportDate,
        [EnumMember]
        InvoiceDate,
        [EnumMember]
        ValidationDate,
        [EnumMember]
        AccountingValidationDate,
        [EnumMember]
        SubmissionDate,
    }

    /// <summary>
    /// Values start at 1, so default(IntegrationMode), which is 0, matches no member. Only
    /// IntegrationAccountingDate here carries a DataContract attribute.
    /// </summary>
    public enum IntegrationMode
    {
        [EnumMember]
        ContinueOnErrors = 1,
        [EnumMember]
        NoError = 2,
        [EnumMember]
        DeleteExisting = 3,
        [EnumMember]
        UpdateExisting = 4,
    }

    public enum IntegrationStatus
    {
        [EnumMember]
        Connected,
        [EnumMember]
        Disconnected,
        [EnumMember]
        Uncompleted
    }

    /// <summary>
    /// Values are implicit, 0 to 15 in declaration order, so inserting a member mid-list renumbers
    /// every later one.
    /// </summary>
    public enum IntegrationType
    {
        [EnumMember]
        QuickBooks,
        [EnumMember]
        Ibiza,
        [EnumMember]
        Inexweb,
        [EnumMember]
        Cegid,
        [EnumMember]
        VSA,
        [EnumMember]
        Egencia,
        [EnumMember]
        Sftp,
        [EnumMember]
        TravelPlanet,
        [EnumMember]
        Amplitudes,
        [EnumMember]
        Siebel,
        [EnumMember]
        MAX,
        [EnumMember]
        Ebics,
        [EnumMember]
        TravelPerk,
        [EnumMember]
        Swan,
        [EnumMember]
        CDN,
        [EnumMember]
        Datev
    }
}
