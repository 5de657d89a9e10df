using System;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// An export format as listed on the format selector page, with the icon of its file type.
    /// </summary>
    public class Format : ExportFormat
    {
        public Format(string name, string description, Guid id, string extension, bool skipImages, string codePath)
        {
            Name = name;
            Description = description;
            Id = id;
            Extension = extension;
            SkipImages = skipImages;
            CodePath = codePath;
        }

        public ImageSource Image { get; set; }
    }
}
