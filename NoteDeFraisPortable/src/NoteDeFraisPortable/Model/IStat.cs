/*
 * Pairs a statistic's name with a double-precision numeric value.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IStat
    {
        string Name { get; set; }

        double Value { get; set; }
    }
}
