/*
 * Gives an implementing type a readable and replaceable CustomField property.
 */
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public interface IWithCustomField
    {
        CustomField CustomField { get; set; }
    }
}
