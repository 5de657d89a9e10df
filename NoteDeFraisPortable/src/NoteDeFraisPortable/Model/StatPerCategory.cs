/*
 * Implements IStat as a name and a double value. The constructor copies nom into Name and valeur
 * into Value.
 */
namespace NoteDeFraisPortable.Model
{
    public class StatPerCategory : IStat
    {
        public string Name { get; set; }
        public double Value { get; set; }

        public StatPerCategory(string nom, double valeur)
        {
            Name = nom;
            Value = valeur;
        }

    }
}
