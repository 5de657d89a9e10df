/*
 * Implements IStat with a settable name and double value. The constructor's nom and valeur fill
 * Name and Value.
 */
namespace NoteDeFraisPortable.Model
{
    public class StatCategoryPerProject : IStat
    {
        public string Name { get; set; }
        public double Value { get; set; }

        public StatCategoryPerProject(string nom, double valeur)
        {
            Name = nom;
            Value = valeur;
        }

    }
}
