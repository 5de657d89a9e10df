using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// The meal a category stands for; no value is set by the mobile app.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum MealCategory
    {
    }
}
