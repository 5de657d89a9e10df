/*
 * Wraps a caller-supplied async refresh in an AsyncCommand and exposes an IsRefreshing flag, which
 * the command clears at the end of each run.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using static NoteDeFraisPortable.Model.ViewModelHelpers;

namespace XamlForms.ViewModels
{
    public class RefreshViewModel : BindableModel
    {
        private bool _isRefreshing;

        /// <summary>
        /// The setter is private, so outside code can only read the flag; this class only ever sets
        /// it to false.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            private set
            {
                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        public ICommand Refresh { get; }

        /// <summary>
        /// refreshTask is invoked on every execution; its exceptions still propagate through the
        /// command after the flag is cleared.
        /// </summary>
        public RefreshViewModel(Func<Task> refreshTask)
        {
            Refresh = new AsyncCommand(async () =>
            {
                try
                {
                    await refreshTask();
                }
                finally
                {
                    // Cleared whether or not the task throws.
                    IsRefreshing = false;
                }
            });
        }
    }
}
