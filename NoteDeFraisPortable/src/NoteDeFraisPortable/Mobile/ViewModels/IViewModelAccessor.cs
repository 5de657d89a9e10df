/*
 * Exposes a read-only view model, fully qualified to the Model namespace's IViewModel.
 */
namespace NoteDeFraisPortable.Mobile.ViewModels
{
    public interface IViewModelAccessor
    {
        NoteDeFraisPortable.Model.IViewModel ViewModel { get; }
    }
}
