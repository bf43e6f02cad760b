using System.ComponentModel;

namespace LorsaTec.Conduit.ViewModel
{
    /// <summary>
    /// Base of the panel's view models: property-change notification for the bindings.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
