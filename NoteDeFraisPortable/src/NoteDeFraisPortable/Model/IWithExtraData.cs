/*
 * A single ExtraData string whose content format is left to implementers.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithExtraData
    {
        string ExtraData { get; set; }

    }
}
