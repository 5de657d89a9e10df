using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XamlForms
{
    /// <summary>
    /// Base of the page view models and UI models: raises PropertyChanged for a property, by
    /// default the calling one.
    /// </summary>
    public abstract class BindableModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
