using System.Threading.Tasks;
using Acr.UserDialogs;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Messages shown to the user in an alert, as the Forms pages show theirs.
    /// </summary>
    public class MessageService
    {
        public Task ShowError(string message)
        {
            return UserDialogs.Instance.AlertAsync(message, ViewModel.Current?.Localization?.GetLocalizedString("error"));
        }
    }
}
