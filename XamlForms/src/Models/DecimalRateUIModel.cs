/*
 * Holds an optional decimal rate, where null means no rate.
 */
namespace XamlForms.Models
{
    public class DecimalRateUIModel
    {
        public decimal? Rate { get; set; }

        public DecimalRateUIModel(decimal? rate)
        {
            this.Rate = rate;
        }
    }
}
