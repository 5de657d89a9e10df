/*
 * Abstract base for data-contract types, whose subclasses raise PropertyChanged through
 * NotifyPropertyChanged so bound views refresh.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public abstract class BindableObject : INotifyPropertyChanged
    {
        internal void NotifyPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler unsubscribing between the null check and the call
            // from causing a null invocation.
            var PropertyChanged = this.PropertyChanged;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
