using System;

/// <summary>
/// attribute permettant de spécifier qu'un enum doit être visible dans le swagger
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ShowInSwaggerAttribute : Attribute
{
    /// <summary>
    /// Names of the swagger files in which the marked enum field is shown; an empty list is kept as
    /// given.
    /// </summary>
    public String[] SwaggerFiles { get; }

    public ShowInSwaggerAttribute(params String[] swaggerFiles)
    {
        SwaggerFiles = swaggerFiles;
    }

    /// <summary>
    /// Names of the swagger files.
    /// </summary>
    public static class ApiSwaggerFiles
    {
        public const string BrateraPartnerManagement = nameof(BrateraPartnerManagement);
        public const string BankingPartnerManagement = nameof(BankingPartnerManagement);
    }
}
