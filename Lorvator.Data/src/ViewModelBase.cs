using System.ComponentModel;
using System.Runtime.Serialization;

namespace Lorvator.Data
{
    /// <summary>
    /// Base class for any ViewModel that will be sent over the wire
    /// </summary>
    [DataContract]
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Empty names are dropped, so this cannot raise the "all properties changed"
            // notification that an empty name conventionally means.
            if (string.IsNullOrEmpty(propertyName)) return;

            // Copying to a local keeps an unsubscribe between the check and the call from causing
            // a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
