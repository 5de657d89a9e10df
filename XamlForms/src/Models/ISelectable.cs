/*
 * Adds a check state to an item that has an id.
 */
using NoteDeFraisPortable.Model;

namespace XamlForms.Models
{
    public interface ISelectable : IWithId
    {
        bool IsChecked { get; set; }
    }
}
