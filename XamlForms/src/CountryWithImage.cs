using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// A country as a row of the country selector, with its flag.
    /// </summary>
    public class CountryWithImage : Country
    {
        public CountryWithImage(string name, string code) : base(name, code)
        {
        }

        public ImageSource Flag { get; set; }
    }
}
