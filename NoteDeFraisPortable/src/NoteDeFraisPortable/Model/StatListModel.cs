/*
 * Holds three strings, Name, Description and Image, all set by the constructor, with the parameter
 * nom filling Name.
 */
namespace NoteDeFraisPortable.Model
{
    public class StatListModel
    {

        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }

        public StatListModel(string nom, string description, string image)
        {
            Name = nom;
            Description = description;
            Image = image;
        }
    }
}
