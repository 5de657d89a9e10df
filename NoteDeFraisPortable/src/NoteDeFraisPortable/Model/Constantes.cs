namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// XML namespace of the serialized offer, coupon and partner contracts.
    /// </summary>
    public static class Constantes
    {
        public const string XmlNamespaceName = "http://schemas.datacontract.org/2014/01/GarvoDexData";
    }
}
