/*
 * Implements IStat with a name and a double value. The constructor maps nom to Name and valeur to
 * Value.
 */
namespace NoteDeFraisPortable.Model
{
    public class StatMissionPerValue : IStat
    {
        public string Name { get; set; }
        public double Value { get; set; }

        public StatMissionPerValue(string nom, double valeur)
        {
            Name = nom;
            Value = valeur;
        }

    }
}
