/*
 * Holds an integer value and its category label, filled through setters.
 */
namespace NoteDeFraisPortable.Model
{
    public class DataPieChart
    {
        public int Value { get; set; }
        public string Category { get; set; }

        public DataPieChart()
        {
        }
    }
}
