/*
 * Holds an input, a language and a location; ToString gives "Input: x | Language: y | Location:
 * z", with a null value shown as empty.
 */
namespace Bratera.Service.Common.Model.Locations
{
    public class LocationInput
    {
        public string Input { get; set; }
        public string Language { get; set; }
        public string Location { get; set; }

        public override string ToString()
        {
            return $"Input: {Input} | Language: {Language} | Location: {Location}";
        }
    }
}
