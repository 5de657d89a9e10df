namespace Bratera.Service
{
    /// <summary>
    /// XML namespaces of the serialized contracts.
    /// </summary>
    public static class Namespaces
    {
        public const string Contracts = "http://schemas.datacontract.org/2014/01/GarvoDexData";
    }
}
