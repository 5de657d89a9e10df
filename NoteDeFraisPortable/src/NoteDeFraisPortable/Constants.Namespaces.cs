namespace NoteDeFraisPortable
{
    /// <summary>
    /// XML namespaces of the serialized model and web service contracts.
    /// </summary>
    public static partial class Constants
    {
        public const string ModelNameSpace = "http://schemas.datacontract.org/2014/01/GarvoDexData";

        public const string WebServiceNamespace = "http://schemas.datacontract.org/2014/01/GarvoDexData";

        public static class DataContract
        {
            public const string Namespace = ModelNameSpace;
        }
    }
}
