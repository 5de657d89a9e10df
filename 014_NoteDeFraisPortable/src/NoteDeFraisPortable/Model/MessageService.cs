using System.Threading.Tasks;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Messages shown to the user through the device of the running view model.
    /// </summary>
    public class MessageService
    {
        public Task ShowError(string message)
        {
            var model = ViewModel.Current;
            model?.Device?.ShowMessage(model.Localization?.GetLocalizedString("error"), message);
            return Task.CompletedTask;
        }
    }
}
